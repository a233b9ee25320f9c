using System.Collections.Generic;

namespace Selmevik.Web.Base.Helpers.HtmlHelpers
{
    /// <summary>
    /// The element a label, field, validation message or paragraph is wrapped in. Without an
    /// ElementTag no wrapper element is rendered.
    /// </summary>
    public class WrapperParameters
    {
        public WrapperParameters()
        {
            this.AdditionalParameters = new Dictionary<string, string>();
        }

        public string ElementTag { get; set; }

        public string ElementClass { get; set; }

        public string ElementStyle { get; set; }

        /// <summary>
        /// Further attributes of the wrapper element, by attribute name.
        /// </summary>
        public IDictionary<string, string> AdditionalParameters { get; private set; }
    }
}
