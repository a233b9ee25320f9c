namespace Selmevik.Web.Base.InterfaceConfigs
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Configuration;

    /// <summary>
    /// Class SelmevikWebBaseInterfaceConfig.
    /// </summary>
    public class SelmevikWebBaseInterfaceConfig : System.Configuration.ConfigurationSection
    {
        
        // The constants for the configuration section
        /// <summary>
        /// Name of the selmevik web base interface configuration section.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string SelmevikWebBaseInterfaceConfigSectionName = "selmevikWebBaseInterfaceConfig";
        
        /// <summary>
        /// Section path of the selmevik web base interface configuration section.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string SelmevikWebBaseInterfaceConfigSectionPath = "selmevikWebBaseInterfaceConfig";
        
        /// <summary>
        /// Name of the xmlns property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string XmlnsPropertyName = "xmlns";
        
        /// <summary>
        /// Name of the interface list property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string InterfaceListPropertyName = "interfaceList";
        
        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public static SelmevikWebBaseInterfaceConfig Instance
        {
            get
            {
                return ((SelmevikWebBaseInterfaceConfig)(System.Configuration.ConfigurationManager.GetSection(SelmevikWebBaseInterfaceConfigSectionName)));
            }
        }
        
        /// <summary>
        /// Gets the XMLNS.
        /// </summary>
        /// <value>The XMLNS.</value>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [ConfigurationPropertyAttribute("xmlns", IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        public string Xmlns
        {
            get
            {
                return ((string)(this[XmlnsPropertyName]));
            }
        }
        
        #region "Methods"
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
        
        #endregion

        /// <summary>
        /// Gets or sets the InterfaceList.
        /// </summary>
        /// <value></value>
        /// <returns>The InterfaceList.</returns>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [DescriptionAttribute("The InterfaceList.")]
        [ConfigurationPropertyAttribute("interfaceList", IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        public virtual Selmevik.Web.Base.InterfaceConfigs.InterfaceList InterfaceList
        {
            get
            {
                return ((Selmevik.Web.Base.InterfaceConfigs.InterfaceList)(this[InterfaceListPropertyName]));
            }
            set
            {
                this[InterfaceListPropertyName] = value;
            }
        }
    }
}
