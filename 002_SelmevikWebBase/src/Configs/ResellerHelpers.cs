namespace Selmevik.Web.Base.Configs
{
    using System.Configuration;
    using System.CodeDom.Compiler;
    
    [ConfigurationCollection(typeof(ResellerHelper), AddItemName="resellerHelper", CollectionType=ConfigurationElementCollectionType.BasicMapAlternate)]
    public class ResellerHelpers : ConfigurationElementCollection
    {
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ResellerHelperPropertyName = "resellerHelper";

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
                return ResellerHelpers.ResellerHelperPropertyName;
            }
        }
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override bool IsElementName(string elementName)
        {
            return (elementName == ResellerHelpers.ResellerHelperPropertyName);
        }
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((ResellerHelper)(element)).Name;
        }
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override ConfigurationElement CreateNewElement()
        {
            return new ResellerHelper();
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public ResellerHelper this[int index]
        {
            get
            {
                return ((ResellerHelper)(BaseGet(index)));
            }
        }
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public ResellerHelper this[object name]
        {
            get
            {
                return ((ResellerHelper)(BaseGet(name)));
            }
        }
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Add(ResellerHelper resellerHelper)
        {
            BaseAdd(resellerHelper);
        }
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Remove(ResellerHelper resellerHelper)
        {
            BaseRemove(GetElementKey(resellerHelper));
        }
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public ResellerHelper GetItemAt(int index)
        {
            return ((ResellerHelper)(BaseGet(index)));
        }
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public ResellerHelper GetItemByKey(string name)
        {
            return ((ResellerHelper)(BaseGet(((object)(name)))));
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override bool IsReadOnly()
        {
            return false;
        }
    }
}
