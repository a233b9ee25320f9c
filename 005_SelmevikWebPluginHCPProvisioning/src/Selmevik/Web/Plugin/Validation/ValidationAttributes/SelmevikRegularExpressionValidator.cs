using System.Web.Mvc;

namespace Selmevik.Web.Plugin.Validation.ValidationAttributes
{
    /// <summary>
    /// Adapter registered for SelmevikRegularExpressionAttribute: the same server check and
    /// "regex" client rule as the built-in RegularExpressionAttribute.
    /// </summary>
    public class SelmevikRegularExpressionValidator : RegularExpressionAttributeAdapter
    {
        public SelmevikRegularExpressionValidator(ModelMetadata metadata, ControllerContext context, SelmevikRegularExpressionAttribute attribute)
            : base(metadata, context, attribute)
        {
        }
    }
}
