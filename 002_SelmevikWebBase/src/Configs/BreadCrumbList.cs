using System;
using System.CodeDom.Compiler;
using System.Configuration;
namespace Selmevik.Web.Base.Configs
{
    [ConfigurationCollection(typeof(global::Selmevik.Web.Base.Configs.BreadCrumbControllerViewData), CollectionType = ConfigurationElementCollectionType.BasicMapAlternate, AddItemName = "breadCrumbControllerViewData")]
    public class BreadCrumbList : ConfigurationElementCollection
    {
        #region Property Names
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string BreadCrumbControllerViewDataPropertyName = "breadCrumbControllerViewData";
        #endregion

        #region CollectionType

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override ConfigurationElementCollectionType CollectionType
        {
            get
            {
                return ConfigurationElementCollectionType.BasicMapAlternate;
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override string ElementName
        {
            get
            {
                return BreadCrumbControllerViewDataPropertyName;
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override bool IsElementName(string elementName)
        {
            return (elementName == BreadCrumbControllerViewDataPropertyName);
        }
        #endregion

        #region Element Key
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override Object GetElementKey(ConfigurationElement element)
        {
            return ((global::Selmevik.Web.Base.Configs.BreadCrumbControllerViewData)(element)).Id;
        }
        #endregion

        #region Create New Element

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override System.Configuration.ConfigurationElement CreateNewElement()
        {
            return new global::Selmevik.Web.Base.Configs.BreadCrumbControllerViewData();
        }
        #endregion

        #region Public Methods

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public global::Selmevik.Web.Base.Configs.BreadCrumbControllerViewData this[int index] 
        {
            get
            {
                return (global::Selmevik.Web.Base.Configs.BreadCrumbControllerViewData)(BaseGet(index));
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public global::Selmevik.Web.Base.Configs.BreadCrumbControllerViewData this[object id] 
        {
            get
            {
                return (global::Selmevik.Web.Base.Configs.BreadCrumbControllerViewData)(BaseGet(id));
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Add(global::Selmevik.Web.Base.Configs.BreadCrumbControllerViewData breadCrumbControllerViewData)
        {
            BaseAdd(breadCrumbControllerViewData);
        }
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Remove(global::Selmevik.Web.Base.Configs.BreadCrumbControllerViewData breadCrumbControllerViewData) 
        {
            BaseRemove(GetElementKey(breadCrumbControllerViewData));
        }

        #endregion

        #region ReadOnly

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override Boolean IsReadOnly()
        {
            return false;
        }
        #endregion
    }
}
