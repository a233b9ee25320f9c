namespace Selmevik.Web.Base.Configs
{
    using System.Configuration;
    using System.CodeDom.Compiler;
    using System.ComponentModel;

    /// <summary>
    /// This class represents the WebFramePlugin element.
    /// </summary>
    public partial class WebFramePlugin : ConfigurationElement
    {
        #region Property Name Constants

        /// <summary>
        /// This constant stores the name for the IsEnabled property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string IsEnabledPropertyName = "isEnabled";

        /// <summary>
        /// This constant stores the name for the Name property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string NamePropertyName = "name";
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

        #region WebFramePlugin Properties

        /// <summary>
        /// Sets or retrieves the IsEnabled of the configuration element.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The IsEnabled.")]
        [ConfigurationProperty(IsEnabledPropertyName,
            IsRequired=false)]
        public virtual bool IsEnabled
        {
            get
            {
                return ((bool)(base[IsEnabledPropertyName]));
            }
            set
            {
                base[IsEnabledPropertyName] = value;
            }
        }

        /// <summary>
        /// Sets or retrieves the Name of the configuration element.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The Name.")]
        [ConfigurationProperty(NamePropertyName,
            IsRequired=true,
            IsKey=true)]
        public virtual string Name
        {
            get
            {
                return ((string)(base[NamePropertyName]));
            }
            set
            {
                base[NamePropertyName] = value;
            }
        }
        #endregion
    }
}
