namespace Selmevik.Web.Base.Configs
{
    using System.ComponentModel;
    using System.Configuration;
    using System.CodeDom.Compiler;
    
    public class Route : ConfigurationElement
    {
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string NamePropertyName = "name";
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string UrlPropertyName = "url";
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ControllerNamespacePropertyName = "controllerNamespace";
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string IdPropertyName = "id";
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string RouteDefaultsListPropertyName = "routeDefaultsList";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override bool IsReadOnly()
        {
            return false;
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The Name.")]
        [ConfigurationProperty("name", IsRequired=true, IsKey=false, IsDefaultCollection=false)]
        public virtual string Name
        {
            get
            {
                return ((string)(base[Route.NamePropertyName]));
            }
            set
            {
                base[Route.NamePropertyName] = value;
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The Url.")]
        [ConfigurationProperty("url", IsRequired=true, IsKey=false, IsDefaultCollection=false)]
        public virtual string Url
        {
            get
            {
                return ((string)(base[Route.UrlPropertyName]));
            }
            set
            {
                base[Route.UrlPropertyName] = value;
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The ControllerNamespace.")]
        [ConfigurationProperty("controllerNamespace", IsRequired=true, IsKey=false, IsDefaultCollection=false)]
        public virtual string ControllerNamespace
        {
            get
            {
                return ((string)(base[Route.ControllerNamespacePropertyName]));
            }
            set
            {
                base[Route.ControllerNamespacePropertyName] = value;
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The Id.")]
        [ReadOnly(true)]
        [ConfigurationProperty("id", IsRequired=true, IsKey=true, IsDefaultCollection=false)]
        public virtual string Id
        {
            get
            {
                return ((string)(base[Route.IdPropertyName]));
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The RouteDefaultsList.")]
        [ConfigurationProperty("routeDefaultsList", IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        public virtual RouteDefaultsList RouteDefaultsList
        {
            get
            {
                return ((RouteDefaultsList)(base[Route.RouteDefaultsListPropertyName]));
            }
            set
            {
                base[Route.RouteDefaultsListPropertyName] = value;
            }
        }
    }
}
