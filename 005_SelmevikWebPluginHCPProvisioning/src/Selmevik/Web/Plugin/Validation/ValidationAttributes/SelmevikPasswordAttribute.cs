using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Web.Mvc;

namespace Selmevik.Web.Plugin.Validation.ValidationAttributes
{
    /// <summary>
    /// Password rule: at least minimumLength characters (6 unless given) with at least one letter
    /// and one digit, written as a pattern. An empty value passes (SelmevikRequired asks for one).
    /// Validated in the browser and on the server through SelmevikPasswordValidator.
    /// </summary>
    public class SelmevikPasswordAttribute : RegularExpressionAttribute
    {
        public SelmevikPasswordAttribute()
            : this(6)
        {
        }

        public SelmevikPasswordAttribute(int minimumLength)
            : base("^(?=.*[A-Za-z])(?=.*[0-9]).{" + minimumLength.ToString(CultureInfo.InvariantCulture) + ",}$")
        {
            this.ErrorMessage = "{0} must have at least " + minimumLength.ToString(CultureInfo.InvariantCulture) + " characters, with letters and digits.";
        }

        /// <summary>
        /// Adapter registered for SelmevikPasswordAttribute: the same server check and "regex"
        /// client rule as the built-in RegularExpressionAttribute.
        /// </summary>
        public class SelmevikPasswordValidator : RegularExpressionAttributeAdapter
        {
            public SelmevikPasswordValidator(ModelMetadata metadata, ControllerContext context, SelmevikPasswordAttribute attribute)
                : base(metadata, context, attribute)
            {
            }
        }
    }
}
