namespace Selmevik.Web.Base.Configs
{
    #region Using Directives

    using System.Collections.Generic;
    using System.Configuration;
    using System.Linq;

    #endregion

    /// <summary>
    /// The settings of one plugin.
    /// </summary>
    [ConfigurationCollection(typeof(PluginSetting), CollectionType = ConfigurationElementCollectionType.BasicMapAlternate, AddItemName = PluginSettingPropertyName)]
    public class PluginSettingsPlugin : ConfigurationElementCollection
    {
        #region Constants

        internal const string PluginSettingPropertyName = "pluginSetting";

        internal const string PluginNamePropertyName = "pluginName";

        #endregion

        #region Properties

        public override ConfigurationElementCollectionType CollectionType => ConfigurationElementCollectionType.BasicMapAlternate;

        protected override string ElementName => PluginSettingPropertyName;

        [ConfigurationProperty(PluginNamePropertyName, IsRequired = true, IsKey = true, IsDefaultCollection = false)]
        public virtual string PluginName => ((string)(base[PluginNamePropertyName]));

        #endregion

        #region Methods

        protected override bool IsElementName(string elementName)
        {
            return elementName == PluginSettingPropertyName;
        }

        /// <summary>
        /// A setting name may occur once per theme (and once without a theme), so name and theme
        /// together are the key.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((PluginSetting)(element)).Name + "|" + ((PluginSetting)(element)).Theme;
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new PluginSetting();
        }

        /// <summary>
        /// Enumerates the settings typed, so that <c>foreach (var ...)</c> sees <see cref="PluginSetting"/>.
        /// </summary>
        public new IEnumerator<PluginSetting> GetEnumerator()
        {
            return this.Cast<PluginSetting>().GetEnumerator();
        }

        #endregion
    }
}
