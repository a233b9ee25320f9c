/*
 * Hands out the common services; each property read creates a new instance, and the data provider
 * gets its own new route service.
 */
using Selmevik.Web.Plugin.HCP.Common.Provisioning;
using Selmevik.Web.Plugin.HCP.Common.Route;

namespace Selmevik.Web.Plugin.HCP.Common
{
    public static class ServiceProvider
    {
        public static ISelmevikServiceDataProvider SelmevikServiceDataProvider
        {
            get
            {
                return new SelmevikServiceDataProvider(RouteService);
            }
        }

        public static IRouteService RouteService
        {
            get
            {
                return new RouteService();
            }
        }
    }
}
