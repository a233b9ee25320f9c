using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;

namespace Selmevik.Web.Plugin.Validation.ValidationAttributes
{
    /// <summary>
    /// Repeated-password check, registered with its adapter at the application's start; no model applies it.
    /// </summary>
    public class SelmevikRepeatPasswordAttribute : ValidationAttribute
    {
        /// <summary>
        /// Adapter registered for SelmevikRepeatPasswordAttribute.
        /// </summary>
        public class SelmevikRepeatPasswordValidator : DataAnnotationsModelValidator<SelmevikRepeatPasswordAttribute>
        {
            public SelmevikRepeatPasswordValidator(ModelMetadata metadata, ControllerContext context, SelmevikRepeatPasswordAttribute attribute)
                : base(metadata, context, attribute)
            {
            }
        }
    }
}
