namespace Selmevik.Web.Base.Configs
{
    using System.ComponentModel;
    using System.Configuration;
    using System.CodeDom.Compiler;
    
    [ConfigurationCollection(typeof(AdditionalItemPropertiesAttribute), AddItemName="additionalItemPropertiesAttribute", CollectionType=ConfigurationElementCollectionType.BasicMapAlternate)]
    public class AdditionalItemProperties : ConfigurationElementCollection
    {
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string AdditionalItemPropertiesAttributePropertyName = "additionalItemPropertiesAttribute";
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string IdPropertyName = "id";
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string NamePropertyName = "name";
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ValuePropertyName = "value";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override ConfigurationElementCollectionType CollectionType
        {
            get
            {
                return ConfigurationElementCollectionType.BasicMapAlternate;
            }
        }
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override string ElementName
        {
            get
            {
                return AdditionalItemProperties.AdditionalItemPropertiesAttributePropertyName;
            }
        }
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override bool IsElementName(string elementName)
        {
            return (elementName == AdditionalItemProperties.AdditionalItemPropertiesAttributePropertyName);
        }
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((AdditionalItemPropertiesAttribute)(element)).Id;
        }
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override ConfigurationElement CreateNewElement()
        {
            return new AdditionalItemPropertiesAttribute();
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public AdditionalItemPropertiesAttribute this[int index]
        {
            get
            {
                return ((AdditionalItemPropertiesAttribute)(BaseGet(index)));
            }
        }
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public AdditionalItemPropertiesAttribute this[object id]
        {
            get
            {
                return ((AdditionalItemPropertiesAttribute)(BaseGet(id)));
            }
        }
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Add(AdditionalItemPropertiesAttribute additionalItemPropertiesAttribute)
        {
            BaseAdd(additionalItemPropertiesAttribute);
        }
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Remove(AdditionalItemPropertiesAttribute additionalItemPropertiesAttribute)
        {
            BaseRemove(GetElementKey(additionalItemPropertiesAttribute));
        }
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public AdditionalItemPropertiesAttribute GetItemAt(int index)
        {
            return ((AdditionalItemPropertiesAttribute)(BaseGet(index)));
        }
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public AdditionalItemPropertiesAttribute GetItemByKey(string id)
        {
            return ((AdditionalItemPropertiesAttribute)(BaseGet(((object)(id)))));
        }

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
                return ((string)(base[AdditionalItemProperties.IdPropertyName]));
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
                return ((string)(base[AdditionalItemProperties.NamePropertyName]));
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The Value.")]
        [ConfigurationProperty("value", IsRequired=true, IsKey=false, IsDefaultCollection=false)]
        public virtual string Value
        {
            get
            {
                return ((string)(base[AdditionalItemProperties.ValuePropertyName]));
            }
            set
            {
                base[AdditionalItemProperties.ValuePropertyName] = value;
            }
        }
    }
}
