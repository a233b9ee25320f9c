/*
 * Reads one custom attribute of a plugin setting as a read-only name/value pair, with the name
 * required and the value optional.
 */
namespace Selmevik.Web.Base.Configs
{
    #region Using Directives

    using System.Configuration;

    #endregion

    /// <summary>
    /// A custom attribute of a plugin setting.
    /// </summary>
    public class PluginSettingCustomAttribute : ConfigurationElement
    {
        #region Constants

        internal const string NamePropertyName = "name";

        internal const string ValuePropertyName = "value";

        #endregion

        #region Properties

        /// <summary>
        /// This is the entry's key: PluginSettingCustomAttributeList identifies each attribute by
        /// this name.
        /// </summary>
        [ConfigurationProperty(NamePropertyName, IsRequired = true, IsKey = true, IsDefaultCollection = false)]
        public virtual string Name => ((string)(base[NamePropertyName]));

        [ConfigurationProperty(ValuePropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual string Value => ((string)(base[ValuePropertyName]));

        #endregion
    }
}
