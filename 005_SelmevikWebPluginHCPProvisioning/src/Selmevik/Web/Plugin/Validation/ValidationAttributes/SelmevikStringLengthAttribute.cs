using System.ComponentModel.DataAnnotations;

namespace Selmevik.Web.Plugin.Validation.ValidationAttributes
{
    /// <summary>
    /// Length check (maximum, optional MinimumLength); validated in the browser and on the server
    /// through SelmevikStringLengthValidator.
    /// </summary>
    public class SelmevikStringLengthAttribute : StringLengthAttribute
    {
        public SelmevikStringLengthAttribute(int maximumLength)
            : base(maximumLength)
        {
        }
    }
}
