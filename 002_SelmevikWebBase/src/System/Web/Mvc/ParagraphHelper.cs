/*
 * Renders a text block as an HTML element, a p by default, for use in views. The first overload
 * reads anonymous-object arguments, keeps only each one's "wrapper" property, and copies that
 * property's element, class, style and other members into a LabelParameters. It then passes the
 * LabelParameters to the second overload, which builds the tag.
 */
using Selmevik.Web.Base.Helpers.HtmlHelpers;
using System.Collections.Generic;
using System.Web.Routing;

namespace System.Web.Mvc
{
    /// <summary>
    /// A paragraph HTML element helper class.
    /// </summary>
    public static class ParagraphHelper
    {
        /// <summary>
        /// Creates a paragraph HTML element by using the specified paragraph text.
        /// </summary>
        /// <param name="innerText">The inner text of the paragraph.</param>
        /// <returns>An HTML element that represents a paragraph.</returns>
        public static string Paragraph(this HtmlHelper helper, string innerText, params object[] args)
        {
            LabelParameters labelParameters = new LabelParameters
            {
                LabelText = innerText
            };

            if (args != null)
            {
                foreach (object arg in args)
                {
                    // Each argument's properties become a key/value dictionary. Keys other than
                    // "wrapper" are ignored, and a later argument's wrapper values overwrite
                    // earlier ones with the same name.
                    IDictionary<string, object> htmlAttributes = new RouteValueDictionary(arg);

                    foreach (var htmlAttribute in htmlAttributes)
                    {
                        if ("wrapper" == htmlAttribute.Key)
                        {
                            // The wrapper object's properties are read the same way. For example,
                            // new { wrapper = new { element = "div", @class = "note" } } sets the
                            // tag to div and the class to "note".
                            IDictionary<string, object> wrapperAttributes = new RouteValueDictionary(htmlAttribute.Value);
                            foreach (var wrapperAttribute in wrapperAttributes)
                            {
                                switch (wrapperAttribute.Key)
                                {
                                    case "element":
                                        {
                                            labelParameters.Wrapper.ElementTag = wrapperAttribute.Value.ToString();
                                            break;
                                        }
                                    case "class":
                                        {
                                            labelParameters.Wrapper.ElementClass = wrapperAttribute.Value.ToString();
                                            break;
                                        }
                                    case "style":
                                        {
                                            labelParameters.Wrapper.ElementStyle = wrapperAttribute.Value.ToString();
                                            break;
                                        }
                                    default:
                                        {
                                            // Unrecognized wrapper members become extra
                                            // attributes; the indexer lets a later value replace
                                            // an earlier one with the same key.
                                            labelParameters.Wrapper.AdditionalParameters[wrapperAttribute.Key] = wrapperAttribute.Value.ToString();
                                            break;
                                        }
                                }
                            }
                        }
                    }
                }
            }

            return Paragraph(helper, labelParameters);


        }

        /// <summary>
        /// Creates a paragraph HTML element by using the specified label parameters.
        /// </summary>
        /// <param name="labelParameters">The text and wrapper settings of the paragraph.</param>
        /// <returns>An HTML element that represents a paragraph.</returns>
        public static string Paragraph(this HtmlHelper helper, LabelParameters labelParameters)
        {
            string elementTag = "p";

            if (labelParameters.Wrapper != null)
            {
                if (!string.IsNullOrEmpty(labelParameters.Wrapper.ElementTag))
                {
                    elementTag = labelParameters.Wrapper.ElementTag;
                }
            }

            // InnerHtml is set without HTML encoding, so the label text is output as markup.
            TagBuilder tagBuilder = new TagBuilder(elementTag)
            {
                InnerHtml = labelParameters.LabelText
            };

            // class, style and the extra attributes are applied only when a custom element tag is
            // set. The default p tag ignores them.
            if (labelParameters.Wrapper != null && !string.IsNullOrEmpty(labelParameters.Wrapper.ElementTag))
            {
                if (!string.IsNullOrEmpty(labelParameters.Wrapper.ElementClass))
                {
                    tagBuilder.MergeAttribute("class", labelParameters.Wrapper.ElementClass);
                }
                if (!string.IsNullOrEmpty(labelParameters.Wrapper.ElementStyle))
                {
                    tagBuilder.MergeAttribute("style", labelParameters.Wrapper.ElementStyle);
                }
                if (labelParameters.Wrapper.AdditionalParameters != null)
                {
                    if (0 < labelParameters.Wrapper.AdditionalParameters.Count)
                    {
                        foreach (KeyValuePair<string, string> attribute in labelParameters.Wrapper.AdditionalParameters)
                        {
                            // MergeAttribute keeps an attribute that is already set, so an extra
                            // "class" or "style" entry does not replace the ElementClass or
                            // ElementStyle values merged above.
                            tagBuilder.MergeAttribute(attribute.Key, attribute.Value);
                        }
                    }
                }
            }

            // Normal mode writes both the opening and closing tags around the inner HTML.
            return tagBuilder.ToString(TagRenderMode.Normal);
        }

    }
}
