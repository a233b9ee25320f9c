namespace Selmevik.Web.Base.Configs
{
    using System.Configuration;
    using System.CodeDom.Compiler;

    /// <summary>
    /// This class represents the RoutesIgnoreList collection.
    /// </summary>
    [ConfigurationCollection(typeof(RouteIgnore),
        CollectionType = ConfigurationElementCollectionType.BasicMapAlternate,
        AddItemName = RouteIgnorePropertyName)]
    public partial class RoutesIgnoreList : ConfigurationElementCollection
    {
        #region Property Name Constants

        /// <summary>
        /// This constant stores the name for the RouteIgnore property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string RouteIgnorePropertyName = "routeIgnore";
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
                return RouteIgnorePropertyName;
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
            return (elementName == RouteIgnorePropertyName);
        }

        /// <summary>
        /// This method overrides the base GetElementKey method.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override object GetElementKey(ConfigurationElement element)
        {
                return ((RouteIgnore)(element)).Url;
        }

        /// <summary>
        /// This method overrides the base CreateNewElement method.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override ConfigurationElement CreateNewElement()
        {
            return new RouteIgnore();
        }
        #endregion

        #region Indexer Methods

        /// <summary>
        /// This indexer method is used to access configuration elements by index.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public RouteIgnore this[int index]
        {
            get
            {
                return ((RouteIgnore)(BaseGet(index)));
            }
        }

        /// <summary>
        /// This indexer method is used to access configuration elements by url.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public RouteIgnore this[object url]
        {
            get
            {
                return ((RouteIgnore)(BaseGet(url)));
            }
        }

        /// <summary>
        /// This method adds a configuration element to the configuration element collection.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Add(RouteIgnore routeIgnore) 
        {
            BaseAdd(routeIgnore);
        }

        /// <summary>
        /// This method removes a configuration element from the configuration element collection.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Remove(RouteIgnore routeIgnore) 
        {
            BaseRemove(this.GetElementKey(routeIgnore));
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
    }
}
