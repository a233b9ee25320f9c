/*
 * Groups the partials of one named container. The required name is read through the base indexer.
 * Each child element named partial becomes a Partial, which CreateNewElement creates and which is
 * keyed by its namespace, controller and action.
 */
namespace Selmevik.Web.Base.Configs
{
    #region Using Directives

    using System.Collections.Generic;
    using System.Configuration;
    using System.Linq;

    #endregion

    /// <summary>
    /// A named container of a page and the partials (child actions) rendered into it.
    /// </summary>
    [ConfigurationCollection(typeof(Partial), CollectionType = ConfigurationElementCollectionType.BasicMapAlternate, AddItemName = PartialPropertyName)]
    public class PartialsContainer : ConfigurationElementCollection
    {
        #region Constants

        internal const string PartialPropertyName = "partial";

        internal const string NamePropertyName = "name";

        #endregion

        #region Properties

        public override ConfigurationElementCollectionType CollectionType => ConfigurationElementCollectionType.BasicMapAlternate;

        protected override string ElementName => PartialPropertyName;

        [ConfigurationProperty(NamePropertyName, IsRequired = true, IsKey = true, IsDefaultCollection = false)]
        public virtual string Name => ((string)(base[NamePropertyName]));

        #endregion

        #region Methods

        protected override bool IsElementName(string elementName)
        {
            return elementName == PartialPropertyName;
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            var partial = (Partial)(element);
            // For example, namespace "Shop.Controllers", controller "Cart" and action "Summary"
            // give "Shop.Controllers.Cart/Summary", and with no namespace the key is
            // ".Cart/Summary". Partials that differ only in assembly or theme filters share a key.
            return partial.ControllerNamespace + "." + partial.Controller + "/" + partial.Action;
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new Partial();
        }

        /// <summary>
        /// Enumerates the partials typed, so that <c>foreach (var ...)</c> sees <see cref="Partial"/>.
        /// </summary>
        public new IEnumerator<Partial> GetEnumerator()
        {
            // This is a lazy cast over the base enumerator, yielding each entry as a Partial.
            return this.Cast<Partial>().GetEnumerator();
        }

        #endregion
    }
}
