/*
 * Lists the stylesheet and script files for a route; the loader attribute stores them as ViewData
 * "cssFilesList" and "jsFilesList".
 */
using Selmevik.Web.Base.Configs;
using System.Collections.Generic;
using System.Web.Routing;
using RouteData = System.Web.Routing.RouteData;

namespace Selmevik.Web.Base.Interfaces
{
    public interface IPluginFileLoader
    {
        List<CssFile> FetchCssFileNames(RouteData routeData);

        List<JavscriptFile> FetchJavascriptFileNames(RouteData routeData);
    }
}
