/*
 * Renders img tags. The overloads taking a source flatten any anonymous attribute objects into a
 * dictionary, add src and optionally alt, and pass it to the dictionary overload, which merges
 * every entry into the tag as an attribute.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using System.Web.Routing;

namespace System.Web.Mvc
{
    public static class ImageHelper
    {
        /// <summary>
        /// A second plain string binds to this overload as alt rather than as an attribute object.
        /// Add throws if imageParams already supplies src or alt.
        /// </summary>
        public static string Image(this HtmlHelper helper, string imageSource, string imageAlt, params object[] imageParams)
        {
            Dictionary<string, string> parsedParams = ParseImageParameters(imageParams);

            parsedParams.Add("src", imageSource);
            parsedParams.Add("alt", imageAlt);

            return helper.Image(parsedParams);
        }
       

        public static string Image(this HtmlHelper helper, string imageSource, params object[] imageParams)
        {
            Dictionary<string, string> parsedParams = ParseImageParameters(imageParams);

            parsedParams.Add("src", imageSource);

            return helper.Image(parsedParams);
        }


        public static string Image(this HtmlHelper helper, Dictionary<string, string> imageParameters)
        {
            string result = string.Empty;

            TagBuilder builder = new TagBuilder("img");
            // An empty dictionary yields an empty string instead of a bare img tag. The source
            // overloads always add src, so they never reach this case.
            if (imageParameters.Count > 0)
            {
                builder.MergeAttributes(imageParameters);

                result = builder.ToString(TagRenderMode.SelfClosing);
            }

            return result;
        }

        /// <summary>
        /// Expects a non-null array. Each element is read through RouteValueDictionary, and a key
        /// repeated across objects makes Add throw.
        /// </summary>
        internal static Dictionary<string, string> ParseImageParameters(object[] parameters)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            if (parameters.Length > 0)
            {
                foreach (var param in from parameter in parameters
                                      select new RouteValueDictionary(parameter) into paramsDic
                                      from imgParams in paramsDic
                                      select imgParams)
                {
                    result.Add(param.Key, param.Value.ToString());
                }
            }

            return result;
        }
    }
}
