/*
 * Supplies page breadcrumb items by handing the request to a shared fetcher, along with this
 * plugin's config file name and the executing assembly's location.
 */
using Selmevik.Web.Base.Interfaces;
using Selmevik.Web.Plugin.HCP.Provisioning.Helpers;
using System.Web.Routing;

namespace Selmevik.Web.Plugin.Accounts.Extensions
{
    public class BreadCrumbProvider : IBreadCrumbProvider
    {
        public object FetchPluginBreadCrumbItems(RouteData routeData)
        {
            // Returns null for every route, so this plugin supplies no plugin-level breadcrumb
            // items.
            return null;
        }

        public object FetchPageBreadCrumbItems(string controller, string action, RouteData routeData)
        {
            return BreadCrumbItemsFetcher.FetchPageBreadCrumbItems(controller, action, routeData, "Selmevik.Web.Plugin.Accounts.dll.config", System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
        }
    }
}
