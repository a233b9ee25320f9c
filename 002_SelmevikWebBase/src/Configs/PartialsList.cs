namespace Selmevik.Web.Base.Configs
{
    #region Using Directives

    using System.CodeDom.Compiler;
    using System.Configuration;

    #endregion

    /// <summary>
    /// Configuration section for PartialsList
    /// </summary>
    [ConfigurationCollection(typeof(ControllerViewData), CollectionType = ConfigurationElementCollectionType.BasicMapAlternate, AddItemName = ControllerViewDataPropertyName)]
    public class PartialsList : ConfigurationElementCollection
    {
        #region Constants

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ControllerViewDataPropertyName = "controllerViewData";

        #endregion

        #region Properties

        /// <summary>
        /// Gets the type of the <see cref="T:System.Configuration.ConfigurationElementCollection"/>.
        /// </summary>
        /// <value></value>
        /// <returns>The <see cref="T:System.Configuration.ConfigurationElementCollectionType"/> of this collection.</returns>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override ConfigurationElementCollectionType CollectionType => ConfigurationElementCollectionType.BasicMapAlternate;

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override string ElementName => ControllerViewDataPropertyName;

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override bool IsElementName(string elementName)
        {
            return elementName == ControllerViewDataPropertyName;
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((ControllerViewData)(element)).Id;
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override ConfigurationElement CreateNewElement()
        {
            return new ControllerViewData();
        }

        /// <summary>
        /// Gets the <see cref="ControllerViewData"/> at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <value></value>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public ControllerViewData this[int index]
        {
            get
            {
                return ((ControllerViewData)(BaseGet(index)));
            }
        }

        /// <summary>
        /// Gets the <see cref="ControllerViewData"/> with the specified Id.
        /// </summary>
        /// <param name="id">The Id.</param>
        /// <value></value>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public ControllerViewData this[object id]
        {
            get
            {
                return ((ControllerViewData)(BaseGet(id)));
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Adds the specified controllerViewData.
        /// </summary>
        /// <param name="controllerViewData">The controllerViewData.</param>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Add(ControllerViewData controllerViewData)
        {
            this.BaseAdd(controllerViewData);
        }

        /// <summary>
        /// Removes the specified controllerViewData.
        /// </summary>
        /// <param name="controllerViewData">The controllerViewData.</param>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Remove(ControllerViewData controllerViewData)
        {
            this.BaseRemove(this.GetElementKey(controllerViewData));
        }

        /// <summary>
        /// Gets a value indicating whether this collection is read-only.
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override bool IsReadOnly()
        {
            return false;
        }
        #endregion
    }
}
