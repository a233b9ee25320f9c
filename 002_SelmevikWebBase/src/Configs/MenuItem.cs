namespace Selmevik.Web.Base.Configs {
    
    
    [System.Configuration.ConfigurationCollection(typeof(MenuItem), CollectionType=System.Configuration.ConfigurationElementCollectionType.BasicMapAlternate, AddItemName="menuItem")]
    public class MenuItem : System.Configuration.ConfigurationElementCollection {
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string MenuItemPropertyName = "menuItem";
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string NamePropertyName = "name";
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ControllerPropertyName = "controller";
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ActionPropertyName = "action";
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ExternalURLPropertyName = "externalURL";
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ResourceKeyPropertyName = "resourceKey";
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ControllerNamespacePropertyName = "controllerNamespace";
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ControllerAssemblyPropertyName = "controllerAssembly";
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string HTMLWrapperPropertyName = "hTMLWrapper";
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ShowInThemesPropertyName = "showInThemes";
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ExcludeFromThemesPropertyName = "excludeFromThemes";
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string CssClassPropertyName = "cssClass";
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string IdPropertyName = "id";
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string UseResellerDomainPropertyName = "useResellerDomain";
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string PermissionPropertyName = "permission";
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ScopePropertyName = "scope";
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string AdditionalHighlightedActionsListPropertyName = "additionalHighlightedActionsList";
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string AdditionalRouteValuesListPropertyName = "additionalRouteValuesList";
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string AdditionalHTMLAttributesListPropertyName = "additionalHTMLAttributesList";
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string AdditionalItemPropertiesListPropertyName = "additionalItemPropertiesList";
        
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
        [System.ComponentModel.DescriptionAttribute("The Name.")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.Configuration.ConfigurationPropertyAttribute("name", IsRequired=true, IsKey=false, IsDefaultCollection=false)]
        public virtual string Name {
            get {
                return ((string)(base[NamePropertyName]));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [System.ComponentModel.DescriptionAttribute("The Controller.")]
        [System.Configuration.ConfigurationPropertyAttribute("controller", IsRequired=true, IsKey=false, IsDefaultCollection=false)]
        public virtual string Controller {
            get {
                return ((string)(base[ControllerPropertyName]));
            }
            set {
                base[ControllerPropertyName] = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [System.ComponentModel.DescriptionAttribute("The Action.")]
        [System.Configuration.ConfigurationPropertyAttribute("action", IsRequired=true, IsKey=false, IsDefaultCollection=false)]
        public virtual string Action {
            get {
                return ((string)(base[ActionPropertyName]));
            }
            set {
                base[ActionPropertyName] = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [System.ComponentModel.DescriptionAttribute("The ExternalURL.")]
        [System.Configuration.ConfigurationPropertyAttribute("externalURL", IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        public virtual string ExternalURL {
            get {
                return ((string)(base[ExternalURLPropertyName]));
            }
            set {
                base[ExternalURLPropertyName] = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [System.ComponentModel.DescriptionAttribute("The ResourceKey.")]
        [System.Configuration.ConfigurationPropertyAttribute("resourceKey", IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        public virtual string ResourceKey {
            get {
                return ((string)(base[ResourceKeyPropertyName]));
            }
            set {
                base[ResourceKeyPropertyName] = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [System.ComponentModel.DescriptionAttribute("The ControllerNamespace.")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.Configuration.ConfigurationPropertyAttribute("controllerNamespace", IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        public virtual string ControllerNamespace {
            get {
                return ((string)(base[ControllerNamespacePropertyName]));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [System.ComponentModel.DescriptionAttribute("The ControllerAssembly.")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.Configuration.ConfigurationPropertyAttribute("controllerAssembly", IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        public virtual string ControllerAssembly {
            get {
                return ((string)(base[ControllerAssemblyPropertyName]));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [System.ComponentModel.DescriptionAttribute("The HTMLWrapper.")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.Configuration.ConfigurationPropertyAttribute("hTMLWrapper", IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        public virtual string HTMLWrapper {
            get {
                return ((string)(base[HTMLWrapperPropertyName]));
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
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [System.ComponentModel.DescriptionAttribute("The CssClass.")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.Configuration.ConfigurationPropertyAttribute("cssClass", IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        public virtual string CssClass {
            get {
                return ((string)(base[CssClassPropertyName]));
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
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [System.ComponentModel.DescriptionAttribute("The UseResellerDomain.")]
        [System.Configuration.ConfigurationPropertyAttribute("useResellerDomain", IsRequired=false, IsKey=false, IsDefaultCollection=false, DefaultValue=false)]
        public virtual bool UseResellerDomain {
            get {
                return ((bool)(base[UseResellerDomainPropertyName]));
            }
            set {
                base[UseResellerDomainPropertyName] = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [System.ComponentModel.DescriptionAttribute("The Permission.")]
        [System.Configuration.ConfigurationPropertyAttribute("permission", IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        public virtual string Permission {
            get {
                return ((string)(base[PermissionPropertyName]));
            }
            set {
                base[PermissionPropertyName] = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [System.ComponentModel.DescriptionAttribute("The Scope.")]
        [System.Configuration.ConfigurationPropertyAttribute("scope", IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        public virtual string Scope {
            get {
                return ((string)(base[ScopePropertyName]));
            }
            set {
                base[ScopePropertyName] = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [System.ComponentModel.DescriptionAttribute("The AdditionalHighlightedActionsList.")]
        [System.Configuration.ConfigurationPropertyAttribute("additionalHighlightedActionsList", IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        public virtual AdditonalHighlightedActionsList AdditionalHighlightedActionsList {
            get {
                return ((AdditonalHighlightedActionsList)(base[AdditionalHighlightedActionsListPropertyName]));
            }
            set {
                base[AdditionalHighlightedActionsListPropertyName] = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [System.ComponentModel.DescriptionAttribute("The AdditionalRouteValuesList.")]
        [System.Configuration.ConfigurationPropertyAttribute("additionalRouteValuesList", IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        public virtual AdditioanalRouteValuesList AdditionalRouteValuesList {
            get {
                return ((AdditioanalRouteValuesList)(base[AdditionalRouteValuesListPropertyName]));
            }
            set {
                base[AdditionalRouteValuesListPropertyName] = value;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [System.ComponentModel.DescriptionAttribute("The AdditionalHTMLAttributesList.")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.Configuration.ConfigurationPropertyAttribute("additionalHTMLAttributesList", IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        public virtual AdditionalHTMLAttributesList AdditionalHTMLAttributesList {
            get {
                return ((AdditionalHTMLAttributesList)(base[AdditionalHTMLAttributesListPropertyName]));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [System.ComponentModel.DescriptionAttribute("The AdditionalItemPropertiesList.")]
        [System.Configuration.ConfigurationPropertyAttribute("additionalItemPropertiesList", IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        public virtual AdditionalItemPropertiesList AdditionalItemPropertiesList {
            get {
                return ((AdditionalItemPropertiesList)(base[AdditionalItemPropertiesListPropertyName]));
            }
            set {
                base[AdditionalItemPropertiesListPropertyName] = value;
            }
        }
    }
}
