namespace Selmevik.Web.Base.Configs {
    
    
    [System.Configuration.ConfigurationCollection(typeof(BreadCrumbItem), CollectionType=System.Configuration.ConfigurationElementCollectionType.BasicMapAlternate, AddItemName="breadCrumbItem")]
    public class BreadCrumbControllerViewData : System.Configuration.ConfigurationElementCollection {
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string BreadCrumbItemPropertyName = "breadCrumbItem";
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ControllerPropertyName = "controller";
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ActionPropertyName = "action";
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string AreaPropertyName = "area";
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string IdPropertyName = "id";
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override System.Configuration.ConfigurationElementCollectionType CollectionType {
            get {
                return System.Configuration.ConfigurationElementCollectionType.BasicMapAlternate;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override string ElementName {
            get {
                return BreadCrumbItemPropertyName;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override bool IsElementName(string elementName) {
            return (elementName == BreadCrumbItemPropertyName);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override object GetElementKey(System.Configuration.ConfigurationElement element) {
            return ((BreadCrumbItem)(element)).Id;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override System.Configuration.ConfigurationElement CreateNewElement() {
            return new BreadCrumbItem();
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public BreadCrumbItem this[int index] {
            get {
                return ((BreadCrumbItem)(BaseGet(index)));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public BreadCrumbItem this[object id] {
            get {
                return ((BreadCrumbItem)(BaseGet(id)));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Add(BreadCrumbItem breadCrumbItem) {
            BaseAdd(breadCrumbItem);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Remove(BreadCrumbItem breadCrumbItem) {
            BaseRemove(this.GetElementKey(breadCrumbItem));
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override bool IsReadOnly() {
            return false;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [System.ComponentModel.DescriptionAttribute("The Controller.")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.Configuration.ConfigurationPropertyAttribute("controller", IsRequired=true, IsKey=false, IsDefaultCollection=false)]
        public virtual string Controller {
            get {
                return ((string)(base[ControllerPropertyName]));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [System.ComponentModel.DescriptionAttribute("The Action.")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.Configuration.ConfigurationPropertyAttribute("action", IsRequired=true, IsKey=false, IsDefaultCollection=false)]
        public virtual string Action {
            get {
                return ((string)(base[ActionPropertyName]));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [System.ComponentModel.DescriptionAttribute("The Area.")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.Configuration.ConfigurationPropertyAttribute("area", IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        public virtual string Area {
            get {
                return ((string)(base[AreaPropertyName]));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [System.ComponentModel.DescriptionAttribute("The Id.")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.Configuration.ConfigurationPropertyAttribute("id", IsRequired=true, IsKey=true, IsDefaultCollection=false)]
        public virtual string Id {
            get {
                return ((string)(base[IdPropertyName]));
            }
        }
    }
}
