/*
 * Builds a SelmevikService for the current request. If no provisioning description ID is given, it
 * is resolved from the route's account ID. The route's area, controller and action are then added,
 * and SelmevikServicesManager is asked for the data. The public overloads chain into the private
 * one, so every lookup depends on a current routed request.
 */
using Selmevik.Web.Plugin.HCP.Common.Route;
using Selmevik.Web.Plugin.HCP.Provisioning;
using System.Linq;

namespace Selmevik.Web.Plugin.HCP.Common.Provisioning
{
    internal class SelmevikServiceDataProvider : ISelmevikServiceDataProvider
    {
        private IRouteService routeService { get; }

        public SelmevikServiceDataProvider(IRouteService routeService)
        {
            this.routeService = routeService;
        }

        public SelmevikService FetchServiceData(string serviceName)
        {
            // For example, FetchServiceData("x") gets the description ID from the accountID route
            // value and then continues as the two-argument overload.
            var provisioningDescriptionID = SelmevikServicesManager.FetchProvisioningDescriptionID(routeService.GetAccountId());

            return FetchServiceData(serviceName, provisioningDescriptionID);
        }

        public SelmevikService FetchServiceData(string serviceName, string provisioningDescriptionID)
        {
            return FetchServiceData(serviceName, provisioningDescriptionID, routeService.GetAreaName(), routeService.GetControllerName(), routeService.GetActionName());
        }

        private SelmevikService FetchServiceData(string serviceName, string provisioningDescriptionID, string areaName, string controllerName, string actionName)
        {
            var services = SelmevikServicesManager.FetchServiceData(serviceName, provisioningDescriptionID, areaName, controllerName, actionName);

            // Copies each returned property into the nested property type; a null collection stays
            // null, so the result's indexer throws for any key.
            var properties = services.ServiceProperties?.Select(t => new SelmevikService.SelmevikServiceProperty(t.Key, t.Value)).ToList();

            return new SelmevikService(services.ServiceName, services.Path, properties);
        }
    }
}
