/*
 * Renders a tags. The parameter-object overloads flatten anonymous objects into an attribute
 * dictionary, and ParseLinkParameters always gives it an href, defaulting to "javascript:{}". The
 * dictionary overload builds the tag with linkContent as inner HTML.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using System.Web.Routing;

namespace System.Web.Mvc
{
    public static class LinkHelper
    {
        public static string Link(this HtmlHelper helper, string linkContent, string href, params object[] param)
        {
            Dictionary<string, string> parameters = ParseLinkParameters(param);

            // The indexer replaces any href from param, so an explicit href argument wins; a null
            // or empty href falls back to "javascript:{}".
            parameters["href"] = !string.IsNullOrEmpty(href) ? href : "javascript:{}";

            return helper.Link(linkContent, parameters);
        }


        public static string Link(this HtmlHelper helper, string linkContent, params object[] param)
        {
            Dictionary<string, string> parameters = ParseLinkParameters(param);

            return helper.Link(linkContent, parameters);
        }


        public static string Link(this HtmlHelper helper, string linkContent, Dictionary<string, string> linkParams)
        {
            // The dictionary is used as given, so a caller-built dictionary without href renders
            // an anchor with no href. linkContent is inserted unencoded.
            TagBuilder builder = new TagBuilder("a");

            // Add link params.
            if (linkParams.Count > 0)
                builder.MergeAttributes(linkParams);

            // Set link InnerHtml
            builder.InnerHtml = linkContent;

            return builder.ToString(TagRenderMode.Normal);
        }


        internal static Dictionary<string, string> ParseLinkParameters(object[] linkParams)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            // Expects a non-null array; a key repeated across objects makes Add throw.
            if (linkParams.Length > 0)
            {
                foreach (object param in linkParams)
                {
                    var values = new RouteValueDictionary(param);
                    foreach (System.Collections.Generic.KeyValuePair<string, object> par in values)
                        result.Add(par.Key, par.Value.ToString());
                }
            }
            if (!result.ContainsKey("href"))
            {
                result.Add("href", "javascript:{}");
            }

            return result;
        }
    }
}
