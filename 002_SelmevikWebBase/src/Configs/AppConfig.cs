namespace Selmevik.Web.Base.Configs
{
    #region Using Directives

    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Configuration;

    #endregion

    /// <summary>
    /// Configuration section for AppConfig
    /// </summary>
    public class AppConfig : ConfigurationSection
    {
        #region Constants

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string AppConfigSectionName = "appConfig";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string AppConfigSectionPath = "appConfig";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string XmlnsPropertyName = "xmlns";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ThemesListPropertyName = "themesList";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string LanguagesListPropertyName = "languagesList";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string PartialsListPropertyName = "partialsList";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string MenusListPropertyName = "menusList";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string BreadCrumbListPropertyName = "breadCrumbList";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string MasterPageLocationsListPropertyName = "masterPageLocationsList";
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string PluginSettingsListPropertyName = "pluginSettingsList";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string JavascriptFilesListPropertyName = "javascriptFilesList";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string CssFileListPropertyName = "cssFileList";
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string GlobalSettingsListPropertyName = "globalSettingsList";
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string WebFramePluginsPropertyName = "webFramePlugins";
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ActionInterceptorListPropertyName = "actionInterceptorList";
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string RoutingPropertyName = "routing";
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string ResellerConfigurationPropertyName = "resellerConfiguration";
        #endregion

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        public static AppConfig Instance => ((AppConfig)(ConfigurationManager.GetSection("appConfig")));

        /// <summary>
        /// Gets the value for the xmlns property
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [ConfigurationProperty(XmlnsPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public string Xmlns => ((string)(base[XmlnsPropertyName]));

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
        /// Gets or sets the value for the ThemesList property
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The ThemesList.")]
        [ConfigurationProperty(ThemesListPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual ThemesList ThemesList
        {
            get
            {
                return ((ThemesList)(base[ThemesListPropertyName]));
            }
            set
            {
                base[ThemesListPropertyName] = value;
            }
        }

        /// <summary>
        /// Gets or sets the value for the LanguagesList property
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The LanguagesList.")]
        [ConfigurationProperty(LanguagesListPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual LanguagesList LanguagesList
        {
            get
            {
                return ((LanguagesList)(base[LanguagesListPropertyName]));
            }
            set
            {
                base[LanguagesListPropertyName] = value;
            }
        }

        /// <summary>
        /// Gets or sets the value for the PartialsList property
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The PartialsList.")]
        [ConfigurationProperty(PartialsListPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual PartialsList PartialsList
        {
            get
            {
                return ((PartialsList)(base[PartialsListPropertyName]));
            }
            set
            {
                base[PartialsListPropertyName] = value;
            }
        }

        /// <summary>
        /// Gets or sets the value for the MenusList property
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The MenusList.")]
        [ConfigurationProperty(MenusListPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual MenusList MenusList
        {
            get
            {
                return ((MenusList)(base[MenusListPropertyName]));
            }
            set
            {
                base[MenusListPropertyName] = value;
            }
        }

        /// <summary>
        /// Gets or sets the value for the BreadCrumbList property
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The BreadCrumbList.")]
        [ConfigurationProperty(BreadCrumbListPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual BreadCrumbList BreadCrumbList
        {
            get
            {
                return ((BreadCrumbList)(base[BreadCrumbListPropertyName]));
            }
            set
            {
                base[BreadCrumbListPropertyName] = value;
            }
        }

        /// <summary>
        /// Gets or sets the value for the MasterPageLocationsList property
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The MasterPageLocationsList.")]
        [ConfigurationProperty(MasterPageLocationsListPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual MasterPageLocationsList MasterPageLocationsList
        {
            get
            {
                return ((MasterPageLocationsList)(base[MasterPageLocationsListPropertyName]));
            }
            set
            {
                base[MasterPageLocationsListPropertyName] = value;
            }
        }

        /// <summary>
        /// Gets or sets the value for the PluginSettingsList property
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The PluginSettingsList.")]
        [ConfigurationProperty(PluginSettingsListPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual PluginSettingsList PluginSettingsList
        {
            get
            {
                return ((PluginSettingsList)(base[PluginSettingsListPropertyName]));
            }
            set
            {
                base[PluginSettingsListPropertyName] = value;
            }
        }

        /// <summary>
        /// Gets or sets the value for the JavascriptFilesList property
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The JavascriptFilesList.")]
        [ConfigurationProperty(JavascriptFilesListPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual JavascriptFilesList JavascriptFilesList
        {
            get
            {
                return ((JavascriptFilesList)(base[JavascriptFilesListPropertyName]));
            }
            set
            {
                base[JavascriptFilesListPropertyName] = value;
            }
        }

        /// <summary>
        /// Gets or sets the value for the CssFileList property
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The CssFileList.")]
        [ConfigurationProperty(CssFileListPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual CssFilesList CssFileList
        {
            get
            {
                return ((CssFilesList)(base[CssFileListPropertyName]));
            }
            set
            {
                base[CssFileListPropertyName] = value;
            }
        }

        /// <summary>
        /// Gets or sets the value for the GlobalSettingsList property
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The GlobalSettingsList.")]
        [ConfigurationProperty(GlobalSettingsListPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual GlobalSettingsList GlobalSettingsList
        {
            get
            {
                return ((GlobalSettingsList)(base[GlobalSettingsListPropertyName]));
            }
            set
            {
                base[GlobalSettingsListPropertyName] = value;
            }
        }

        /// <summary>
        /// Gets or sets the value for the WebFramePlugins property
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The WebFramePlugins.")]
        [ConfigurationProperty(WebFramePluginsPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual WebFramePlugins WebFramePlugins
        {
            get
            {
                return ((WebFramePlugins)(base[WebFramePluginsPropertyName]));
            }
            set
            {
                base[WebFramePluginsPropertyName] = value;
            }
        }

        /// <summary>
        /// Gets or sets the value for the ActionInterceptorList property
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The ActionInterceptorList.")]
        [ConfigurationProperty(ActionInterceptorListPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual ActionInterceptorList ActionInterceptorList
        {
            get
            {
                return ((ActionInterceptorList)(base[ActionInterceptorListPropertyName]));
            }
            set
            {
                base[ActionInterceptorListPropertyName] = value;
            }
        }

        /// <summary>
        /// Gets or sets the value for the Routing property
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The Routing.")]
        [ConfigurationProperty(RoutingPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual Routing Routing
        {
            get
            {
                return ((Routing)(base[RoutingPropertyName]));
            }
            set
            {
                base[RoutingPropertyName] = value;
            }
        }
        /// <summary>
        /// Gets or sets the value for the ResellerConfiguration property
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        [Description("The ResellerConfiguration.")]
        [ConfigurationProperty(ResellerConfigurationPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public virtual ResellerConfiguration ResellerConfiguration
        {
            get
            {
                return ((ResellerConfiguration)(base[ResellerConfigurationPropertyName]));
            }
            set
            {
                base[ResellerConfigurationPropertyName] = value;
            }
        }
        #endregion
        #region Methods

        /// <summary>
        /// Gets a reference to the AppConfigSection for a given <paramref name="configuration"/>
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <returns>The AppConfigSection.</returns>
        public static AppConfig GetAppConfigSection(Configuration configuration)
        {
            return ((AppConfig)(configuration.GetSection("appConfig")));
        }

        #endregion
    }
}
