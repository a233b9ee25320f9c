/*
 * Renders buttons as HTML anchor elements, since every overload ends in the LinkHelper Link
 * methods that build the a tag. The overloads with a positional href, class or id first flatten
 * the anonymous parameter objects into a dictionary through ParseButtonParameters. They then add
 * each positional value only when it is non-empty and the key was not already supplied, and pass
 * the dictionary on to Link.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using System.Web.Routing;

namespace System.Web.Mvc
{
    public static class ButtonHelper
    {
        /// <summary>
        /// Passes the attribute dictionary straight to Link's dictionary overload, so no default
        /// href is added here.
        /// </summary>
        public static string Button(this HtmlHelper helper, string buttonContent, Dictionary<string, string> buttonParams)
        {
            return helper.Link(buttonContent, buttonParams);
        }


        /// <summary>
        /// Binds to Link's params overload, which parses the objects and adds href "javascript:{}"
        /// when none is given.
        /// </summary>
        public static string Button(this HtmlHelper helper, string buttonContent, params object[] buttonParams)
        {
            return helper.Link(buttonContent, buttonParams);
        }


        /// <summary>
        /// An href inside buttonParams wins over buttonHref. If buttonHref is empty and no href is
        /// in buttonParams, the anchor gets no href at all, unlike the params-only overload.
        /// </summary>
        public static string Button(this HtmlHelper helper, string buttonContent, string buttonHref, params object[] buttonParams)
        {
            Dictionary<string, string> parameters = ParseButtonParameters(buttonParams);

            if (!parameters.ContainsKey("href") && !String.IsNullOrEmpty(buttonHref))
            {
                parameters.Add("href", buttonHref);
            }

            return helper.Button(buttonContent, parameters);
        }


        public static string Button(this HtmlHelper helper, string buttonContent, string buttonHref, string buttonCssClass, params object[] buttonParams)
        {
            Dictionary<string, string> parameters = ParseButtonParameters(buttonParams);

            if (!parameters.ContainsKey("href") && !String.IsNullOrEmpty(buttonHref))
            {
                parameters.Add("href", buttonHref);
            }

            if (!parameters.ContainsKey("class") && !String.IsNullOrEmpty(buttonCssClass))
            {
                parameters.Add("class", buttonCssClass);
            }

            return helper.Button(buttonContent, parameters);
        }


        /// <summary>
        /// Example: Button("Save", "/save", "btn", "saveBtn") with no extra objects yields an a tag
        /// with href=/save, class=btn and id=saveBtn wrapping Save.
        /// </summary>
        public static string Button(this HtmlHelper helper, string buttonContent, string buttonHref, string buttonCssClass, string buttonId, params object[] buttonParams)
        {
            Dictionary<string, string> parameters = ParseButtonParameters(buttonParams);

            if (!parameters.ContainsKey("href") && !String.IsNullOrEmpty(buttonHref))
            {
                parameters.Add("href", buttonHref);
            }

            if (!parameters.ContainsKey("class") && !String.IsNullOrEmpty(buttonCssClass))
            {
                parameters.Add("class", buttonCssClass);
            }

            if (!parameters.ContainsKey("id") && !String.IsNullOrEmpty(buttonId))
            {
                parameters.Add("id", buttonId);
            }

            return helper.Button(buttonContent, parameters);
        }

        /// <summary>
        /// Each object is read through RouteValueDictionary, so an anonymous object's properties
        /// become key/value pairs, and all pairs are flattened into one dictionary. A null or empty
        /// array gives an empty result. A key repeated across objects makes Add throw, and a null
        /// property value throws on ToString.
        /// </summary>
        internal static Dictionary<string, string> ParseButtonParameters(object[] parameters)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            if (parameters != null && parameters.Length > 0)
            {
                foreach (var param in from parameter in parameters
                                      select new RouteValueDictionary(parameter) into paramsDic
                                      from buttonParam in paramsDic
                                      select buttonParam)
                {
                    result.Add(param.Key, param.Value.ToString());
                }
            }

            return result;
        }
    }
}
