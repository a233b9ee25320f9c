namespace Selmevik.Web.Base.Configs
{
    using System.ComponentModel;
    using System.Configuration;
    using System.CodeDom.Compiler;
    
    public class ResellerHelper : ConfigurationElement
    {
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string NamePropertyName = "name";
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string TypePropertyName = "type";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override bool IsReadOnly()
        {
            return false;
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The Name.")]
        [ConfigurationProperty("name", IsRequired=true, IsKey=true, IsDefaultCollection=false)]
        public virtual string Name
        {
            get
            {
                return ((string)(base[ResellerHelper.NamePropertyName]));
            }
            set
            {
                base[ResellerHelper.NamePropertyName] = value;
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The Type.")]
        [ConfigurationProperty("type", IsRequired=true, IsKey=false, IsDefaultCollection=false)]
        public virtual string Type
        {
            get
            {
                return ((string)(base[ResellerHelper.TypePropertyName]));
            }
            set
            {
                base[ResellerHelper.TypePropertyName] = value;
            }
        }
    }
}
