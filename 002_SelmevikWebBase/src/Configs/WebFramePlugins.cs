namespace Selmevik.Web.Base.Configs
{
    using System.Configuration;
    using System.CodeDom.Compiler;
    using System.ComponentModel;

    /// <summary>
    /// This class represents the WebFramePlugins collection.
    /// </summary>
    [ConfigurationCollection(typeof(WebFramePlugin),
        CollectionType = ConfigurationElementCollectionType.BasicMapAlternate,
        AddItemName = WebFramePluginPropertyName)]
    public partial class WebFramePlugins : ConfigurationElementCollection
    {
        #region Property Name Constants

        /// <summary>
        /// This constant stores the name for the WebFramePlugin property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string WebFramePluginPropertyName = "webFramePlugin";

        /// <summary>
        /// This constant stores the name for the Path property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string PathPropertyName = "path";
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
                return WebFramePluginPropertyName;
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
            return (elementName == WebFramePluginPropertyName);
        }

        /// <summary>
        /// This method overrides the base GetElementKey method.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override object GetElementKey(ConfigurationElement element)
        {
                return ((WebFramePlugin)(element)).Name;
        }

        /// <summary>
        /// This method overrides the base CreateNewElement method.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override ConfigurationElement CreateNewElement()
        {
            return new WebFramePlugin();
        }
        #endregion

        #region Indexer Methods

        /// <summary>
        /// This indexer method is used to access configuration elements by index.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public WebFramePlugin this[int index]
        {
            get
            {
                return ((WebFramePlugin)(BaseGet(index)));
            }
        }

        /// <summary>
        /// This indexer method is used to access configuration elements by name.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public WebFramePlugin this[object name]
        {
            get
            {
                return ((WebFramePlugin)(BaseGet(name)));
            }
        }

        /// <summary>
        /// This method adds a configuration element to the configuration element collection.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Add(WebFramePlugin webFramePlugin) 
        {
            BaseAdd(webFramePlugin);
        }

        /// <summary>
        /// This method removes a configuration element from the configuration element collection.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Remove(WebFramePlugin webFramePlugin) 
        {
            BaseRemove(this.GetElementKey(webFramePlugin));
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

        #region WebFramePlugins Properties

        /// <summary>
        /// Returns the Path of the configuration element.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The Path.")]
        [ReadOnly(true)]
        [ConfigurationProperty(PathPropertyName,
            IsRequired=true,
            IsKey=true)]
        public virtual string Path
        {
            get
            {
                return ((string)(base[PathPropertyName]));
            }
        }
        #endregion
    }
}
