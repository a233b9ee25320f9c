/*
 * Collects the custom attributes of one plugin setting. Each child element named
 * pluginSettingCustomAttribute becomes a PluginSettingCustomAttribute, which CreateNewElement
 * creates and which is keyed by its Name.
 */
namespace Selmevik.Web.Base.Configs
{
    #region Using Directives

    using System.Configuration;

    #endregion

    /// <summary>
    /// The custom attributes (name/value pairs) of a plugin setting.
    /// </summary>
    [ConfigurationCollection(typeof(PluginSettingCustomAttribute), CollectionType = ConfigurationElementCollectionType.BasicMapAlternate, AddItemName = PluginSettingCustomAttributePropertyName)]
    public class PluginSettingCustomAttributeList : ConfigurationElementCollection
    {
        #region Constants

        internal const string PluginSettingCustomAttributePropertyName = "pluginSettingCustomAttribute";

        #endregion

        #region Properties

        /// <summary>
        /// BasicMap kind: entries are plain child elements with no add, remove or clear tags, and
        /// IsElementName recognises them.
        /// </summary>
        public override ConfigurationElementCollectionType CollectionType => ConfigurationElementCollectionType.BasicMapAlternate;

        protected override string ElementName => PluginSettingCustomAttributePropertyName;

        #endregion

        #region Methods

        protected override bool IsElementName(string elementName)
        {
            return elementName == PluginSettingCustomAttributePropertyName;
        }

        /// <summary>
        /// There is one entry per attribute name within a setting, so for example name="width"
        /// gives the key "width".
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((PluginSettingCustomAttribute)(element)).Name;
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new PluginSettingCustomAttribute();
        }

        #endregion
    }
}
