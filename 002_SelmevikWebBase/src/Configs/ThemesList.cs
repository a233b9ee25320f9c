namespace Selmevik.Web.Base.Configs
{
    #region Using Directives

    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Configuration;

    #endregion

    /// <summary>
    /// Configuration section for ThemesList
    /// </summary>
    [ConfigurationCollection(typeof(Theme), CollectionType = ConfigurationElementCollectionType.BasicMapAlternate, AddItemName = ThemePropertyName)]
    public class ThemesList : ConfigurationElementCollection
    {
        #region Constants

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ThemePropertyName = "theme";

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
        protected override string ElementName => ThemePropertyName;

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override bool IsElementName(string elementName)
        {
            return elementName == ThemePropertyName;
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((Theme)(element)).Name;
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        protected override ConfigurationElement CreateNewElement()
        {
            return new Theme();
        }

        /// <summary>
        /// Gets the <see cref="Theme"/> at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <value></value>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public Theme this[int index]
        {
            get
            {
                return ((Theme)(BaseGet(index)));
            }
        }

        /// <summary>
        /// Gets the <see cref="Theme"/> with the specified name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <value></value>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public Theme this[object name]
        {
            get
            {
                return ((Theme)(BaseGet(name)));
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Adds the specified theme.
        /// </summary>
        /// <param name="theme">The theme.</param>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Add(Theme theme)
        {
            this.BaseAdd(theme);
        }

        /// <summary>
        /// Removes the specified theme.
        /// </summary>
        /// <param name="theme">The theme.</param>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public void Remove(Theme theme)
        {
            this.BaseRemove(this.GetElementKey(theme));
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
    /// Configuration section for Theme
    /// </summary>
    public class Theme : ConfigurationElement
    {
        #region Constants

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string isActivePropertyName = "isActive";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string NamePropertyName = "name";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string isLockedPropertyName = "isLocked";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string parentThemePropertyName = "parentTheme";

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
        /// Gets or sets the value for the isActive property
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The isActive.")]
        [ConfigurationProperty(isActivePropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
        public virtual bool isActive
        {
            get
            {
                return ((bool)(base[isActivePropertyName]));
            }
            set
            {
                base[isActivePropertyName] = value;
            }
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
        /// Gets or sets the value for the isLocked property
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The isLocked.")]
        [ConfigurationProperty(isLockedPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual bool isLocked
        {
            get
            {
                return ((bool)(base[isLockedPropertyName]));
            }
            set
            {
                base[isLockedPropertyName] = value;
            }
        }
        /// <summary>
        /// Gets or sets the value for the ParentTheme property
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The parentTheme.")]
        [ConfigurationProperty(parentThemePropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false, DefaultValue = "Default")]
        public virtual string parentTheme
        {
            get
            {
                return ((string)(base[parentThemePropertyName]));
            }
            set
            {
                base[parentThemePropertyName] = value;
            }
        }

        #endregion
    }
}
