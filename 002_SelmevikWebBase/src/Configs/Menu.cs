namespace Selmevik.Web.Base.Configs {
    
    
    [System.Configuration.ConfigurationCollection(typeof(MenuItem), CollectionType=System.Configuration.ConfigurationElementCollectionType.BasicMapAlternate, AddItemName="menuItem")]
    public class Menu : System.Configuration.ConfigurationElementCollection {
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string MenuItemPropertyName = "menuItem";
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string MenuIdPropertyName = "menuId";
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string CssClassNamePropertyName = "cssClassName";
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ShowInThemesPropertyName = "showInThemes";
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ExcludeFromThemesPropertyName = "excludeFromThemes";
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override System.Configuration.ConfigurationElementCollectionType CollectionType {
            get {
                return System.Configuration.ConfigurationElementCollectionType.BasicMapAlternate;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override string ElementName {
            get {
                return MenuItemPropertyName;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override bool IsElementName(string elementName) {
            return (elementName == MenuItemPropertyName);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override object GetElementKey(System.Configuration.ConfigurationElement element) {
            return ((MenuItem)(element)).Id;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override System.Configuration.ConfigurationElement CreateNewElement() {
            return new MenuItem();
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public MenuItem this[int index] {
            get {
                return ((MenuItem)(BaseGet(index)));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public MenuItem this[object id] {
            get {
                return ((MenuItem)(BaseGet(id)));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Add(MenuItem menuItem) {
            BaseAdd(menuItem);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Remove(MenuItem menuItem) {
            BaseRemove(this.GetElementKey(menuItem));
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override bool IsReadOnly() {
            return false;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [System.ComponentModel.DescriptionAttribute("The MenuId.")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.Configuration.ConfigurationPropertyAttribute("menuId", IsRequired=true, IsKey=true, IsDefaultCollection=false)]
        public virtual string MenuId {
            get {
                return ((string)(base[MenuIdPropertyName]));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [System.ComponentModel.DescriptionAttribute("The CssClassName.")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.Configuration.ConfigurationPropertyAttribute("cssClassName", IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        public virtual string CssClassName {
            get {
                return ((string)(base[CssClassNamePropertyName]));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [System.ComponentModel.DescriptionAttribute("The ShowInThemes.")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.Configuration.ConfigurationPropertyAttribute("showInThemes", IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        public virtual string ShowInThemes {
            get {
                return ((string)(base[ShowInThemesPropertyName]));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [System.ComponentModel.DescriptionAttribute("The ExcludeFromThemes.")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.Configuration.ConfigurationPropertyAttribute("excludeFromThemes", IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        public virtual string ExcludeFromThemes {
            get {
                return ((string)(base[ExcludeFromThemesPropertyName]));
            }
        }
    }
}
