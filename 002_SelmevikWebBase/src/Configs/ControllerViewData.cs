/*
 * Holds one page-matching entry of the partials list. Its id, controller, view and optional area
 * attributes are read through the base indexer. Its child elements named partialsContainer become
 * PartialsContainer entries, which CreateNewElement creates and which are keyed by their Name.
 */
namespace Selmevik.Web.Base.Configs
{
    #region Using Directives

    using System.Collections.Generic;
    using System.Configuration;
    using System.Linq;

    #endregion

    /// <summary>
    /// A partialsList entry: the partials containers of the pages that match controller, view and area ("*" matches any).
    /// </summary>
    [ConfigurationCollection(typeof(PartialsContainer), CollectionType = ConfigurationElementCollectionType.BasicMapAlternate, AddItemName = PartialsContainerPropertyName)]
    public class ControllerViewData : ConfigurationElementCollection
    {
        #region Constants

        internal const string PartialsContainerPropertyName = "partialsContainer";

        internal const string IdPropertyName = "id";

        internal const string ControllerPropertyName = "controller";

        internal const string ViewPropertyName = "view";

        internal const string AreaPropertyName = "area";

        #endregion

        #region Properties

        public override ConfigurationElementCollectionType CollectionType => ConfigurationElementCollectionType.BasicMapAlternate;

        protected override string ElementName => PartialsContainerPropertyName;

        /// <summary>
        /// Id is the required key attribute of this element. Controller and view are required too,
        /// so loading fails if any of the three is missing.
        /// </summary>
        [ConfigurationProperty(IdPropertyName, IsRequired = true, IsKey = true, IsDefaultCollection = false)]
        public virtual string Id => ((string)(base[IdPropertyName]));

        [ConfigurationProperty(ControllerPropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        public virtual string Controller => ((string)(base[ControllerPropertyName]));

        [ConfigurationProperty(ViewPropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        public virtual string View => ((string)(base[ViewPropertyName]));

        [ConfigurationProperty(AreaPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual string Area => ((string)(base[AreaPropertyName]));

        #endregion

        #region Methods

        /// <summary>
        /// Only children named partialsContainer are taken as entries of this collection.
        /// </summary>
        protected override bool IsElementName(string elementName)
        {
            return elementName == PartialsContainerPropertyName;
        }

        /// <summary>
        /// Containers are keyed by Name, so a container name identifies one entry within a single
        /// page-matching entry.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((PartialsContainer)(element)).Name;
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new PartialsContainer();
        }

        /// <summary>
        /// Enumerates the containers typed, so that <c>foreach (var ...)</c> sees <see cref="PartialsContainer"/>.
        /// </summary>
        public new IEnumerator<PartialsContainer> GetEnumerator()
        {
            // This is a lazy cast over the base enumerator: each element is cast to
            // PartialsContainer as the caller advances.
            return this.Cast<PartialsContainer>().GetEnumerator();
        }

        #endregion
    }
}
