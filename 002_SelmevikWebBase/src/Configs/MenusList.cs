namespace Selmevik.Web.Base.Configs {
    
    
    [System.Configuration.ConfigurationCollection(typeof(Menu), CollectionType=System.Configuration.ConfigurationElementCollectionType.BasicMapAlternate, AddItemName="menu")]
    public class MenusList : System.Configuration.ConfigurationElementCollection {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string MenuPropertyName = "menu";
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override System.Configuration.ConfigurationElementCollectionType CollectionType {
            get {
                return System.Configuration.ConfigurationElementCollectionType.BasicMapAlternate;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override string ElementName {
            get {
                return MenuPropertyName;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override bool IsElementName(string elementName) {
            return (elementName == MenuPropertyName);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override object GetElementKey(System.Configuration.ConfigurationElement element) {
            return ((Menu)(element)).MenuId;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override System.Configuration.ConfigurationElement CreateNewElement() {
            return new Menu();
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public Menu this[int index] {
            get {
                return ((Menu)(BaseGet(index)));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public Menu this[object menuId] {
            get {
                return ((Menu)(BaseGet(menuId)));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Add(Menu menu) {
            BaseAdd(menu);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Remove(Menu menu) {
            BaseRemove(this.GetElementKey(menu));
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override bool IsReadOnly() {
            return false;
        }
    }
}
