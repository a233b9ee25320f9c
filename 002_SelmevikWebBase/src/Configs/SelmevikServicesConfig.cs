namespace Selmevik.Web.Base.Configs
{
    using System.Configuration;
    using System.CodeDom.Compiler;

    public class SelmevikServicesConfig : ConfigurationSection
    {
        #region Fields

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string SelmevikServicesConfigSectionName = "selmevikServicesConfig";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string SelmevikServicesConfigSectionPath = "selmevikServicesConfig";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string XmlnsPropertyName = "xmlns";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string SelmevikServicesListPropertyName = "selmevikServicesList";

        #endregion

        #region Properties

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public static SelmevikServicesConfig Instance
        {
            get
            {
                return ((SelmevikServicesConfig)(ConfigurationManager.GetSection(SelmevikServicesConfigSectionPath)));
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [ConfigurationProperty(XmlnsPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public string Xmlns
        {
            get
            {
                return ((string)(base[XmlnsPropertyName]));
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override bool IsReadOnly()
        {
            return false;
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [System.ComponentModel.Description("The SelmevikServicesList.")]
        [ConfigurationProperty(SelmevikServicesListPropertyName, IsRequired = true, IsKey = true, IsDefaultCollection = false)]
        public virtual Selmevik.Web.Base.Configs.SelmevikServicesList SelmevikServicesList
        {
            get
            {
                return ((Selmevik.Web.Base.Configs.SelmevikServicesList)(base[SelmevikServicesListPropertyName]));
            }
            set
            {
                base[SelmevikServicesListPropertyName] = value;
            }
        }

        #endregion
    }

    [ConfigurationCollection(typeof(SelmevikService), CollectionType = ConfigurationElementCollectionType.BasicMapAlternate, AddItemName = SelmevikServicePropertyName)]
    public class SelmevikServicesList : ConfigurationElementCollection
    {
        #region Fields

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string SelmevikServicePropertyName = "selmevikService";

        #endregion

        #region Properties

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
                return SelmevikServicePropertyName;
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override bool IsElementName(string elementName)
        {
            return elementName == SelmevikServicePropertyName;
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((SelmevikService)(element)).Name;
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override ConfigurationElement CreateNewElement()
        {
            return new SelmevikService();
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public SelmevikService this[int index]
        {
            get
            {
                return ((SelmevikService)(BaseGet(index)));
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public Selmevik.Web.Base.Configs.SelmevikService this[object name]
        {
            get
            {
                return ((Selmevik.Web.Base.Configs.SelmevikService)(BaseGet(name)));
            }
        }

        #endregion

        #region Methods

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Add(Selmevik.Web.Base.Configs.SelmevikService selmevikService)
        {
            BaseAdd(selmevikService);
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Remove(Selmevik.Web.Base.Configs.SelmevikService selmevikService)
        {
            BaseRemove(GetElementKey(selmevikService));
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override bool IsReadOnly()
        {
            return false;
        }

        #endregion
    }

    public class SelmevikService : ConfigurationElement
    {
        #region Fields

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string NamePropertyName = "name";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string AreaPropertyName = "area";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ControllerPropertyName = "controller";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ActionPropertyName = "action";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string SelmevikServicePropertiesListPropertyName = "selmevikServicePropertiesList";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string SelmevikServiceProvisioningDescriptionListPropertyName = "selmevikServiceProvisioningDescriptionList";

        #endregion

        #region Properties

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override bool IsReadOnly()
        {
            return false;
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [System.ComponentModel.Description("The Name.")]
        [ConfigurationProperty(NamePropertyName, IsRequired = true, IsKey = true, IsDefaultCollection = false)]
        public virtual string Name
        {
            get
            {
                return ((string)(base[NamePropertyName]));
            }
            set
            {
                base[NamePropertyName] = value;
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [System.ComponentModel.Description("The Area.")]
        [System.ComponentModel.ReadOnly(true)]
        [ConfigurationProperty(AreaPropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        public virtual string Area {
            get
            {
                return ((string)(base[AreaPropertyName]));
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [System.ComponentModel.Description("The Controller.")]
        [System.ComponentModel.ReadOnly(true)]
        [ConfigurationProperty(ControllerPropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        public virtual string Controller {
            get
            {
                return ((string)(base[ControllerPropertyName]));
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [System.ComponentModel.Description("The Action.")]
        [System.ComponentModel.ReadOnly(true)]
        [ConfigurationProperty(ActionPropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        public virtual string Action {
            get
            {
                return ((string)(base[ActionPropertyName]));
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [System.ComponentModel.Description("The SelmevikServicePropertiesList.")]
        [ConfigurationProperty(SelmevikServicePropertiesListPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual Selmevik.Web.Base.Configs.SelmevikServicePropertiesList SelmevikServicePropertiesList
        {
            get
            {
                return ((Selmevik.Web.Base.Configs.SelmevikServicePropertiesList)(base[SelmevikServicePropertiesListPropertyName]));
            }
            set
            {
                base[SelmevikServicePropertiesListPropertyName] = value;
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [System.ComponentModel.Description("The SelmevikServiceProvisioningDescriptionList.")]
        [ConfigurationProperty(SelmevikServiceProvisioningDescriptionListPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual Selmevik.Web.Base.Configs.SelmevikServiceProvisioningDescriptionList SelmevikServiceProvisioningDescriptionList
        {
            get
            {
                return ((Selmevik.Web.Base.Configs.SelmevikServiceProvisioningDescriptionList)(base[SelmevikServiceProvisioningDescriptionListPropertyName]));
            }
            set
            {
                base[SelmevikServiceProvisioningDescriptionListPropertyName] = value;
            }
        }

        #endregion
    }

    [ConfigurationCollection(typeof(Selmevik.Web.Base.Configs.SelmevikServiceProperty), CollectionType=ConfigurationElementCollectionType.BasicMapAlternate, AddItemName=SelmevikServicePropertyPropertyName)]
    public class SelmevikServicePropertiesList : ConfigurationElementCollection
    {
        #region Fields

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string SelmevikServicePropertyPropertyName = "selmevikServiceProperty";

        #endregion

        #region Methods

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override string ElementName
        {
            get
            {
                return SelmevikServicePropertyPropertyName;
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override ConfigurationElementCollectionType CollectionType
        {
            get
            {
                return ConfigurationElementCollectionType.BasicMapAlternate;
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override bool IsElementName(string elementName)
        {
            return elementName == SelmevikServicePropertyPropertyName;
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((Selmevik.Web.Base.Configs.SelmevikServiceProperty)(element)).Name;
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override ConfigurationElement CreateNewElement()
        {
            return new Selmevik.Web.Base.Configs.SelmevikServiceProperty();
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public Selmevik.Web.Base.Configs.SelmevikServiceProperty this[int index]
        {
            get
            {
                return ((Selmevik.Web.Base.Configs.SelmevikServiceProperty)(BaseGet(index)));
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public Selmevik.Web.Base.Configs.SelmevikServiceProperty this[object name]
        {
            get
            {
                return ((Selmevik.Web.Base.Configs.SelmevikServiceProperty)(BaseGet(name)));
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Add(Selmevik.Web.Base.Configs.SelmevikServiceProperty selmevikServiceProperty)
        {
            BaseAdd(selmevikServiceProperty);
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Remove(Selmevik.Web.Base.Configs.SelmevikServiceProperty selmevikServiceProperty)
        {
            BaseRemove(GetElementKey(selmevikServiceProperty));
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override bool IsReadOnly()
        {
            return false;
        }

        #endregion
    }

    [ConfigurationCollection(typeof(Selmevik.Web.Base.Configs.SelmevikServiceProvisioningDescription), CollectionType=ConfigurationElementCollectionType.BasicMapAlternate, AddItemName=SelmevikServiceProvisioningDescriptionPropertyName)]
    public class SelmevikServiceProvisioningDescriptionList : ConfigurationElementCollection
    {
        #region Fields

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string SelmevikServiceProvisioningDescriptionPropertyName = "selmevikServiceProvisioningDescription";

        #endregion

        #region Methods

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override string ElementName
        {
            get
            {
                return SelmevikServiceProvisioningDescriptionPropertyName;
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override ConfigurationElementCollectionType CollectionType
        {
            get
            {
                return ConfigurationElementCollectionType.BasicMapAlternate;
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override bool IsElementName(string elementName)
        {
            return elementName == SelmevikServiceProvisioningDescriptionPropertyName;
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((Selmevik.Web.Base.Configs.SelmevikServiceProvisioningDescription)(element)).ProvisionDescriptionID;
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override ConfigurationElement CreateNewElement()
        {
            return new Selmevik.Web.Base.Configs.SelmevikServiceProvisioningDescription();
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public Selmevik.Web.Base.Configs.SelmevikServiceProvisioningDescription this[int index]
        {
            get
            {
                return ((Selmevik.Web.Base.Configs.SelmevikServiceProvisioningDescription)(BaseGet(index)));
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public Selmevik.Web.Base.Configs.SelmevikServiceProvisioningDescription this[object provisionDescriptionID]
        {
            get
            {
                return ((Selmevik.Web.Base.Configs.SelmevikServiceProvisioningDescription)(BaseGet(provisionDescriptionID)));
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Add(Selmevik.Web.Base.Configs.SelmevikServiceProvisioningDescription selmevikServiceProvisioningDescription)
        {
            BaseAdd(selmevikServiceProvisioningDescription);
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Remove(Selmevik.Web.Base.Configs.SelmevikServiceProvisioningDescription selmevikServiceProvisioningDescription)
        {
            BaseRemove(GetElementKey(selmevikServiceProvisioningDescription));
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override bool IsReadOnly()
        {
            return false;
        }

        #endregion
    }

    public class SelmevikServiceProvisioningDescription : ConfigurationElement
    {
        #region Fields

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ProvisionDescriptionIDPropertyName = "provisionDescriptionID";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string PathPropertyName = "path";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ServiceNamePropertyName = "serviceName";

        #endregion

        #region Properties

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override bool IsReadOnly()
        {
            return false;
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [System.ComponentModel.Description("The ProvisionDescriptionID.")]
        [System.ComponentModel.ReadOnly(true)]
        [ConfigurationProperty(ProvisionDescriptionIDPropertyName, IsRequired = true, IsKey = true, IsDefaultCollection = false)]
        public virtual string ProvisionDescriptionID
        {
            get
            {
                return ((string)(base[ProvisionDescriptionIDPropertyName]));
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [System.ComponentModel.Description("The Path.")]
        [System.ComponentModel.ReadOnly(true)]
        [ConfigurationProperty(PathPropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        public virtual string Path {
            get
            {
                return ((string)(base[PathPropertyName]));
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [System.ComponentModel.Description("The ServiceName.")]
        [System.ComponentModel.ReadOnly(true)]
        [ConfigurationProperty(ServiceNamePropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        public virtual string ServiceName {
            get
            {
                return ((string)(base[ServiceNamePropertyName]));
            }
        }

        #endregion
    }

    [ConfigurationCollection(typeof(Selmevik.Web.Base.Configs.SelmevikServicePropertyProvisioningDescription), CollectionType=ConfigurationElementCollectionType.BasicMapAlternate, AddItemName=SelmevikServicePropertyProvisioningDescriptionPropertyName)]
    public class SelmevikServiceProperty : ConfigurationElementCollection
    {
        #region Fields

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string SelmevikServicePropertyProvisioningDescriptionPropertyName = "selmevikServicePropertyProvisioningDescription";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string NamePropertyName = "name";

        #endregion

        #region Methods

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override string ElementName
        {
            get
            {
                return SelmevikServicePropertyProvisioningDescriptionPropertyName;
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override ConfigurationElementCollectionType CollectionType
        {
            get
            {
                return ConfigurationElementCollectionType.BasicMapAlternate;
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override bool IsElementName(string elementName)
        {
            return elementName == SelmevikServicePropertyProvisioningDescriptionPropertyName;
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((Selmevik.Web.Base.Configs.SelmevikServicePropertyProvisioningDescription)(element)).ProvisioningDescriptionID;
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override ConfigurationElement CreateNewElement()
        {
            return new Selmevik.Web.Base.Configs.SelmevikServicePropertyProvisioningDescription();
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public Selmevik.Web.Base.Configs.SelmevikServicePropertyProvisioningDescription this[int index]
        {
            get
            {
                return ((Selmevik.Web.Base.Configs.SelmevikServicePropertyProvisioningDescription)(BaseGet(index)));
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public Selmevik.Web.Base.Configs.SelmevikServicePropertyProvisioningDescription this[object provisioningDescriptionID]
        {
            get
            {
                return ((Selmevik.Web.Base.Configs.SelmevikServicePropertyProvisioningDescription)(BaseGet(provisioningDescriptionID)));
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Add(Selmevik.Web.Base.Configs.SelmevikServicePropertyProvisioningDescription selmevikServicePropertyProvisioningDescription)
        {
            BaseAdd(selmevikServicePropertyProvisioningDescription);
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Remove(Selmevik.Web.Base.Configs.SelmevikServicePropertyProvisioningDescription selmevikServicePropertyProvisioningDescription)
        {
            BaseRemove(GetElementKey(selmevikServicePropertyProvisioningDescription));
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override bool IsReadOnly()
        {
            return false;
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [System.ComponentModel.Description("The Name.")]
        [System.ComponentModel.ReadOnly(true)]
        [ConfigurationProperty(NamePropertyName, IsRequired = true, IsKey = true, IsDefaultCollection = false)]
        public virtual string Name {
            get
            {
                return ((string)(base[NamePropertyName]));
            }
        }

        #endregion
    }

    [ConfigurationCollection(typeof(Selmevik.Web.Base.Configs.SelmevikServicePropertyProvisioningDescriptionDesc), CollectionType=ConfigurationElementCollectionType.BasicMapAlternate, AddItemName=SelmevikServicePropertyProvisioningDescriptionDescPropertyName)]
    public class SelmevikServicePropertyProvisioningDescription : ConfigurationElementCollection
    {
        #region Fields

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string SelmevikServicePropertyProvisioningDescriptionDescPropertyName = "selmevikServicePropertyProvisioningDescriptionDesc";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string PropertyNamePropertyName = "propertyName";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ProvisioningDescriptionIDPropertyName = "provisioningDescriptionID";

        #endregion

        #region Methods

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override string ElementName
        {
            get
            {
                return SelmevikServicePropertyProvisioningDescriptionDescPropertyName;
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override ConfigurationElementCollectionType CollectionType
        {
            get
            {
                return ConfigurationElementCollectionType.BasicMapAlternate;
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override bool IsElementName(string elementName)
        {
            return elementName == SelmevikServicePropertyProvisioningDescriptionDescPropertyName;
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((Selmevik.Web.Base.Configs.SelmevikServicePropertyProvisioningDescriptionDesc)(element)).Desc;
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override ConfigurationElement CreateNewElement()
        {
            return new Selmevik.Web.Base.Configs.SelmevikServicePropertyProvisioningDescriptionDesc();
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public Selmevik.Web.Base.Configs.SelmevikServicePropertyProvisioningDescriptionDesc this[int index]
        {
            get
            {
                return ((Selmevik.Web.Base.Configs.SelmevikServicePropertyProvisioningDescriptionDesc)(BaseGet(index)));
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public Selmevik.Web.Base.Configs.SelmevikServicePropertyProvisioningDescriptionDesc this[object desc]
        {
            get
            {
                return ((Selmevik.Web.Base.Configs.SelmevikServicePropertyProvisioningDescriptionDesc)(BaseGet(desc)));
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Add(Selmevik.Web.Base.Configs.SelmevikServicePropertyProvisioningDescriptionDesc selmevikServicePropertyProvisioningDescriptionDesc)
        {
            BaseAdd(selmevikServicePropertyProvisioningDescriptionDesc);
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Remove(Selmevik.Web.Base.Configs.SelmevikServicePropertyProvisioningDescriptionDesc selmevikServicePropertyProvisioningDescriptionDesc)
        {
            BaseRemove(GetElementKey(selmevikServicePropertyProvisioningDescriptionDesc));
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override bool IsReadOnly()
        {
            return false;
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [System.ComponentModel.Description("The PropertyName.")]
        [System.ComponentModel.ReadOnly(true)]
        [ConfigurationProperty(PropertyNamePropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        public virtual string PropertyName {
            get
            {
                return ((string)(base[PropertyNamePropertyName]));
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [System.ComponentModel.Description("The ProvisioningDescriptionID.")]
        [System.ComponentModel.ReadOnly(true)]
        [ConfigurationProperty(ProvisioningDescriptionIDPropertyName, IsRequired = true, IsKey = true, IsDefaultCollection = false)]
        public virtual string ProvisioningDescriptionID
        {
            get
            {
                return ((string)(base[ProvisioningDescriptionIDPropertyName]));
            }
        }

        #endregion
    }

    public class SelmevikServicePropertyProvisioningDescriptionDesc : ConfigurationElement
    {
        #region Fields

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string DescPropertyName = "desc";

        #endregion

        #region Properties

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override bool IsReadOnly()
        {
            return false;
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [System.ComponentModel.Description("The Desc.")]
        [System.ComponentModel.ReadOnly(true)]
        [ConfigurationProperty(DescPropertyName, IsRequired = true, IsKey = true, IsDefaultCollection = false)]
        public virtual string Desc {
            get
            {
                return ((string)(base[DescPropertyName]));
            }
        }

        #endregion
    }
}
