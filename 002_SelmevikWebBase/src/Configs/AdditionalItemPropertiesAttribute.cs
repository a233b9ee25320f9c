namespace Selmevik.Web.Base.Configs
{
    using System.ComponentModel;
    using System.Configuration;
    using System.CodeDom.Compiler;
    
    public class AdditionalItemPropertiesAttribute : ConfigurationElement
    {
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string IdPropertyName = "id";
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string NamePropertyName = "name";
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ValuePropertyName = "value";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override bool IsReadOnly()
        {
            return false;
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The Id.")]
        [ReadOnly(true)]
        [ConfigurationProperty("id", IsRequired=true, IsKey=true, IsDefaultCollection=false)]
        public virtual string Id
        {
            get
            {
                return ((string)(base[AdditionalItemPropertiesAttribute.IdPropertyName]));
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The Name.")]
        [ReadOnly(true)]
        [ConfigurationProperty("name", IsRequired=true, IsKey=false, IsDefaultCollection=false)]
        public virtual string Name
        {
            get
            {
                return ((string)(base[AdditionalItemPropertiesAttribute.NamePropertyName]));
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The Value.")]
        [ReadOnly(true)]
        [ConfigurationProperty("value", IsRequired=true, IsKey=false, IsDefaultCollection=false)]
        public virtual string Value
        {
            get
            {
                return ((string)(base[AdditionalItemPropertiesAttribute.ValuePropertyName]));
            }
        }
    }
}
