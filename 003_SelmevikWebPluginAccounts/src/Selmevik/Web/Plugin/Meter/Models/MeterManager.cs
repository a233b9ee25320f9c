using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Routing;
using Selmevik.Web.Plugin.HCP.Provisioning;
using Selmevik.Web.Plugin.HCP.Provisioning.Helpers;
using Selmevik.Web.Plugin.ServiceReferences.CoreAPI;

namespace Selmevik.Web.Plugin.Meter.Models
{
    /// <summary>
    /// Fills the meters of an account from the Core API. Prepare* looks up the core service of
    /// every configured name of the items (for the account's provisioning description) and gives
    /// the search criteria to send; Fill* counts the result onto the items and sets each item's
    /// maximum from the adding possibility of its service template, which must already be in the
    /// session (PackageLimiter.FillGlobalAddingPossibilities).
    /// </summary>
    public static class MeterManager
    {
        public static IEnumerable<ServiceSearchCriteria> PrepareFetchMeterStatistics(List<MeterManagerItem> items, RouteData routeData)
        {
            return PrepareCriteria(items, routeData);
        }

        public static IEnumerable<ServiceSearchCriteria> PrepareFetchMeterStatisticNumbers(List<MeterManagerItem> items, RouteData routeData)
        {
            return PrepareCriteria(items, routeData);
        }

        /// <summary>
        /// Counts the services found for each item; only those of the selected hosting package
        /// count when one is selected, as its limits then give the maximum.
        /// </summary>
        public static void FillMeterStatistics(List<MeterManagerItem> items, ProvisioningService[] services)
        {
            services = PackageSelectHelper.FilterServicesToSelectedPackage(HttpContext.Current.Request.RequestContext.RouteData, services) ?? new ProvisioningService[0];

            foreach (var item in items)
            {
                var names = CoreServiceNames(item);
                item.CurrentItems = services.Count(s => names.Contains(s.name, StringComparer.OrdinalIgnoreCase));
                item.MaxItems = MaxItems(item);
            }
        }

        /// <summary>
        /// Adds up the account's numbers of the item's services (numbers is keyed by core service
        /// name).
        /// </summary>
        public static void FillMeterStatisticsNumbers(List<MeterManagerItem> items, Dictionary<string, int> numbers)
        {
            numbers = numbers ?? new Dictionary<string, int>();

            foreach (var item in items)
            {
                var names = CoreServiceNames(item);
                item.CurrentItems = numbers.Where(n => names.Contains(n.Key, StringComparer.OrdinalIgnoreCase)).Sum(n => n.Value);
                item.MaxItems = MaxItems(item);
            }
        }

        /// <summary>
        /// Fills in the items' service descriptions and returns one criterion per distinct core
        /// service; configured names unknown for the account are left out.
        /// </summary>
        private static IEnumerable<ServiceSearchCriteria> PrepareCriteria(List<MeterManagerItem> items, RouteData routeData)
        {
            string provisioningDescriptionID = SelmevikServicesManager.FetchProvisioningDescriptionID(routeData.Values["accountID"].ToString());

            foreach (var item in items)
            {
                foreach (var configName in item.ServiceNamesInConfigFileList.Keys.ToList())
                {
                    item.ServiceNamesInConfigFileList[configName] = SelmevikServicesManager.FetchServiceData(configName, provisioningDescriptionID);
                }
            }

            return items.SelectMany(item => item.ServiceNamesInConfigFileList.Values)
                .Where(s => !string.IsNullOrEmpty(s.ServiceName))
                .GroupBy(s => new { s.ServiceName, s.Path })
                .Select(g => new ServiceSearchCriteria { ServiceName = g.Key.ServiceName, ServicePath = g.Key.Path, ParentService = null })
                .ToList();
        }

        private static List<string> CoreServiceNames(MeterManagerItem item)
        {
            return item.ServiceNamesInConfigFileList.Values
                .Where(s => s != null && !string.IsNullOrEmpty(s.ServiceName))
                .Select(s => s.ServiceName)
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToList();
        }

        private static int MaxItems(MeterManagerItem item)
        {
            // maxCount is -1 for no limit and 0 when adding is not possible.
            return PackageLimiter.CheckGlobalAddingPossibilities(item.CheckGlobalAddingPossibilitiesServiceName, HttpContext.Current.Request.RequestContext.RouteData.Values).maxCount;
        }
    }
}
