/*
 * Renders label elements from a dictionary in which the text entry becomes the inner HTML and
 * every other entry becomes an attribute. The positional overloads seed that dictionary with text,
 * for and class, and RenderLabel adds the pairs from any anonymous objects before the dictionary
 * overload renders it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using System.Web.Routing;

namespace System.Web.Mvc
{
    public static class LabelHelper
    {
        public static string Label(this HtmlHelper helper, string labelText, params object[] args)
        {
            return LabelHelper.RenderLabel(new Dictionary<string, string> { { "text", labelText } }, args, helper);
        }


        /// <summary>
        /// Example: Label("Name", "name", new { title = "Your name" }) gives &lt;label for="name"
        /// title="Your name"&gt;Name&lt;/label&gt;.
        /// </summary>
        public static string Label(this HtmlHelper helper, string labelText, string labelFor, params object[] args)
        {
            return LabelHelper.RenderLabel(new Dictionary<string, string> { { "for", labelFor }, { "text", labelText } }, args, helper);
        }


        public static string Label(this HtmlHelper helper, string labelText, string labelFor, string labelClass, params object[] args)
        {
            return LabelHelper.RenderLabel(new Dictionary<string, string> { { "for", labelFor }, { "text", labelText }, { "class", labelClass } }, args, helper);
        }


        public static string Label(this HtmlHelper helper, Dictionary<string, string> labelParams)
        {
            TagBuilder builder = new TagBuilder("label");

            foreach (var labelParam in labelParams)
            {
                if ("text" == labelParam.Key)
                {
                    // Text is set unencoded, so it may hold markup.
                    builder.InnerHtml = labelParam.Value;
                }
                else
                {
                    builder.MergeAttribute(labelParam.Key, labelParam.Value);
                }
            }
            return builder.ToString(TagRenderMode.Normal);
        }

        /// <summary>
        /// Writes into the caller's dictionary. An extra key that is already seeded, such as a
        /// second text or for, makes Add throw, and a null value throws on ToString.
        /// </summary>
        private static string RenderLabel(Dictionary<string, string> labelParameters, IEnumerable<object> args, HtmlHelper helper)
        {
            if (args != null)
            {
                foreach (var labelParam in from t in args
                                           select new RouteValueDictionary(t) into addParameters
                                           from addParameter in addParameters
                                           select addParameter)
                {
                    labelParameters.Add(labelParam.Key, labelParam.Value.ToString());
                }
            }

            return helper.Label(labelParameters);
        }
    }
}
