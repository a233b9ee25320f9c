namespace Selmevik.Web.Base.Configs
{
    #region Using Directives

    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Configuration;

    #endregion

    /// <summary>
    /// Configuration section for LanguagesList
    /// </summary>
    [ConfigurationCollection(typeof(Language), CollectionType = ConfigurationElementCollectionType.BasicMapAlternate, AddItemName = LanguagePropertyName)]
    public class LanguagesList : ConfigurationElementCollection
    {
        #region Constants

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string LanguagePropertyName = "language";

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
        protected override string ElementName => LanguagePropertyName;

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override bool IsElementName(string elementName)
        {
            return elementName == LanguagePropertyName;
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((Language)(element)).Name;
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override ConfigurationElement CreateNewElement()
        {
            return new Language();
        }

        /// <summary>
        /// Gets the <see cref="Language"/> at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <value></value>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public Language this[int index]
        {
            get
            {
                return ((Language)(BaseGet(index)));
            }
        }

        /// <summary>
        /// Gets the <see cref="Language"/> with the specified name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <value></value>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public Language this[object name]
        {
            get
            {
                return ((Language)(BaseGet(name)));
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Adds the specified language.
        /// </summary>
        /// <param name="language">The language.</param>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Add(Language language)
        {
            this.BaseAdd(language);
        }

        /// <summary>
        /// Removes the specified language.
        /// </summary>
        /// <param name="language">The language.</param>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Remove(Language language)
        {
            this.BaseRemove(this.GetElementKey(language));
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


    /// <summary>
    /// Configuration section for Language
    /// </summary>
    public class Language : ConfigurationElement
    {
        #region Constants

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string NamePropertyName = "name";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string DisplayNamePropertyName = "displayName";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ISOTwoLetterCodePropertyName = "iSOTwoLetterCode";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string DefaultPropertyName = "default";

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether this element is read-only.
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public override bool IsReadOnly()
        {
            return false;
        }

        /// <summary>
        /// Gets the value for the Name property
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The Name.")]
        [ConfigurationProperty(NamePropertyName, IsRequired = true, IsKey = true, IsDefaultCollection = false)]
        [ReadOnly(true)]
        public virtual string Name => ((string)(base[NamePropertyName]));

        /// <summary>
        /// Gets or sets the value for the DisplayName property
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The DisplayName.")]
        [ConfigurationProperty(DisplayNamePropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual string DisplayName
        {
            get
            {
                return ((string)(base[DisplayNamePropertyName]));
            }
            set
            {
                base[DisplayNamePropertyName] = value;
            }
        }

        /// <summary>
        /// Gets or sets the value for the ISOTwoLetterCode property
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The ISOTwoLetterCode.")]
        [ConfigurationProperty(ISOTwoLetterCodePropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual string ISOTwoLetterCode
        {
            get
            {
                return ((string)(base[ISOTwoLetterCodePropertyName]));
            }
            set
            {
                base[ISOTwoLetterCodePropertyName] = value;
            }
        }

        /// <summary>
        /// Gets or sets the value for the Default property
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The Default.")]
        [ConfigurationProperty(DefaultPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual bool Default
        {
            get
            {
                return ((bool)(base[DefaultPropertyName]));
            }
            set
            {
                base[DefaultPropertyName] = value;
            }
        }

        #endregion
    }
}
