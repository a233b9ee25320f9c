namespace Selmevik.Web.Base.Configs
{
    using System.ComponentModel;
    using System.Configuration;
    using System.CodeDom.Compiler;
    
    public class ResellerConfiguration : ConfigurationElement
    {
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ResellerHelpersPropertyName = "resellerHelpers";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override bool IsReadOnly()
        {
            return false;
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The ResellerHelpers.")]
        [ConfigurationProperty("resellerHelpers", IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        public virtual ResellerHelpers ResellerHelpers
        {
            get
            {
                return ((ResellerHelpers)(base[ResellerConfiguration.ResellerHelpersPropertyName]));
            }
            set
            {
                base[ResellerConfiguration.ResellerHelpersPropertyName] = value;
            }
        }
    }
}
