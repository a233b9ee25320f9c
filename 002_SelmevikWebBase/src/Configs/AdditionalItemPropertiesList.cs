namespace Selmevik.Web.Base.Configs
{
    using System.Configuration;
    using System.CodeDom.Compiler;

    /// <summary>
    /// This class represents the AdditionalItemPropertiesList collection.
    /// </summary>
    [ConfigurationCollection(typeof(AdditionalItemProperties),
        CollectionType = ConfigurationElementCollectionType.BasicMapAlternate,
        AddItemName = AdditionalItemPropertiesPropertyName)]
    public partial class AdditionalItemPropertiesList : ConfigurationElementCollection
    {
        #region Property Name Constants

        /// <summary>
        /// This constant stores the name for the AdditionalItemProperties property.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string AdditionalItemPropertiesPropertyName = "additionalItemProperties";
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
                return AdditionalItemPropertiesPropertyName;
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
            return (elementName == AdditionalItemPropertiesPropertyName);
        }

        /// <summary>
        /// This method overrides the base GetElementKey method.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override object GetElementKey(ConfigurationElement element)
        {
                return ((AdditionalItemProperties)(element)).Id;
        }

        /// <summary>
        /// This method overrides the base CreateNewElement method.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override ConfigurationElement CreateNewElement()
        {
            return new AdditionalItemProperties();
        }
        #endregion

        #region Indexer Methods

        /// <summary>
        /// This indexer method is used to access configuration elements by index.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public AdditionalItemProperties this[int index]
        {
            get
            {
                return ((AdditionalItemProperties)(BaseGet(index)));
            }
        }

        /// <summary>
        /// This indexer method is used to access configuration elements by id.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public AdditionalItemProperties this[object id]
        {
            get
            {
                return ((AdditionalItemProperties)(BaseGet(id)));
            }
        }

        /// <summary>
        /// This method adds a configuration element to the configuration element collection.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Add(AdditionalItemProperties additionalItemProperties) 
        {
            BaseAdd(additionalItemProperties);
        }

        /// <summary>
        /// This method removes a configuration element from the configuration element collection.
        /// </summary>
        [GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Remove(AdditionalItemProperties additionalItemProperties) 
        {
            BaseRemove(this.GetElementKey(additionalItemProperties));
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
