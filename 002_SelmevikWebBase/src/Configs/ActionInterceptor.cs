namespace Selmevik.Web.Base.Configs
{
    using System.Configuration;
    using System.CodeDom.Compiler;
    using System.ComponentModel;

    /// <summary>
    /// This class represents the ActionInterceptor element.
    /// </summary>
    public partial class ActionInterceptor : ConfigurationElement
    {
        #region Property Name Constants

        /// <summary>
        /// This constant stores the name for the Method property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string MethodPropertyName = "method";

        /// <summary>
        /// This constant stores the name for the Type property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string TypePropertyName = "type";

        /// <summary>
        /// This constant stores the name for the Order property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string OrderPropertyName = "order";

        /// <summary>
        /// This constant stores the name for the Id property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string IdPropertyName = "id";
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

        #region ActionInterceptor Properties

        /// <summary>
        /// Returns the Method of the configuration element.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The Method.")]
        [ReadOnly(true)]
        [ConfigurationProperty(MethodPropertyName,
            IsRequired=true)]
        public virtual string Method
        {
            get
            {
                return ((string)(base[MethodPropertyName]));
            }
        }

        /// <summary>
        /// Returns the Type of the configuration element.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The Type.")]
        [ReadOnly(true)]
        [ConfigurationProperty(TypePropertyName,
            IsRequired=true)]
        public virtual string Type
        {
            get
            {
                return ((string)(base[TypePropertyName]));
            }
        }

        /// <summary>
        /// Returns the Order of the configuration element.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The Order.")]
        [ReadOnly(true)]
        [ConfigurationProperty(OrderPropertyName,
            IsRequired=true)]
        public virtual string Order
        {
            get
            {
                return ((string)(base[OrderPropertyName]));
            }
        }

        /// <summary>
        /// Returns the Id of the configuration element.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The Id.")]
        [ReadOnly(true)]
        [ConfigurationProperty(IdPropertyName,
            IsRequired=true,
            IsKey=true)]
        public virtual string Id
        {
            get
            {
                return ((string)(base[IdPropertyName]));
            }
        }
        #endregion
    }
}
