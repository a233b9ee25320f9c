using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;

namespace Selmevik.Web.Plugin.Validation.ValidationAttributes
{
    /// <summary>
    /// Customer check, registered with its adapter at the application's start; no model applies it.
    /// </summary>
    public class CustomerValidationAttribute : ValidationAttribute
    {
        /// <summary>
        /// Adapter registered for CustomerValidationAttribute.
        /// </summary>
        public class CustomerValidator : DataAnnotationsModelValidator<CustomerValidationAttribute>
        {
            public CustomerValidator(ModelMetadata metadata, ControllerContext context, CustomerValidationAttribute attribute)
                : base(metadata, context, attribute)
            {
            }
        }
    }
}
