/*
 * Wraps core-service lookups of provisioning services and walks service parent chains. The path
 * and name wrappers page through results, with the page size taken from the
 * MaxNumberOfServicePerRequest application value, and join the pages into one array; the WithDepth
 * name variant makes a single call. The parent helpers climb Parent links from a given service,
 * matching by configured name or by logicalId. The delete helper fetches a service by id before
 * deleting it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selmevik.Web.Plugin.ServiceReferences;
using System.Web;
using Selmevik.Web.Plugin.ServiceReferences.CoreAPI;

namespace Selmevik.Web.Plugin.HCP.Provisioning.Helpers
{
    public class ProvisioningServicesFetcher {
        /// <summary>
        /// The first page, numbered 0, also reports the total through count; more pages are fetched
        /// only when that total exceeds the page size. Example: page size 100 and count 250 give
        /// Math.Ceiling(2.5) = 3 calls, for pages 0, 1 and 2.
        /// </summary>
        public static ProvisioningService[] FindServicesByPathWrapper(ServiceSearchCriteria[] searchCriterias, Dictionary<string, string> properties, string accountID, string sortByPropName, bool sortAsc)
        {
            List<ProvisioningService> services = new List<ProvisioningService>();
            long count;
            // The application value must be present and numeric, or long.Parse throws.
            long maxNumberOfServices = long.Parse(HttpContext.Current.Application["MaxNumberOfServicePerRequest"].ToString());

            services.AddRange(FindServicesByPathWithPagingWrapper(out count, searchCriterias, properties, accountID, sortByPropName, sortAsc, 0, (int)maxNumberOfServices).ToList());

            if (maxNumberOfServices < count)
            {
                // if number of services are greater that the max number of services per cached query, that do loop to get all services
                var numberOfCallsNeeded = (int)Math.Ceiling(count / (decimal)maxNumberOfServices);

                for (int i = 1; i < numberOfCallsNeeded; i++)
                {
                    services.AddRange(FindServicesByPathWithPagingWrapper(out count, searchCriterias, properties, accountID, sortByPropName, sortAsc, i, (int)maxNumberOfServices).ToList());
                }
            }

            return services.ToArray();
        }

        /// <summary>
        /// Keeps requesting pages until the collected services reach the total that the service
        /// returns in count, which is updated on every call.
        /// </summary>
        public static ProvisioningService[] FindServicesByPathWithDepthWrapper(IEnumerable<ServiceSearchCriteria> searchCriterias, Dictionary<string, string> properties, string accountID, string sortByPropName, bool sortAsc, int depth)
        {
            List<ProvisioningService> services = new List<ProvisioningService>();
            long count;
            int maxNumberOfServices = (int)long.Parse(HttpContext.Current.Application["MaxNumberOfServicePerRequest"].ToString());

            var service = SelmevikServiceChannelManager.GetCoreService();

            count = 0;
            int startPage = 0;
            
            // Materialized once so every page call sends the same array.
            var realSearchCritias = searchCriterias.ToArray();
            do
            {
                var res = service.FindServicesByPathWithPagingAndDepth(ref count, realSearchCritias, properties, accountID, sortByPropName, sortAsc, startPage, maxNumberOfServices, depth);
                services.AddRange(res);
                startPage++;
                
            } while(services.Count < count);

            return services.ToArray();
        }

        /// <summary>
        /// count is reset before the ref call and holds the total match count afterwards; callers
        /// start with page 0.
        /// </summary>
        public static ProvisioningService[] FindServicesByPathWithPagingWrapper(out long count, ServiceSearchCriteria[] searchCriterias, Dictionary<string, string> properties, string accountId, string sortByPropName, bool sortAsc, int pageNumber, int pageSize)
        {
            var service = SelmevikServiceChannelManager.GetCoreService();
            count = 0;
            return service.FindServicesByPathWithPaging(ref count, searchCriterias, properties, accountId, sortByPropName, sortAsc, pageNumber, pageSize);
        }

        /// <summary>
        /// Works same as FindServicesByPathWrapper only this one fetches services via service names instead of path
        /// </summary>
        public static ProvisioningService[] FindServicesByServiceNamesWrapper(string accountID, string[] serviceNames)
        {
            List<ProvisioningService> services = new List<ProvisioningService>();
            ICoreApi service = SelmevikServiceChannelManager.GetCoreService();
            long maxNumberOfServices = long.Parse(HttpContext.Current.Application["MaxNumberOfServicePerRequest"].ToString());

            // The same PagingInfo is passed by ref to every call: after page 0 its ItemsCount
            // holds the total, and only PageNumber is changed for later pages.
            PagingInfo pagingInfo = new PagingInfo();
            pagingInfo.PageNumber = 0;
            pagingInfo.PageSize = maxNumberOfServices;

            services.AddRange(service.FindServicesByNamesForAccount(accountID, serviceNames, ref pagingInfo).ToList());

            if (maxNumberOfServices < pagingInfo.ItemsCount)
            {
                // Decimal division keeps the fraction, so Ceiling counts a partial last page; for
                // example, 250 items at 100 per page need 3 calls.
                int numberOfCallsNeeded = (int)Math.Ceiling((decimal)pagingInfo.ItemsCount / maxNumberOfServices);

                for (int i = 1; i < numberOfCallsNeeded; i++)
                {
                    pagingInfo.PageNumber = i;
                    services.AddRange(service.FindServicesByNamesForAccount(accountID, serviceNames, ref pagingInfo).ToList());
                }
            }

            return services.ToArray();
        }

        /// <summary>
        /// Makes one call with a fresh PagingInfo left at its defaults; no further pages are
        /// requested.
        /// </summary>
        public static ProvisioningService[] FindServicesByServiceNamesWithDepthWrapper(string accountId, string[] serviceNames, int depth)
        {
            var service = SelmevikServiceChannelManager.GetCoreService();

            PagingInfo pagingInfo = new PagingInfo();

            var res = service.FindServicesByNamesForAccountWithDepth(accountId, serviceNames, ref pagingInfo, depth);

            return res.ToArray();
        }

        /// <summary>
        /// Walks up from the given service until a service's name matches, ignoring case, the
        /// configured name of the parent Selmevik service; the given service itself counts as a
        /// match.
        /// </summary>
        public static ProvisioningService GetParentForServiceByParentsSelmevikServiceName(ProvisioningService service, string parentsSelmevikServiceName, string provisioningDescriptionID, string area, string controller, string action, bool throwErrorIfNotFound)
        {
            // The starting name is kept for the error message because service is reassigned during
            // the walk.
            string serviceName = string.Copy(service.name);
            SelmevikServices selmevikServiceParent = SelmevikServicesManager.FetchServiceData(parentsSelmevikServiceName, provisioningDescriptionID, area, controller, action);

            // The configured parent must exist; a null name throws before any walking.
            if (selmevikServiceParent.ServiceName == null)
                throw new Exception(String.Format("Could not find SelmevikService with name: {0} in configuration.", parentsSelmevikServiceName));

            // Names are compared after lowercasing both; reaching a service with no Parent either
            // throws or returns null, depending on throwErrorIfNotFound.
            while (service.name.ToLower() != selmevikServiceParent.ServiceName.ToLower())
            {
                if (service.Parent == null)
                    if (throwErrorIfNotFound)
                        throw new NullReferenceException(String.Format("Could not find service: {0} as parent of service: {1}.", serviceName, selmevikServiceParent.ServiceName));
                    else
                        return null;

                else
                    service = service.Parent;
            }

            return service;
        }

        /// <summary>
        /// Same lookup, throwing when no matching ancestor exists.
        /// </summary>
        public static ProvisioningService GetParentForServiceByParentsSelmevikServiceName(ProvisioningService service, string parentsSelmevikServiceName, string provisioningDescriptionID, string area, string controller, string action)
        {
            return GetParentForServiceByParentsSelmevikServiceName(service, parentsSelmevikServiceName, provisioningDescriptionID, area, controller, action, true);
        }

        /// <summary>
        /// Returns true when parentService's logicalId matches the given service or one of its
        /// ancestors, and false once the chain ends without a match.
        /// </summary>
        public static bool CheckIfIsParent(ProvisioningService service, ProvisioningService parentService, string provisioningDescriptionID, string area, string controller, string action)
        {
            while (service.logicalId != parentService.logicalId)
            {
                if (service.Parent == null)
                    return false;
                else
                {
                    service = service.Parent;
                }
            }

            return true;
        }

        public static string GetServiceRelativePath(SelmevikServices serviceData, string parentServiceName)
        {
            // Returns the text after the last occurrence of parentServiceName in the path; for
            // example, path "/Hosting/Web/Hosting/Mail" with "Hosting" gives "/Mail".
            return serviceData.Path.Substring(serviceData.Path.LastIndexOf(parentServiceName) + parentServiceName.Length);
        }

        public static void DeleteProvisioningService(string logicalID, string accountID)
        {
            var service = SelmevikServiceChannelManager.GetCoreService();
            // DeleteService takes the service object, so it is fetched by logical id and account
            // first.
            var fetchedService = service.GetServiceById(logicalID, accountID);
            service.DeleteService(fetchedService, accountID);
        }
    }
}
