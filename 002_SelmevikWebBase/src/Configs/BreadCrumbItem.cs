/*
 * Describes one breadcrumb link as a configuration element that is also a collection. Its own
 * attributes (id, area, controller, action, resource key and theme filters) are read through the
 * base indexer. Its child elements named breadCrumbAdditionalRouteData become
 * BreadCrumbAdditionalRouteData entries, which CreateNewElement creates and which are keyed by
 * their Id. The typed GetEnumerator lets callers walk those entries without casting.
 */
namespace Selmevik.Web.Base.Configs
{
    #region Using Directives

    using System.Collections.Generic;
    using System.Configuration;
    using System.Linq;

    #endregion

    /// <summary>
    /// A breadcrumb of a breadCrumbControllerViewData entry, with the additional route data of its link.
    /// </summary>
    [ConfigurationCollection(typeof(BreadCrumbAdditionalRouteData), CollectionType = ConfigurationElementCollectionType.BasicMapAlternate, AddItemName = BreadCrumbAdditionalRouteDataPropertyName)]
    public class BreadCrumbItem : ConfigurationElementCollection
    {
        #region Constants

        internal const string BreadCrumbAdditionalRouteDataPropertyName = "breadCrumbAdditionalRouteData";

        internal const string IdPropertyName = "id";

        internal const string AreaPropertyName = "area";

        internal const string ControllerPropertyName = "controller";

        internal const string ActionPropertyName = "action";

        internal const string ResourceKeyPropertyName = "resourceKey";

        internal const string ShowInThemesPropertyName = "showInThemes";

        internal const string ExcludeFromThemesPropertyName = "excludeFromThemes";

        #endregion

        #region Properties

        /// <summary>
        /// BasicMap kind: the route data entries are plain child elements with no add, remove or
        /// clear tags, and IsElementName picks them out by name.
        /// </summary>
        public override ConfigurationElementCollectionType CollectionType => ConfigurationElementCollectionType.BasicMapAlternate;

        protected override string ElementName => BreadCrumbAdditionalRouteDataPropertyName;

        /// <summary>
        /// This attribute is required and marked as the key, so loading fails with a configuration
        /// error when it is absent.
        /// </summary>
        [ConfigurationProperty(IdPropertyName, IsRequired = true, IsKey = true, IsDefaultCollection = false)]
        public virtual string Id => ((string)(base[IdPropertyName]));

        [ConfigurationProperty(AreaPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual string Area => ((string)(base[AreaPropertyName]));

        /// <summary>
        /// Controller and action are both required, but area is optional, so a missing area
        /// attribute does not stop the configuration from loading.
        /// </summary>
        [ConfigurationProperty(ControllerPropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        public virtual string Controller => ((string)(base[ControllerPropertyName]));

        [ConfigurationProperty(ActionPropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        public virtual string Action => ((string)(base[ActionPropertyName]));

        [ConfigurationProperty(ResourceKeyPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual string ResourceKey => ((string)(base[ResourceKeyPropertyName]));

        /// <summary>
        /// Both theme filters are kept as the raw attribute strings, and nothing here splits or
        /// checks them.
        /// </summary>
        [ConfigurationProperty(ShowInThemesPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual string ShowInThemes => ((string)(base[ShowInThemesPropertyName]));

        [ConfigurationProperty(ExcludeFromThemesPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual string ExcludeFromThemes => ((string)(base[ExcludeFromThemesPropertyName]));

        #endregion

        #region Methods

        protected override bool IsElementName(string elementName)
        {
            return elementName == BreadCrumbAdditionalRouteDataPropertyName;
        }

        /// <summary>
        /// Each route data entry is identified by its Id, so two entries under one breadcrumb need
        /// different ids.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((BreadCrumbAdditionalRouteData)(element)).Id;
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new BreadCrumbAdditionalRouteData();
        }

        /// <summary>
        /// Enumerates the additional route data typed, so that <c>foreach (var ...)</c> sees <see cref="BreadCrumbAdditionalRouteData"/>.
        /// </summary>
        public new IEnumerator<BreadCrumbAdditionalRouteData> GetEnumerator()
        {
            // Cast walks the non-generic base enumerator and casts each element. It is lazy, so
            // each cast runs only as the caller advances.
            return this.Cast<BreadCrumbAdditionalRouteData>().GetEnumerator();
        }

        #endregion
    }
}
