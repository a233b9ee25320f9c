/*
 * Maps one child element of the additional HTML attributes collection to a read-only name/value
 * pair, with the name required and used as the entry's key.
 */
namespace Selmevik.Web.Base.Configs
{
    #region Using Directives

    using System.Configuration;

    #endregion

    /// <summary>
    /// An HTML attribute (name and value) added to a menu item's element.
    /// </summary>
    public class AdditionalHTMLAttributes : ConfigurationElement
    {
        #region Constants

        internal const string NamePropertyName = "name";

        internal const string ValuePropertyName = "value";

        #endregion

        #region Properties

        /// <summary>
        /// This is the entry's key: the collection keys each attribute by this name, so a name
        /// identifies one attribute of a menu item.
        /// </summary>
        [ConfigurationProperty(NamePropertyName, IsRequired = true, IsKey = true, IsDefaultCollection = false)]
        public virtual string Name => ((string)(base[NamePropertyName]));

        [ConfigurationProperty(ValuePropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual string Value => ((string)(base[ValuePropertyName]));

        #endregion
    }
}
