namespace Selmevik.Web.Base.Configs
{
    using System.Configuration;
    using System.CodeDom.Compiler;

    /// <summary>
    /// This class represents the RouteAreasList collection.
    /// </summary>
    [ConfigurationCollection(typeof(RouteAreas),
        CollectionType = ConfigurationElementCollectionType.BasicMapAlternate,
        AddItemName = RouteAreasPropertyName)]
    public partial class RouteAreasList : ConfigurationElementCollection
    {
        #region Property Name Constants

        /// <summary>
        /// This constant stores the name for the RouteAreas property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string RouteAreasPropertyName = "routeAreas";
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
                return RouteAreasPropertyName;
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
            return (elementName == RouteAreasPropertyName);
        }

        /// <summary>
        /// This method overrides the base GetElementKey method.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override object GetElementKey(ConfigurationElement element)
        {
                return ((RouteAreas)(element)).Name;
        }

        /// <summary>
        /// This method overrides the base CreateNewElement method.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override ConfigurationElement CreateNewElement()
        {
            return new RouteAreas();
        }
        #endregion

        #region Indexer Methods

        /// <summary>
        /// This indexer method is used to access configuration elements by index.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public RouteAreas this[int index]
        {
            get
            {
                return ((RouteAreas)(BaseGet(index)));
            }
        }

        /// <summary>
        /// This indexer method is used to access configuration elements by name.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public RouteAreas this[object name]
        {
            get
            {
                return ((RouteAreas)(BaseGet(name)));
            }
        }

        /// <summary>
        /// This method adds a configuration element to the configuration element collection.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Add(RouteAreas routeAreas) 
        {
            BaseAdd(routeAreas);
        }

        /// <summary>
        /// This method removes a configuration element from the configuration element collection.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Remove(RouteAreas routeAreas) 
        {
            BaseRemove(this.GetElementKey(routeAreas));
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
