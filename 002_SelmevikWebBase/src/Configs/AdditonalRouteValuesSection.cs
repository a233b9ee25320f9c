using System;
using System.CodeDom.Compiler;
using System.Configuration;

namespace Selmevik.Web.Base.Configs
{
    [ConfigurationCollection(typeof(global::Selmevik.Web.Base.Configs.AdditionalRouteValues), CollectionType = ConfigurationElementCollectionType.BasicMapAlternate, AddItemName = "additionalRouteValues")]
    public class AdditioanalRouteValuesList : ConfigurationElementCollection
    {
        #region Property Names
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string AdditionalRouteValuesPropertyName = "additionalRouteValues";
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
                return AdditionalRouteValuesPropertyName;
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override bool IsElementName(string elementName)
        {
            return (elementName == AdditionalRouteValuesPropertyName);
        }
        #endregion

        #region Element Key
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override Object GetElementKey(ConfigurationElement element)
        {
            return ((global::Selmevik.Web.Base.Configs.AdditionalRouteValues)(element)).Id;
        }
        #endregion

        #region Create New Element

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override System.Configuration.ConfigurationElement CreateNewElement()
        {
            return new global::Selmevik.Web.Base.Configs.AdditionalRouteValues();
        }
        #endregion

        #region Public Methods

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public global::Selmevik.Web.Base.Configs.AdditionalRouteValues this[int index] 
        {
            get
            {
                return (global::Selmevik.Web.Base.Configs.AdditionalRouteValues)(BaseGet(index));
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public global::Selmevik.Web.Base.Configs.AdditionalRouteValues this[object id] 
        {
            get
            {
                return (global::Selmevik.Web.Base.Configs.AdditionalRouteValues)(BaseGet(id));
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Add(global::Selmevik.Web.Base.Configs.AdditionalRouteValues additionalRouteValues)
        {
            BaseAdd(additionalRouteValues);
        }
        
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Remove(global::Selmevik.Web.Base.Configs.AdditionalRouteValues additionalRouteValues) 
        {
            BaseRemove(GetElementKey(additionalRouteValues));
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
    public class AdditionalRouteValues : ConfigurationElement
    {
        #region Property Names
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string NamePropertyName = "name";
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ValuePropertyName = "value";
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


        #region Name

        /// <summary>
        /// The Name. 
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [global::System.Configuration.ConfigurationPropertyAttribute("name", IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        [global::System.ComponentModel.Description("The Name.")]
        [global::System.ComponentModel.ReadOnly(true)]
        public virtual String Name
        {
            get
            {
                return ((global::System.String)(this["name"]));
            }
        }
        #endregion

        #region Value

        /// <summary>
        /// The Value. 
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [global::System.Configuration.ConfigurationPropertyAttribute("value", IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        [global::System.ComponentModel.Description("The Value.")]
        [global::System.ComponentModel.ReadOnly(true)]
        public virtual String Value
        {
            get
            {
                return ((global::System.String)(this["value"]));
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

    public class BreadCrumbAdditionalRouteData : ConfigurationElement
    {
        #region Property Names
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string NamePropertyName = "name";
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ValuePropertyName = "value";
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


        #region Name

        /// <summary>
        /// The Name. 
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [global::System.Configuration.ConfigurationPropertyAttribute("name", IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        [global::System.ComponentModel.Description("The Name.")]
        [global::System.ComponentModel.ReadOnly(true)]
        public virtual String Name
        {
            get
            {
                return ((global::System.String)(this["name"]));
            }
        }
        #endregion

        #region Value

        /// <summary>
        /// The Value. 
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [global::System.Configuration.ConfigurationPropertyAttribute("value", IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        [global::System.ComponentModel.Description("The Value.")]
        [global::System.ComponentModel.ReadOnly(true)]
        public virtual String Value
        {
            get
            {
                return ((global::System.String)(this["value"]));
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
