using System.Web.Mvc;

namespace Selmevik.Web.Plugin.Validation.ValidationAttributes
{
    /// <summary>
    /// The repeated password must equal the password property (named "Password" unless given);
    /// validated in the browser ("equalto") and on the server through
    /// SelmevikRepeatPasswordValidator.
    /// </summary>
    public class SelmevikRepeatPasswordAttribute : System.Web.Mvc.CompareAttribute
    {
        public SelmevikRepeatPasswordAttribute()
            : this("Password")
        {
        }

        public SelmevikRepeatPasswordAttribute(string passwordProperty)
            : base(passwordProperty)
        {
        }

        /// <summary>
        /// Adapter registered for SelmevikRepeatPasswordAttribute; the attribute gives both checks.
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
