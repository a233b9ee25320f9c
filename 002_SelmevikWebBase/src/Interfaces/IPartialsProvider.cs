/*
 * Supplies partial items for a page or plugin, optionally for one container; the loader attribute
 * stores only FetchPagePartialItems' result as ViewData "partialsList".
 */
using System.Web.Routing;

namespace Selmevik.Web.Base.Interfaces
{
    public interface IPartialsProvider
    {
        object FetchPagePartialItems(string controller, string action, RouteData routeData);

        object FetchPluginPartialItems(RouteData routeData);

        object FetchPageContainerPartialItems(string controller, string action, RouteData routeData, string container);

        object FetchPluginContainerPartialItems(RouteData routeData, string container);
    }
}
