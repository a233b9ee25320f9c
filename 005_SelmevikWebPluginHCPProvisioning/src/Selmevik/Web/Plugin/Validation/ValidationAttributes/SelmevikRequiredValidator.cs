using System.Web.Mvc;

namespace Selmevik.Web.Plugin.Validation.ValidationAttributes
{
    /// <summary>
    /// Adapter registered for SelmevikRequiredAttribute: the same server check and "required"
    /// client rule as the built-in RequiredAttribute.
    /// </summary>
    public class SelmevikRequiredValidator : RequiredAttributeAdapter
    {
        public SelmevikRequiredValidator(ModelMetadata metadata, ControllerContext context, SelmevikRequiredAttribute attribute)
            : base(metadata, context, attribute)
        {
        }
    }
}
