/*
 * Models a name-keyed list of global setting entries, read from XML configuration, that also holds
 * one nested cookie encryption certificate element. GlobalSettingsList is the collection: the
 * configuration system creates a GlobalSetting for each globalSetting child, and the list indexes
 * those entries by Name. The same list carries a cookieEncryptionCertificate child whose four
 * required strings name a certificate store, a store location, a find value and a find type. Here
 * every property has a setter and every IsReadOnly override returns false, so code can change
 * names, values and certificate fields after loading.
 */
using System.Configuration;

namespace Selmevik.Web.Base.Configs
{

    /// <summary>
    /// AddItemName and the ElementName override both use "globalSetting", so the collection
    /// metadata and the tag the collection matches stay the same.
    /// </summary>
    [ConfigurationCollection(typeof(GlobalSetting), CollectionType = ConfigurationElementCollectionType.BasicMapAlternate, AddItemName = "globalSetting")]
    public class GlobalSettingsList
        : ConfigurationElementCollection
    {

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string GlobalSettingPropertyName = "globalSetting";
        /// <summary>
        /// Property name for the nested certificate element. Its getter and setter both index with
        /// it, so it must equal the name given in that property's ConfigurationProperty attribute.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string cookieEncryptionCertificatePropertyName = "cookieEncryptionCertificate";

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override ConfigurationElementCollectionType CollectionType
        {
            get
            {
                // BasicMapAlternate makes each entry a plain globalSetting element rather than
                // add, remove and clear directives, with inherited entries listed after local
                // ones.
                return ConfigurationElementCollectionType.BasicMapAlternate;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override string ElementName
        {
            get
            {
                return GlobalSettingPropertyName;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override bool IsElementName(string elementName)
        {
            // Ordinal, case-sensitive match, so GlobalSetting or globalsetting is not accepted as
            // an entry tag.
            return (elementName == GlobalSettingPropertyName);
        }


        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override object GetElementKey(ConfigurationElement element)
        {
            // Entries are keyed by Name, which GlobalSetting marks as required and as the key. For
            // example, with entries named a and b, this["b"] returns the second entry, and this[1]
            // reaches the same entry by position.
            return ((GlobalSetting)(element)).Name;
        }

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override ConfigurationElement CreateNewElement()
        {
            // Every element created for the list is a GlobalSetting, which keeps the casts in
            // GetElementKey and both indexers valid.
            return new GlobalSetting();
        }
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]

        public GlobalSetting this[int index]
        {
            get
            {
                // BaseGet(int) throws ConfigurationErrorsException for a negative index or one
                // past the last entry.
                return (GlobalSetting)BaseGet(index);
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public GlobalSetting this[object name]
        {
            get
            {
                // Returns null when no setting has that name, as this["c"] would in the example
                // above, so callers need a null check before reading Value.
                return (GlobalSetting)BaseGet(name);
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Add(GlobalSetting globalSetting)
        {
            // The element's Name must be set first, because BaseAdd keys it through GetElementKey.
            BaseAdd(globalSetting);
        }
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Remove(GlobalSetting globalSetting)
        {
            // Removes whichever stored entry has the same Name, whatever the instance passed. A
            // null argument throws NullReferenceException when its Name is read.
            BaseRemove(GetElementKey(globalSetting));
        }

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override bool IsReadOnly()
        {
            // Returning false lets Add, Remove and the certificate setter below work on a list
            // taken from loaded configuration.
            return false;
        }
        /// <summary>
        ///  (optional)
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [global::System.ComponentModel.Description(@"The cookieEncryptionCertificate.")]
        [ConfigurationProperty("cookieEncryptionCertificate", IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual CookieEncryptionCertificate cookieEncryptionCertificate
        {
            get
            {
                // The property type is a ConfigurationElement, so it maps to a nested
                // cookieEncryptionCertificate element inside the list rather than to an attribute.
                // It is optional at the list level, but once present, each of its four fields is
                // required.
                return (CookieEncryptionCertificate)(base[cookieEncryptionCertificatePropertyName]);
            }
            set
            {
                // Replaces the nested element through the base indexer, which works only because
                // this list's IsReadOnly returns false.
                base[cookieEncryptionCertificatePropertyName] = value;
            }
        }
    }

    /// <summary>
    /// One name/value setting. Value is kept as a raw string, and no conversion to any other type
    /// happens in this class.
    /// </summary>
    public class GlobalSetting
        : ConfigurationElement
    {

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string NamePropertyName = "name";

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ValuePropertyName = "value";

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string UseResellerDomainPropertyName = "useResellerDomain";

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override bool IsReadOnly()
        {
            // Returning false lets the setters below write through the base indexer after the
            // element has been loaded.
            return false;
        }
        /// <summary>
        ///  (required)
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [global::System.ComponentModel.Description(@"The Name.")]
        [ConfigurationProperty("name", IsRequired = true, IsKey = true, IsDefaultCollection = false)]
        public virtual global::System.String Name
        {
            get
            {
                // Required key that GetElementKey reads, so each globalSetting element must carry
                // a name attribute to load.
                return (global::System.String)(base[NamePropertyName]);
            }
            set
            {
                // Writes straight into the base indexer; nothing here checks the new name against
                // the other entries in the list.
                base[NamePropertyName] = value;
            }
        }

        /// <summary>
        ///  (required)
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [global::System.ComponentModel.Description(@"The Value.")]
        [ConfigurationProperty("value", IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        public virtual global::System.String Value
        {
            get
            {
                // Required, so an entry without a value attribute fails to load; the string is
                // returned exactly as stored.
                return (global::System.String)(base[ValuePropertyName]);
            }
            set
            {
                base[ValuePropertyName] = value;
            }
        }

        /// <summary>
        ///  (optional)
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [global::System.ComponentModel.Description(@"The UseResellerDomain.")]
        [ConfigurationProperty("useResellerDomain", IsRequired = false, IsKey = false, IsDefaultCollection = false, DefaultValue = false)]
        public virtual bool UseResellerDomain
        {
            get
            {
                // DefaultValue = false means the base indexer yields a boxed bool even when the
                // attribute is absent, so this unboxing cast does not fail on entries that omit
                // useResellerDomain.
                return (global::System.Boolean)(base[UseResellerDomainPropertyName]);
            }
            set
            {
                base[UseResellerDomainPropertyName] = value;
            }
        }
    }
    /// <summary>
    /// Identifies a certificate by where to look and what to match. All four fields are plain
    /// strings, so nothing in this class parses storeName, storeLocation or x509FindType into enum
    /// values or checks them.
    /// </summary>
    public class CookieEncryptionCertificate
        : ConfigurationElement
    {

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string StoreNamePropertyName = "storeName";

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string StoreLocationPropertyName = "storeLocation";

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string FindValuePropertyName = "findValue";

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string X509FindTypePropertyName = "x509FindType";

        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override bool IsReadOnly()
        {
            // Returning false lets the four setters below change fields of an element that has
            // already been loaded.
            return false;
        }
        /// <summary>
        ///  (required)
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [global::System.ComponentModel.Description(@"The StoreName.")]
        [ConfigurationProperty("storeName", IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        public virtual global::System.String StoreName
        {
            get
            {
                // Required, so the nested element fails to load without a storeName attribute.
                return (global::System.String)(base[StoreNamePropertyName]);
            }
            set
            {
                base[StoreNamePropertyName] = value;
            }
        }

        /// <summary>
        ///  (required)
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [global::System.ComponentModel.Description(@"The StoreLocation.")]
        [ConfigurationProperty("storeLocation", IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        public virtual global::System.String StoreLocation
        {
            get
            {
                // Required, and stored as text like the other fields; any mapping to a location
                // value happens outside this getter.
                return (global::System.String)(base[StoreLocationPropertyName]);
            }
            set
            {
                base[StoreLocationPropertyName] = value;
            }
        }

        /// <summary>
        ///  (required)
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [global::System.ComponentModel.Description(@"The FindValue.")]
        [ConfigurationProperty("findValue", IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        public virtual global::System.String FindValue
        {
            get
            {
                // Required value to search for; how it is matched depends on the text in
                // x509FindType.
                return (global::System.String)(base[FindValuePropertyName]);
            }
            set
            {
                base[FindValuePropertyName] = value;
            }
        }

        /// <summary>
        ///  (required)
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [global::System.ComponentModel.Description(@"The X509FindType.")]
        [ConfigurationProperty("x509FindType", IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        public virtual global::System.String X509FindType
        {
            get
            {
                // Required, and read back as the raw attribute string.
                return (global::System.String)(base[X509FindTypePropertyName]);
            }
            set
            {
                base[X509FindTypePropertyName] = value;
            }
        }
    }
}
