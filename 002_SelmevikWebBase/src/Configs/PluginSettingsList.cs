/*
 * Top-level collection of the plugin settings. Each child element named pluginSettingsPlugin
 * becomes a PluginSettingsPlugin, which CreateNewElement creates and which is keyed by its
 * pluginName; that element in turn holds the plugin's settings.
 */
namespace Selmevik.Web.Base.Configs
{
    #region Using Directives

    using System.Configuration;

    #endregion

    /// <summary>
    /// The pluginSettingsList: the settings grouped by plugin.
    /// </summary>
    [ConfigurationCollection(typeof(PluginSettingsPlugin), CollectionType = ConfigurationElementCollectionType.BasicMapAlternate, AddItemName = PluginSettingsPluginPropertyName)]
    public class PluginSettingsList : ConfigurationElementCollection
    {
        #region Constants

        internal const string PluginSettingsPluginPropertyName = "pluginSettingsPlugin";

        #endregion

        #region Properties

        public override ConfigurationElementCollectionType CollectionType => ConfigurationElementCollectionType.BasicMapAlternate;

        protected override string ElementName => PluginSettingsPluginPropertyName;

        #endregion

        #region Methods

        /// <summary>
        /// Only children named pluginSettingsPlugin are taken as entries.
        /// </summary>
        protected override bool IsElementName(string elementName)
        {
            return elementName == PluginSettingsPluginPropertyName;
        }

        /// <summary>
        /// Entries are keyed by plugin name, so each plugin is one entry and its settings are
        /// grouped under that single element.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((PluginSettingsPlugin)(element)).PluginName;
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new PluginSettingsPlugin();
        }

        #endregion
    }
}
