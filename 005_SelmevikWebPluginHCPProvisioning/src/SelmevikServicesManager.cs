/*
 * Resolves per-service settings from a session dictionary stored under
 * "SelmevikServicesFromWebConfig", keyed by service name plus provisioning description ID. Each
 * lookup tries the account's own provisioning description first and falls back to the
 * "ProvisioningDescriptionGlobal" entry. One overload also requires the entry's area, controller
 * and action to match the request. When nothing matches, callers get an empty SelmevikServices
 * rather than null. FetchProvisioningDescriptionID separately caches each account's provisioning
 * description ID in session, asking the core API only on a miss.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Selmevik.Web.Plugin.HCP.Provisioning.Helpers.ActionTrail;
using Selmevik.Web.Plugin.ServiceReferences;

namespace Selmevik.Web.Plugin.HCP.Provisioning
{
    public class SelmevikServicesManager
    {
        /// <summary>
        /// Gets the service data from the session.
        /// </summary>
        /// <param name="serviceName">Name of the service.</param>
        /// <param name="provisioningDescriptionID">The provisioning description ID.</param>
        /// <param name="areaName">Name of the area.</param>
        /// <param name="controllerName">Name of the controller.</param>
        /// <param name="actionName">Name of the action.</param>
        /// <returns></returns>
        public static SelmevikServices FetchServiceData(string serviceName, string provisioningDescriptionID, string areaName, string controllerName, string actionName)
        {
            // There are two candidate keys: the exact provisioning description, and the shared
            // global one for the same service name.
            SessionSelmevikServiceKey desiredKey = new SessionSelmevikServiceKey() { ServiceName = serviceName, ProvisioningDescriptionID = provisioningDescriptionID };
            SessionSelmevikServiceKey globalKey = new SessionSelmevikServiceKey() { ServiceName = serviceName, ProvisioningDescriptionID = "ProvisioningDescriptionGlobal" };
            // This is returned unchanged when no entry matches, so the caller sees null
            // ServiceName, Path and ServiceProperties.
            SelmevikServices selmevikService = new SelmevikServices();

            // The global entry is consulted only when the specific key is absent. If the specific
            // key exists but its area, controller or action does not match, the method returns the
            // empty object without trying the global entry.
            if (HttpContext.Current.Session != null && HttpContext.Current.Session["SelmevikServicesFromWebConfig"] != null && ((Dictionary<SessionSelmevikServiceKey, SessionSelmevikService>)HttpContext.Current.Session["SelmevikServicesFromWebConfig"]).ContainsKey(desiredKey))
            {
                Dictionary<SessionSelmevikServiceKey, SessionSelmevikService> webConfigDictionary = (Dictionary<SessionSelmevikServiceKey, SessionSelmevikService>)HttpContext.Current.Session["SelmevikServicesFromWebConfig"];
                // Each configured name matches case-insensitively through ToLower, or matches
                // anything when it is "*". E.g. area "*", controller "Domains", action "*" matches
                // controller "domains" in any area and any action.
                var match = (string.Compare(webConfigDictionary[desiredKey].GlobalAreaName.ToLower(), areaName.ToLower()) == 0 || string.Compare(webConfigDictionary[desiredKey].GlobalAreaName.ToLower(), "*") == 0);
                // Chained with &&, so a failed area test skips the controller and action
                // comparisons.
                var matchController = match && (string.Compare(webConfigDictionary[desiredKey].GlobalControllerName.ToLower(), controllerName.ToLower()) == 0 || string.Compare(webConfigDictionary[desiredKey].GlobalControllerName.ToLower(), "*") == 0);
                var matchAction = matchController && (string.Compare(webConfigDictionary[desiredKey].GlobalActionName.ToLower(), actionName.ToLower()) == 0 || string.Compare(webConfigDictionary[desiredKey].GlobalActionName.ToLower(), "*") == 0);
                if (match && matchController && matchAction)
                {
                    selmevikService.ServiceName = webConfigDictionary[desiredKey].ServiceName;
                    selmevikService.Path = webConfigDictionary[desiredKey].Path;
                    // ServiceProperties is the same dictionary reference held in session, so a
                    // caller that changes it also changes the cached entry.
                    selmevikService.ServiceProperties = webConfigDictionary[desiredKey].ServiceProperties;
                }
            }
            else if (HttpContext.Current.Session != null && HttpContext.Current.Session["SelmevikServicesFromWebConfig"] != null && ((Dictionary<SessionSelmevikServiceKey, SessionSelmevikService>)HttpContext.Current.Session["SelmevikServicesFromWebConfig"]).ContainsKey(globalKey))
            {
                // This is the fallback branch: the same wildcard and case-insensitive matching,
                // applied to the global entry's area, controller and action.
                Dictionary<SessionSelmevikServiceKey, SessionSelmevikService> webConfigDictionary = (Dictionary<SessionSelmevikServiceKey, SessionSelmevikService>)HttpContext.Current.Session["SelmevikServicesFromWebConfig"];
                var match = (string.Compare(webConfigDictionary[globalKey].GlobalAreaName.ToLower(), areaName.ToLower()) == 0 || string.Compare(webConfigDictionary[globalKey].GlobalAreaName.ToLower(), "*") == 0);
                var matchController = match && (string.Compare(webConfigDictionary[globalKey].GlobalControllerName.ToLower(), controllerName.ToLower()) == 0 || string.Compare(webConfigDictionary[globalKey].GlobalControllerName.ToLower(), "*") == 0);
                var matchAction = matchController && (string.Compare(webConfigDictionary[globalKey].GlobalActionName.ToLower(), actionName.ToLower()) == 0 || string.Compare(webConfigDictionary[globalKey].GlobalActionName.ToLower(), "*") == 0);
                if (match && matchController && matchAction)
                {
                    selmevikService.ServiceName = webConfigDictionary[globalKey].ServiceName;
                    selmevikService.Path = webConfigDictionary[globalKey].Path;
                    selmevikService.ServiceProperties = webConfigDictionary[globalKey].ServiceProperties;
                }
            }

            // Only the three copied fields are set; the result carries no indication of whether
            // the specific or the global entry was used.
            return selmevikService;
        }

        /// <summary>
        /// Fetches the service data from the session.
        /// </summary>
        /// <param name="serviceName">Name of the service.</param>
        /// <param name="provisioningDescriptionID">The provisioning description ID.</param>
        /// <returns></returns>
        public static SelmevikServices FetchServiceData(string serviceName, string provisioningDescriptionID)
        {
            // Unlike the overload above, there is no route filtering. The specific entry is
            // returned if present, otherwise the global one, otherwise an empty object.
            SessionSelmevikServiceKey desiredKey = new SessionSelmevikServiceKey() { ServiceName = serviceName, ProvisioningDescriptionID = provisioningDescriptionID };
            SessionSelmevikServiceKey globalKey = new SessionSelmevikServiceKey() { ServiceName = serviceName, ProvisioningDescriptionID = "ProvisioningDescriptionGlobal" };
            SelmevikServices selmevikService = new SelmevikServices();

            if (HttpContext.Current.Session != null && HttpContext.Current.Session["SelmevikServicesFromWebConfig"] != null && ((Dictionary<SessionSelmevikServiceKey, SessionSelmevikService>)HttpContext.Current.Session["SelmevikServicesFromWebConfig"]).ContainsKey(desiredKey))
            {
                Dictionary<SessionSelmevikServiceKey, SessionSelmevikService> webConfigDictionary = (Dictionary<SessionSelmevikServiceKey, SessionSelmevikService>)HttpContext.Current.Session["SelmevikServicesFromWebConfig"];
                selmevikService.ServiceName = webConfigDictionary[desiredKey].ServiceName;
                selmevikService.Path = webConfigDictionary[desiredKey].Path;
                selmevikService.ServiceProperties = webConfigDictionary[desiredKey].ServiceProperties;
            }
            else if (HttpContext.Current.Session != null && HttpContext.Current.Session["SelmevikServicesFromWebConfig"] != null && ((Dictionary<SessionSelmevikServiceKey, SessionSelmevikService>)HttpContext.Current.Session["SelmevikServicesFromWebConfig"]).ContainsKey(globalKey))
            {
                Dictionary<SessionSelmevikServiceKey, SessionSelmevikService> webConfigDictionary = (Dictionary<SessionSelmevikServiceKey, SessionSelmevikService>)HttpContext.Current.Session["SelmevikServicesFromWebConfig"];
                selmevikService.ServiceName = webConfigDictionary[globalKey].ServiceName;
                selmevikService.Path = webConfigDictionary[globalKey].Path;
                // As above, the properties dictionary is shared with the session entry rather than
                // copied.
                selmevikService.ServiceProperties = webConfigDictionary[globalKey].ServiceProperties;
            }

            return selmevikService;
        }

        /// <summary>
        /// Returns the account's provisioning description ID from a session dictionary keyed by
        /// account name. The core API is called only when the name is missing or maps to null.
        /// </summary>
        public static string FetchProvisioningDescriptionID(string accountName)
        {

            // The cache dictionary is created on first use within the session and kept for later
            // calls.
            if (HttpContext.Current.Session["ProvisioningDescriptionID"] == null)
            {
                HttpContext.Current.Session["ProvisioningDescriptionID"] = new Dictionary<string, string>();
            }

            // A cached null counts as a miss, so if the service returns a null
            // ProvisioningDescription, the next call asks again.
            if (!((Dictionary<string, string>)HttpContext.Current.Session["ProvisioningDescriptionID"]).ContainsKey(accountName) || ((Dictionary<string, string>)HttpContext.Current.Session["ProvisioningDescriptionID"])[accountName] == null)
            {
                try
                {
                    // A core API channel is obtained for each cache miss; the fetched
                    // ProvisioningDescription is stored under the account name.
                    Selmevik.Web.Plugin.ServiceReferences.CoreAPI.ICoreApi _coreService = Selmevik.Web.Plugin.ServiceReferences.SelmevikServiceChannelManager.GetCoreService();
                    ((Dictionary<string, string>)HttpContext.Current.Session["ProvisioningDescriptionID"])[accountName] = _coreService.GetAccount(accountName).ProvisioningDescription;
                }
                catch (Exception e)
                {
                    // Any failure, in creating the channel or fetching the account, is logged and
                    // then reported as HTTP 401 with an empty message. Callers see an
                    // authorization failure, not the underlying error.
                    HostingControlPanelLogger.LogHostingControlPanelException(e);
                    throw new HttpException(401, String.Empty);
                }
            }

            // The value is read back from the session dictionary, and can be null if the service
            // returned null.
            return ((Dictionary<string, string>)HttpContext.Current.Session["ProvisioningDescriptionID"])[accountName];
        }
    }
}
