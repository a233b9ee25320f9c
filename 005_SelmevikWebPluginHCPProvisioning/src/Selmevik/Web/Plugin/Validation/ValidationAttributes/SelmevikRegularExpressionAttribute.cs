using System.ComponentModel.DataAnnotations;

namespace Selmevik.Web.Plugin.Validation.ValidationAttributes
{
    /// <summary>
    /// Pattern check; validated in the browser and on the server through
    /// SelmevikRegularExpressionValidator.
    /// </summary>
    public class SelmevikRegularExpressionAttribute : RegularExpressionAttribute
    {
        public SelmevikRegularExpressionAttribute(string pattern)
            : base(pattern)
        {
        }
    }
}
