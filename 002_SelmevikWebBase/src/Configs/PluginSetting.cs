/*
 * Reads one plugin setting: a required name, an optional value and theme, a reseller domain flag,
 * and a nested PluginSettingCustomAttributeList of extra name/value attributes.
 */
namespace Selmevik.Web.Base.Configs
{
    #region Using Directives

    using System.Configuration;

    #endregion

    /// <summary>
    /// A plugin setting: a named value, optionally for one theme only, with optional custom attributes.
    /// </summary>
    public class PluginSetting : ConfigurationElement
    {
        #region Constants

        internal const string NamePropertyName = "name";

        internal const string ValuePropertyName = "value";

        internal const string ThemePropertyName = "theme";

        internal const string UseResellerDomainPropertyName = "useResellerDomain";

        internal const string PluginSettingCustomAttributeListPropertyName = "pluginSettingCustomAttributeList";

        #endregion

        #region Properties

        /// <summary>
        /// Name is required but is not a key on its own. PluginSettingsPlugin keys settings by name
        /// and theme joined with "|", giving for example "logo|dark", or "logo|" when there is no
        /// theme.
        /// </summary>
        [ConfigurationProperty(NamePropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        public virtual string Name => ((string)(base[NamePropertyName]));

        [ConfigurationProperty(ValuePropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual string Value => ((string)(base[ValuePropertyName]));

        [ConfigurationProperty(ThemePropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual string Theme => ((string)(base[ThemePropertyName]));

        /// <summary>
        /// A missing attribute reads as false through DefaultValue.
        /// </summary>
        [ConfigurationProperty(UseResellerDomainPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false, DefaultValue = false)]
        public virtual bool UseResellerDomain => ((bool)(base[UseResellerDomainPropertyName]));

        /// <summary>
        /// The nested custom attribute list is read from a child element named
        /// pluginSettingCustomAttributeList.
        /// </summary>
        [ConfigurationProperty(PluginSettingCustomAttributeListPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual PluginSettingCustomAttributeList PluginSettingCustomAttributeList => ((PluginSettingCustomAttributeList)(base[PluginSettingCustomAttributeListPropertyName]));

        #endregion
    }
}
