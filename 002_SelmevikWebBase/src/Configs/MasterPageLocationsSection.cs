using System;
using System.CodeDom.Compiler;
using System.Configuration;

namespace Selmevik.Web.Base.Configs
{
    [ConfigurationCollection(typeof(global::Selmevik.Web.Base.Configs.MasterPageLocation), CollectionType = ConfigurationElementCollectionType.BasicMapAlternate, AddItemName = "masterPageLocation")]
    public class MasterPageLocationsList : ConfigurationElementCollection
    {
        #region Property Names
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string MasterPageLocationPropertyName = "masterPageLocation";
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
                return MasterPageLocationPropertyName;
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override bool IsElementName(string elementName)
        {
            return (elementName == MasterPageLocationPropertyName);
        }
        #endregion

        #region Element Key
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override Object GetElementKey(ConfigurationElement element)
        {
            return ((global::Selmevik.Web.Base.Configs.MasterPageLocation)(element)).Id;
        }
        #endregion

        #region Create New Element

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override System.Configuration.ConfigurationElement CreateNewElement()
        {
            return new global::Selmevik.Web.Base.Configs.MasterPageLocation();
        }
        #endregion

        #region Public Methods

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public global::Selmevik.Web.Base.Configs.MasterPageLocation this[int index] 
        {
            get
            {
                return (global::Selmevik.Web.Base.Configs.MasterPageLocation)(BaseGet(index));
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public global::Selmevik.Web.Base.Configs.MasterPageLocation this[object id] 
        {
            get
            {
                return (global::Selmevik.Web.Base.Configs.MasterPageLocation)(BaseGet(id));
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Add(global::Selmevik.Web.Base.Configs.MasterPageLocation masterPageLocation)
        {
            BaseAdd(masterPageLocation);
        }
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Remove(global::Selmevik.Web.Base.Configs.MasterPageLocation masterPageLocation) 
        {
            BaseRemove(GetElementKey(masterPageLocation));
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
    public class MasterPageLocation : ConfigurationElement
    {
        #region Property Names
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ControllerPropertyName = "controller";
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ViewPropertyName = "view";
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string AreaPropertyName = "area";
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string LocationPropertyName = "location";
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string IdPropertyName = "id";
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string LanguagePropertyName = "language";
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
        [global::System.ComponentModel.ReadOnly(true)]
        public virtual String Controller
        {
            get
            {
                return ((global::System.String)(this["controller"]));
            }
        }
        #endregion

        #region View

        /// <summary>
        /// The View. 
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [global::System.Configuration.ConfigurationPropertyAttribute("view", IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        [global::System.ComponentModel.Description("The View.")]
        [global::System.ComponentModel.ReadOnly(true)]
        public virtual String View
        {
            get
            {
                return ((global::System.String)(this["view"]));
            }
        }
        #endregion

        #region Area

        /// <summary>
        /// The Area. 
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [global::System.Configuration.ConfigurationPropertyAttribute("area", IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [global::System.ComponentModel.Description("The Area.")]
        [global::System.ComponentModel.ReadOnly(true)]
        public virtual String Area
        {
            get
            {
                return ((global::System.String)(this["area"]));
            }
        }
        #endregion

        #region Location

        /// <summary>
        /// The Location. 
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [global::System.Configuration.ConfigurationPropertyAttribute("location", IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        [global::System.ComponentModel.Description("The Location.")]
        [global::System.ComponentModel.ReadOnly(true)]
        public virtual String Location
        {
            get
            {
                return ((global::System.String)(this["location"]));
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

        #region Language

        /// <summary>
        /// The Language. 
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [global::System.Configuration.ConfigurationPropertyAttribute("language", IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        [global::System.ComponentModel.Description("The Language.")]
        public virtual String Language
        {
            get
            {
                return ((global::System.String)(this["language"]));
            }
            set
            {
                this["language"] = value;
            }
        }
        #endregion
    }
}
