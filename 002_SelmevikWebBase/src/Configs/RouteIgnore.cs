namespace Selmevik.Web.Base.Configs
{
    using System.Configuration;
    using System.CodeDom.Compiler;
    using System.ComponentModel;

    /// <summary>
    /// This class represents the RouteIgnore element.
    /// </summary>
    public partial class RouteIgnore : ConfigurationElement
    {
        #region Property Name Constants

        /// <summary>
        /// This constant stores the name for the Url property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string UrlPropertyName = "url";
        #endregion

        #region ConfigurationElementCollection Methods

        /// <summary>
        /// This method determines if the configuration element is readonly.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override bool IsReadOnly() 
        {
            return false;
        }
        #endregion

        #region RouteIgnore Properties

        /// <summary>
        /// Sets or retrieves the Url of the configuration element.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The Url.")]
        [ConfigurationProperty(UrlPropertyName,
            IsRequired=true,
            IsKey=true)]
        public virtual string Url
        {
            get
            {
                return ((string)(base[UrlPropertyName]));
            }
            set
            {
                base[UrlPropertyName] = value;
            }
        }
        #endregion
    }
}
