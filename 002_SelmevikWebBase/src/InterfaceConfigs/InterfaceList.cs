namespace Selmevik.Web.Base.InterfaceConfigs
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Configuration;

    /// <summary>
    /// Class InterfaceList.
    /// </summary>
    public class InterfaceList : System.Configuration.ConfigurationElement
    {

        // The constants for the configuration element
        /// <summary>
        /// Name of the global event default handler property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string GlobalEventDefaultHandlerPropertyName = "globalEventDefaultHandler";
        
        /// <summary>
        /// Name of the international provider property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string InternationalizationProviderPropertyName = "internationalizationProvider";

        /// <summary>
        /// Name of the menu item limiter property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string MenuItemLimiterPropertyName = "menuItemLimiter";

        /// <summary>
        /// Name of the custom menu item limiter property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string CustomMenuItemLimiterPropertyName = "customMenuItemLimiter";

        /// <summary>
        /// Whens overridden in a derived class, gets a value indicating whether this instance is read only.
        /// </summary>
        /// <returns>true if read only; false otherwise.</returns>
        /// <exception cref="T:System.Configuration.ConfigurationErrorsException">The configuration section cannot be initialized.</exception>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override bool IsReadOnly()
        {
            return false;
        }
        
        /// <summary>
        /// Gets or sets the GlobalEventDefaultHandler.
        /// </summary>
        /// <value></value>
        /// <returns>The GlobalEventDefaultHandler.</returns>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [DescriptionAttribute("The GlobalEventDefaultHandler.")]
        [ConfigurationPropertyAttribute("globalEventDefaultHandler", IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        public virtual GlobalEventDefaultHandler GlobalEventDefaultHandler
        {
            get
            {
                return ((Selmevik.Web.Base.InterfaceConfigs.GlobalEventDefaultHandler)(this[GlobalEventDefaultHandlerPropertyName]));
            }
            set
            {
                this[GlobalEventDefaultHandlerPropertyName] = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the InternationalizationProvider.
        /// </summary>
        /// <value></value>
        /// <returns>The InternationalizationProvider.</returns>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [DescriptionAttribute("The InternationalizationProvider.")]
        [ConfigurationPropertyAttribute("internationalizationProvider", IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        public virtual InternationalizationProvider InternationalizationProvider
        {
            get
            {
                return ((Selmevik.Web.Base.InterfaceConfigs.InternationalizationProvider)(this[InternationalizationProviderPropertyName]));
            }
            set
            {
                this[InternationalizationProviderPropertyName] = value;
            }
        }

        /// <summary>
        /// Gets or sets the MenuItemLimiter.
        /// </summary>
        /// <value></value>
        /// <returns>The MenuItemLimiter.</returns>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [DescriptionAttribute("The MenuItemLimiter.")]
        [ConfigurationPropertyAttribute("menuItemLimiter", IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        public virtual MenuItemLimiter MenuItemLimiter
        {
            get
            {
                return ((Selmevik.Web.Base.InterfaceConfigs.MenuItemLimiter)(this[MenuItemLimiterPropertyName]));
            }
            set
            {
                this[MenuItemLimiterPropertyName] = value;
            }
        }

        /// <summary>
        /// Gets or sets the CustomMenuItemLimiter.
        /// </summary>
        /// <value></value>
        /// <returns>The CustomMenuItemLimiter.</returns>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [DescriptionAttribute("The CustomMenuItemLimiter.")]
        [ConfigurationPropertyAttribute("customMenuItemLimiter", IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual MenuItemLimiter CustomMenuItemLimiter
        {
            get
            {
                return ((Selmevik.Web.Base.InterfaceConfigs.MenuItemLimiter)(this[CustomMenuItemLimiterPropertyName]));
            }
            set
            {
                this[CustomMenuItemLimiterPropertyName] = value;
            }
        }
    }
}
