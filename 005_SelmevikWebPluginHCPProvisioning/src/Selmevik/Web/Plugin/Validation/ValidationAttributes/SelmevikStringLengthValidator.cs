using System.Web.Mvc;

namespace Selmevik.Web.Plugin.Validation.ValidationAttributes
{
    /// <summary>
    /// Adapter registered for SelmevikStringLengthAttribute: the same server check and "length"
    /// client rule as the built-in StringLengthAttribute.
    /// </summary>
    public class SelmevikStringLengthValidator : StringLengthAttributeAdapter
    {
        public SelmevikStringLengthValidator(ModelMetadata metadata, ControllerContext context, SelmevikStringLengthAttribute attribute)
            : base(metadata, context, attribute)
        {
        }
    }
}
