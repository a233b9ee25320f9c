/*
 * Collects the AdditionalHTMLAttributes of a menu item from configuration. Each child element
 * named additionalHTMLAttributes becomes an entry, which CreateNewElement creates and which is
 * keyed by its Name.
 */
namespace Selmevik.Web.Base.Configs
{
    #region Using Directives

    using System.Configuration;

    #endregion

    /// <summary>
    /// The additional HTML attributes of a menu item.
    /// </summary>
    [ConfigurationCollection(typeof(AdditionalHTMLAttributes), CollectionType = ConfigurationElementCollectionType.BasicMapAlternate, AddItemName = AdditionalHTMLAttributesPropertyName)]
    public class AdditionalHTMLAttributesList : ConfigurationElementCollection
    {
        #region Constants

        internal const string AdditionalHTMLAttributesPropertyName = "additionalHTMLAttributes";

        #endregion

        #region Properties

        /// <summary>
        /// The BasicMap kind means entries are plain child elements with no add, remove or clear
        /// tags, so IsElementName decides which children belong to the collection.
        /// </summary>
        public override ConfigurationElementCollectionType CollectionType => ConfigurationElementCollectionType.BasicMapAlternate;

        protected override string ElementName => AdditionalHTMLAttributesPropertyName;

        #endregion

        #region Methods

        protected override bool IsElementName(string elementName)
        {
            return elementName == AdditionalHTMLAttributesPropertyName;
        }

        /// <summary>
        /// Entries are keyed by Name, so for example name="data-toggle" gives the key
        /// "data-toggle".
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((AdditionalHTMLAttributes)(element)).Name;
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new AdditionalHTMLAttributes();
        }

        #endregion
    }
}
