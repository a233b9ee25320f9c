using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;

namespace Selmevik.Web.Plugin.Validation.ValidationAttributes
{
    /// <summary>
    /// Custom-field check, registered with its adapter at the application's start; no model applies it.
    /// </summary>
    public class CustomFieldsValidationAttribute : ValidationAttribute
    {
        /// <summary>
        /// Adapter registered for CustomFieldsValidationAttribute.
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
