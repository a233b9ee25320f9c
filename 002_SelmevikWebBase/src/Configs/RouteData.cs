namespace Selmevik.Web.Base.Configs
{
    using System.Configuration;
    using System.CodeDom.Compiler;
    using System.ComponentModel;

    /// <summary>
    /// This class represents the RouteData collection.
    /// </summary>
    [ConfigurationCollection(typeof(ActionInterceptor),
        CollectionType = ConfigurationElementCollectionType.BasicMapAlternate,
        AddItemName = ActionInterceptorPropertyName)]
    public partial class RouteData : ConfigurationElementCollection
    {
        #region Property Name Constants

        /// <summary>
        /// This constant stores the name for the ActionInterceptor property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ActionInterceptorPropertyName = "actionInterceptor";

        /// <summary>
        /// This constant stores the name for the Area property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string AreaPropertyName = "area";

        /// <summary>
        /// This constant stores the name for the Controller property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ControllerPropertyName = "controller";

        /// <summary>
        /// This constant stores the name for the Action property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ActionPropertyName = "action";

        /// <summary>
        /// This constant stores the name for the PreAction property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string PreActionPropertyName = "preAction";

        /// <summary>
        /// This constant stores the name for the Themes property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ThemesPropertyName = "themes";

        /// <summary>
        /// This constant stores the name for the HttpMethod property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string HttpMethodPropertyName = "httpMethod";

        /// <summary>
        /// This constant stores the name for the Id property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string IdPropertyName = "id";
        #endregion

        #region ConfigurationElementCollection Properties

        /// <summary>
        /// This property overrides the base CollectionType property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override ConfigurationElementCollectionType CollectionType
        {
            get
            {
                return ConfigurationElementCollectionType.BasicMapAlternate;
            }
        }

        /// <summary>
        /// This property overrides the base ElementName property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override string ElementName
        {
            get
            {
                return ActionInterceptorPropertyName;
            }
        }
        #endregion

        #region ConfigurationElementCollection Methods

        /// <summary>
        /// This method overrides the base IsElementName method.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override bool IsElementName(string elementName)
        {
            return (elementName == ActionInterceptorPropertyName);
        }

        /// <summary>
        /// This method overrides the base GetElementKey method.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override object GetElementKey(ConfigurationElement element)
        {
                return ((ActionInterceptor)(element)).Id;
        }

        /// <summary>
        /// This method overrides the base CreateNewElement method.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override ConfigurationElement CreateNewElement()
        {
            return new ActionInterceptor();
        }
        #endregion

        #region Indexer Methods

        /// <summary>
        /// This indexer method is used to access configuration elements by index.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public ActionInterceptor this[int index]
        {
            get
            {
                return ((ActionInterceptor)(BaseGet(index)));
            }
        }

        /// <summary>
        /// This indexer method is used to access configuration elements by id.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public ActionInterceptor this[object id]
        {
            get
            {
                return ((ActionInterceptor)(BaseGet(id)));
            }
        }

        /// <summary>
        /// This method adds a configuration element to the configuration element collection.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Add(ActionInterceptor actionInterceptor) 
        {
            BaseAdd(actionInterceptor);
        }

        /// <summary>
        /// This method removes a configuration element from the configuration element collection.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Remove(ActionInterceptor actionInterceptor) 
        {
            BaseRemove(this.GetElementKey(actionInterceptor));
        }

        /// <summary>
        /// This method determines if the configuration collection is readonly.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override bool IsReadOnly() 
        {
            return false;
        }
        #endregion

        #region RouteData Properties

        /// <summary>
        /// Returns the Area of the configuration element.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The Area.")]
        [ReadOnly(true)]
        [ConfigurationProperty(AreaPropertyName,
            IsRequired=true)]
        public virtual string Area
        {
            get
            {
                return ((string)(base[AreaPropertyName]));
            }
        }

        /// <summary>
        /// Returns the Controller of the configuration element.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The Controller.")]
        [ReadOnly(true)]
        [ConfigurationProperty(ControllerPropertyName,
            IsRequired=true)]
        public virtual string Controller
        {
            get
            {
                return ((string)(base[ControllerPropertyName]));
            }
        }

        /// <summary>
        /// Returns the Action of the configuration element.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The Action.")]
        [ReadOnly(true)]
        [ConfigurationProperty(ActionPropertyName,
            IsRequired=true)]
        public virtual string Action
        {
            get
            {
                return ((string)(base[ActionPropertyName]));
            }
        }

        /// <summary>
        /// Returns the PreAction of the configuration element.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The PreAction.")]
        [ReadOnly(true)]
        [ConfigurationProperty(PreActionPropertyName,
            IsRequired=true)]
        public virtual bool PreAction
        {
            get
            {
                return ((bool)(base[PreActionPropertyName]));
            }
        }

        /// <summary>
        /// Returns the Themes of the configuration element.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The Themes.")]
        [ReadOnly(true)]
        [ConfigurationProperty(ThemesPropertyName,
            IsRequired=false)]
        public virtual string Themes
        {
            get
            {
                return ((string)(base[ThemesPropertyName]));
            }
        }

        /// <summary>
        /// Returns the HttpMethod of the configuration element.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The HttpMethod.")]
        [ReadOnly(true)]
        [ConfigurationProperty(HttpMethodPropertyName,
            IsRequired=false)]
        public virtual string HttpMethod
        {
            get
            {
                return ((string)(base[HttpMethodPropertyName]));
            }
        }

        /// <summary>
        /// Returns the Id of the configuration element.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The Id.")]
        [ReadOnly(true)]
        [ConfigurationProperty(IdPropertyName,
            IsRequired=true,
            IsKey=true)]
        public virtual string Id
        {
            get
            {
                return ((string)(base[IdPropertyName]));
            }
        }
        #endregion
    }
}
