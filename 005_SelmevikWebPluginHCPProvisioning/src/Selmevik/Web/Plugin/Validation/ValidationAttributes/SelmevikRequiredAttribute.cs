using System.ComponentModel.DataAnnotations;

namespace Selmevik.Web.Plugin.Validation.ValidationAttributes
{
    /// <summary>
    /// Required-value check; validated in the browser and on the server through
    /// SelmevikRequiredValidator.
    /// </summary>
    public class SelmevikRequiredAttribute : RequiredAttribute
    {
    }
}
