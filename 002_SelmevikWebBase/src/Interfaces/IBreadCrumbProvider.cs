/*
 * Breadcrumb source found by reflection; only the page method's result becomes ViewData
 * "breadCrumbList".
 */
using System.Web.Routing;

namespace Selmevik.Web.Base.Interfaces
{
    public interface IBreadCrumbProvider
    {
        object FetchPluginBreadCrumbItems(RouteData routeData);

        object FetchPageBreadCrumbItems(string controller, string action, RouteData routeData);
    }
}
