namespace Selmevik.Web.Base.InterfaceConfigs
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Configuration;

    /// <summary>
    /// Class GlobalEventDefaultHandler.
    /// </summary>
    public class GlobalEventDefaultHandler : System.Configuration.ConfigurationElement
    {
        
        // The constants for the configuration element
        /// <summary>
        /// Name of the class name property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ClassNamePropertyName = "className";
        
        /// <summary>
        /// Name of the class assembly property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ClassAssemblyPropertyName = "classAssembly";
        
        /// <summary>
        /// Name of the class namespace property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ClassNamespacePropertyName = "classNamespace";
        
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
        /// Gets or sets the ClassName.
        /// </summary>
        /// <value></value>
        /// <returns>The ClassName.</returns>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [DescriptionAttribute("The ClassName.")]
        [ReadOnlyAttribute(true)]
        [ConfigurationPropertyAttribute("className", IsRequired=true, IsKey=false, IsDefaultCollection=false)]
        public virtual string ClassName
        {
            get
            {
                return ((string)(this[ClassNamePropertyName]));
            }
        }
        
        /// <summary>
        /// Gets or sets the ClassAssembly.
        /// </summary>
        /// <value></value>
        /// <returns>The ClassAssembly.</returns>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [DescriptionAttribute("The ClassAssembly.")]
        [ReadOnlyAttribute(true)]
        [ConfigurationPropertyAttribute("classAssembly", IsRequired=true, IsKey=false, IsDefaultCollection=false)]
        public virtual string ClassAssembly
        {
            get
            {
                return ((string)(this[ClassAssemblyPropertyName]));
            }
        }
        
        /// <summary>
        /// Gets or sets the ClassNamespace.
        /// </summary>
        /// <value></value>
        /// <returns>The ClassNamespace.</returns>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [DescriptionAttribute("The ClassNamespace.")]
        [ReadOnlyAttribute(true)]
        [ConfigurationPropertyAttribute("classNamespace", IsRequired=true, IsKey=false, IsDefaultCollection=false)]
        public virtual string ClassNamespace
        {
            get
            {
                return ((string)(this[ClassNamespacePropertyName]));
            }
        }
    }
}
