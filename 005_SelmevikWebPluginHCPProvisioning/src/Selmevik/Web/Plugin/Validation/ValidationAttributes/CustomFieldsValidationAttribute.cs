using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.Mvc;
using Selmevik.Web.Base.Configs;
using Selmevik.Web.Plugin.HCP.Provisioning;

namespace Selmevik.Web.Plugin.Validation.ValidationAttributes
{
    /// <summary>
    /// A custom field (a billing custom attribute such as "PersonalNumber") must match the
    /// pattern that the plug-in setting "CustomFieldsValidation" gives for it:
    /// <code>
    /// &lt;pluginSetting name="CustomFieldsValidation"&gt;
    ///   &lt;pluginSettingCustomAttributeList&gt;
    ///     &lt;pluginSettingCustomAttribute name="PersonalNumber" value="^[0-9]{6}-[0-9]{4}$" /&gt;
    /// </code>
    /// A field without a pattern, and an empty value, pass. Checked on the server only, through
    /// CustomFieldsValidator, so that a changed setting applies at once.
    /// </summary>
    public class CustomFieldsValidationAttribute : ValidationAttribute
    {
        public CustomFieldsValidationAttribute(string fieldName)
            : base("{0} is not valid.")
        {
            this.FieldName = fieldName;
        }

        public string FieldName { get; private set; }

        public override bool IsValid(object value)
        {
            var text = value as string;
            if (string.IsNullOrEmpty(text))
            {
                return true;
            }

            var setting = PackageLimiter.FetchPluginParameterFromConfig("CustomFieldsValidation", false) as PluginSetting;
            var pattern = setting != null && setting.PluginSettingCustomAttributeList != null
                ? setting.PluginSettingCustomAttributeList.Cast<PluginSettingCustomAttribute>().FirstOrDefault(a => a.Name == this.FieldName)
                : null;
            return pattern == null || string.IsNullOrEmpty(pattern.Value) || Regex.IsMatch(text, pattern.Value);
        }

        /// <summary>
        /// Adapter registered for CustomFieldsValidationAttribute: the server check only.
        /// </summary>
        public class CustomFieldsValidator : DataAnnotationsModelValidator<CustomFieldsValidationAttribute>
        {
            public CustomFieldsValidator(ModelMetadata metadata, ControllerContext context, CustomFieldsValidationAttribute attribute)
                : base(metadata, context, attribute)
            {
            }
        }
    }
}
