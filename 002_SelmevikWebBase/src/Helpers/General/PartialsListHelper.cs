using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using Selmevik.Web.Base.Configs;
using Selmevik.Web.Base.Helpers.Extensions;

namespace Selmevik.Web.Base.Helpers.General
{
    /// <summary>
    /// Render partials with specified controller action names for the given container name.
    /// </summary>
    public static class PartialsListHelper
    {
        public static void RenderPartialsList(this HtmlHelper html, string container, string divClass = "", string style = "")
        {
            string controller = (string)html.ViewContext.RouteData.Values["controller"];
            string action = (string)html.ViewContext.RouteData.Values["action"];
            string area = GetRouteValue(html.ViewContext.RouteData.DataTokens, "area");
            // Passed as the source argument to GetPartials.
            string source = "\\\\";
            var data = PluginConfigurationHelper.GetPartials(controller, action, container, source, area);

            var div = new TagBuilder("div");
            
            if(!string.IsNullOrEmpty(divClass))
                div.Attributes["class"] = divClass;

            if (!string.IsNullOrEmpty(style))
                div.Attributes["style"] = style;

            var partialsListHtml = string.Empty;
            // Each partial is run as a child action in its own resolved area, and the outputs are
            // concatenated in configuration order.
            foreach (var o in data)
                partialsListHtml += html.Action(o.Action, o.Controller, new { area = o.AreaName });

            div.InnerHtml = partialsListHtml;
            html.ViewContext.Writer.WriteLine(div.ToString(TagRenderMode.Normal));
        }


        /// <summary>
        /// Get route value using RouteData, which informs where are controller and action
        ///  rooted in application, and DataTokens, which contains additional trash
        /// </summary>
        /// <param name="routeDataTokens">ViewContexts property RouteData DataTokens</param>
        /// <param name="value">Namespaces, area or other value to search value's in RouteData DataTokens</param>
        /// <returns></returns>
        private static string GetRouteValue(System.Web.Routing.RouteValueDictionary routeDataTokens, string value)
        {
            // A string token (area) is returned as it is; of a string-array token (Namespaces) only
            // the first element is returned; a missing or empty token gives an empty string.
            if (routeDataTokens[value] is string)
                return (string)routeDataTokens[value];
            if (routeDataTokens[value] != null)
                if (((string[])routeDataTokens[value]).Length > 0)
                    return ((string[])routeDataTokens[value])[0];

            return string.Empty;
        }

    }
}
