/*
 * Supplies partial view items for this plugin, either for a whole page or for one named container
 * on it, by delegating to a shared fetcher with the plugin's config file name and the executing
 * assembly's location.
 */
using Selmevik.Web.Base.Interfaces;
using Selmevik.Web.Plugin.HCP.Provisioning.Helpers;
using System.Web.Routing;

namespace Selmevik.Web.Plugin.Accounts.Extensions
{
    public class PartialsProvider : IPartialsProvider
    {
        public object FetchPagePartialItems(string controller, string action, RouteData routeData)
        {
            return PartialItemsFetcher.FetchPagePartialItems(controller, action, routeData, "Selmevik.Web.Plugin.Accounts.dll.config", System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
        }

        public object FetchPluginPartialItems(RouteData routeData)
        {
            // Plugin-level partials are not supplied here, so null is returned for every route.
            return null;
        }

        public object FetchPageContainerPartialItems(string controller, string action, RouteData routeData, string container)
        {
            // Works like the page-level lookup, but the container name is also passed so the
            // fetcher can narrow the items to that container.
            return PartialItemsFetcher.FetchPageContainerPartialItems(controller, action, routeData, container, "Selmevik.Web.Plugin.Accounts.dll.config", System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
        }

        public object FetchPluginContainerPartialItems(RouteData routeData, string container)
        {
            // Returns null for any container, matching the plugin-level method above.
            return null;
        }
    }
}
