namespace Selmevik.Web.Base.MultilanguageEditor
{
	using System.CodeDom.Compiler;
	using System.Configuration;

	/// <summary>
	/// Represents the multilanguageEditorConfiguration configuration section.
	/// </summary>
	public class MultilanguageEditorConfiguration : ConfigurationSection
	{
		#region Constants

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		internal const string MultilanguageEditorConfigurationSectionName = "multilanguageEditorConfiguration";

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		internal const string MultilanguageEditorConfigurationSectionPath = "multilanguageEditorConfiguration";

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		internal const string XmlnsPropertyName = "xmlns";

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		internal const string LanguagesPropertyName = "languages";

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		internal const string ShowLanguagePropertyName = "showLanguage";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
        internal const string FilenamePropertyName = "filename";

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		internal const string TranslationOnPropertyName = "translationOn";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		internal const string StyleForNonTranslatedPropertyName = "styleForNonTranslated";

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		internal const string StyleForTranslatedPropertyName = "styleForTranslated";

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		internal const string StyleForPartlyTranslatedPropertyName = "styleForPartlyTranslated";

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		internal const string ResourceHandlerUrlPropertyName = "resourceHandlerUrl";

		#endregion

		/// <summary>
		/// The configuration section instance.
		/// </summary>
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		public static MultilanguageEditorConfiguration Instance
		{
			get
			{
				return ((MultilanguageEditorConfiguration)(ConfigurationManager.GetSection(MultilanguageEditorConfigurationSectionName)));
			}
		}

		#region Public Properties

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		[ConfigurationProperty(XmlnsPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
		public string Xmlns
		{
			get
			{
				return ((string)(base[XmlnsPropertyName]));
			}
		}

		#endregion

		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5")]
		public override bool IsReadOnly()
		{
			return false;
		}

		#region Public Properties

		/// <summary>
		/// The Languages.
		/// </summary>
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5"), System.ComponentModel.Description("The Languages."), System.ComponentModel.ReadOnly(true)]
		[ConfigurationProperty(LanguagesPropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
		public virtual string Languages
		{
			get
			{
				return ((string)(base[LanguagesPropertyName]));
			}
		}		
	
		/// <summary>
		/// The ShowLanguage.
		/// </summary>
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5"), System.ComponentModel.Description("The ShowLanguage."), System.ComponentModel.ReadOnly(true)]
		[ConfigurationProperty(ShowLanguagePropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
		public virtual string ShowLanguage
		{
			get
			{
				return ((string)(base[ShowLanguagePropertyName]));
			}
		}

        /// <summary>
		/// The Filename.
		/// </summary>
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5"), System.ComponentModel.Description("The Filename."), System.ComponentModel.ReadOnly(true)]
		[ConfigurationProperty(FilenamePropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
		public virtual string Filename
		{
			get
			{
				return ((string)(base[FilenamePropertyName]));
			}
		}

        /// <summary>
        /// The TranslationOn.
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5"), System.ComponentModel.Description("The TranslationOn."), System.ComponentModel.ReadOnly(true)]
		[ConfigurationProperty(TranslationOnPropertyName, IsRequired = true, IsKey = true, IsDefaultCollection = false)]
		public virtual string TranslationOn
		{
			get
			{
                return ((string)(base[TranslationOnPropertyName]));
            }
		}

        /// <summary>
        /// The StyleForNonTranslated.
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5"), System.ComponentModel.Description("The StyleForNonTranslated."), System.ComponentModel.ReadOnly(true)]
		[ConfigurationProperty(StyleForNonTranslatedPropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
		public virtual string StyleForNonTranslated
		{
			get
			{
                return ((string)(base[StyleForNonTranslatedPropertyName]));
				
			}
		}

        /// <summary>
        /// The StyleForTranslated.
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5"), System.ComponentModel.Description("The StyleForTranslated."), System.ComponentModel.ReadOnly(true)]
		[ConfigurationProperty(StyleForTranslatedPropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
		public virtual string StyleForTranslated
		{
			get
			{
                return ((string)(base[StyleForTranslatedPropertyName]));
			}
		}

        /// <summary>
        /// The StyleForPartlyTranslated.
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5"), System.ComponentModel.Description("The StyleForPartlyTranslated."), System.ComponentModel.ReadOnly(true)]
		[ConfigurationProperty(StyleForPartlyTranslatedPropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
		public virtual string StyleForPartlyTranslated
		{
			get
			{
                return ((string)(base[StyleForPartlyTranslatedPropertyName]));
			}
		}

		/// <summary>
		/// The ResourceHandlerUrl.
		/// </summary>
		[GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "2.0.3.5"), System.ComponentModel.Description("The ResourceHandlerUrl.")]
		[ConfigurationProperty(ResourceHandlerUrlPropertyName, IsRequired = true, IsKey = false, IsDefaultCollection = false)]
		public virtual string ResourceHandlerUrl
		{
			get
			{
				return ((string)(base[ResourceHandlerUrlPropertyName]));
			}
			set
			{
                base[ResourceHandlerUrlPropertyName] = value;
			}
		}

		#endregion
	}
}
