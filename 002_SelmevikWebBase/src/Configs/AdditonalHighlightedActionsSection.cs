using System;
using System.CodeDom.Compiler;
using System.Configuration;

namespace Selmevik.Web.Base.Configs
{
    [ConfigurationCollection(typeof(global::Selmevik.Web.Base.Configs.AdditionalHighlightedAction), CollectionType = ConfigurationElementCollectionType.BasicMapAlternate, AddItemName = "additionalHighlightedAction")]
    public class AdditonalHighlightedActionsList : ConfigurationElementCollection
    {
        #region Property Names
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string AdditionalHighlightedActionPropertyName = "additionalHighlightedAction";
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
                return AdditionalHighlightedActionPropertyName;
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override bool IsElementName(string elementName)
        {
            return (elementName == AdditionalHighlightedActionPropertyName);
        }
        #endregion

        #region Element Key
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override Object GetElementKey(ConfigurationElement element)
        {
            return ((global::Selmevik.Web.Base.Configs.AdditionalHighlightedAction)(element)).Id;
        }
        #endregion

        #region Create New Element

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override System.Configuration.ConfigurationElement CreateNewElement()
        {
            return new global::Selmevik.Web.Base.Configs.AdditionalHighlightedAction();
        }
        #endregion

        #region Public Methods

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public global::Selmevik.Web.Base.Configs.AdditionalHighlightedAction this[int index] 
        {
            get
            {
                return (global::Selmevik.Web.Base.Configs.AdditionalHighlightedAction)(BaseGet(index));
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public global::Selmevik.Web.Base.Configs.AdditionalHighlightedAction this[object id] 
        {
            get
            {
                return (global::Selmevik.Web.Base.Configs.AdditionalHighlightedAction)(BaseGet(id));
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Add(global::Selmevik.Web.Base.Configs.AdditionalHighlightedAction additionalHighlightedAction)
        {
            BaseAdd(additionalHighlightedAction);
        }
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Remove(global::Selmevik.Web.Base.Configs.AdditionalHighlightedAction additionalHighlightedAction) 
        {
            BaseRemove(GetElementKey(additionalHighlightedAction));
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
    public class AdditionalHighlightedAction : ConfigurationElement
    {
        #region Property Names
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ControllerPropertyName = "controller";
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ActionPropertyName = "action";
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ControllerNamespacePropertyName = "controllerNamespace";
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ControllerAssemblyPropertyName = "controllerAssembly";
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string IdPropertyName = "id";
        #endregion

        #region ReadOnly

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override Boolean IsReadOnly()
        {
            return false;
        }
        #endregion


        #region Controller

        /// <summary>
        /// The Controller. 
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [global::System.Configuration.ConfigurationPropertyAttribute("controller", IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        [global::System.ComponentModel.Description("The Controller.")]
        public virtual String Controller
        {
            get
            {
                return ((global::System.String)(this["controller"]));
            }
            set
            {
                this["controller"] = value;
            }
        }
        #endregion

        #region Action

        /// <summary>
        /// The Action. 
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [global::System.Configuration.ConfigurationPropertyAttribute("action", IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        [global::System.ComponentModel.Description("The Action.")]
        [global::System.ComponentModel.ReadOnly(true)]
        public virtual String Action
        {
            get
            {
                return ((global::System.String)(this["action"]));
            }
        }
        #endregion

        #region ControllerNamespace

        /// <summary>
        /// The ControllerNamespace. 
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [global::System.Configuration.ConfigurationPropertyAttribute("controllerNamespace", IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        [global::System.ComponentModel.Description("The ControllerNamespace.")]
        public virtual String ControllerNamespace
        {
            get
            {
                return ((global::System.String)(this["controllerNamespace"]));
            }
            set
            {
                this["controllerNamespace"] = value;
            }
        }
        #endregion

        #region ControllerAssembly

        /// <summary>
        /// The ControllerAssembly. 
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [global::System.Configuration.ConfigurationPropertyAttribute("controllerAssembly", IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        [global::System.ComponentModel.Description("The ControllerAssembly.")]
        public virtual String ControllerAssembly
        {
            get
            {
                return ((global::System.String)(this["controllerAssembly"]));
            }
            set
            {
                this["controllerAssembly"] = value;
            }
        }
        #endregion

        #region Id

        /// <summary>
        /// The Id. 
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [global::System.Configuration.ConfigurationPropertyAttribute("id", IsRequired = true, IsKey = true, IsDefaultCollection = false)]
        [global::System.ComponentModel.Description("The Id.")]
        [global::System.ComponentModel.ReadOnly(true)]
        public virtual String Id
        {
            get
            {
                return ((global::System.String)(this["id"]));
            }
        }
        #endregion
    }
}
