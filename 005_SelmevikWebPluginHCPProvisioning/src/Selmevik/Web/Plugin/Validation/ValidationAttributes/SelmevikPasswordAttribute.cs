using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;

namespace Selmevik.Web.Plugin.Validation.ValidationAttributes
{
    /// <summary>
    /// Password check, registered with its adapter at the application's start; no model applies it.
    /// </summary>
    public class SelmevikPasswordAttribute : ValidationAttribute
    {
        /// <summary>
        /// Adapter registered for SelmevikPasswordAttribute.
        /// </summary>
        public class SelmevikPasswordValidator : DataAnnotationsModelValidator<SelmevikPasswordAttribute>
        {
            public SelmevikPasswordValidator(ModelMetadata metadata, ControllerContext context, SelmevikPasswordAttribute attribute)
                : base(metadata, context, attribute)
            {
            }
        }
    }
}
