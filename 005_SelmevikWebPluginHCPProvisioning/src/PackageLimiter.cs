/*
 * Decides whether a hosting account may add more provisioning services by asking the core API for
 * service limitations and turning them into GlobalPossibility results. CheckEmptySlots works on
 * one parent service's child counts held by an instance. The static checks resolve the account
 * from the route or the session, expand configured service templates into concrete service names,
 * and query package-scoped or account-wide limits depending on whether a package is selected.
 * CheckGlobalAddingPossibilities caches results per template in the session list under
 * "GlobalPossibilites", which FillGlobalAddingPossibilities fills, while
 * CheckGlobalAddingPossibilitiesForAdding computes a fresh result for one template. The remaining
 * helpers map plugin or template names to service descriptions, fetch services and read plugin
 * settings from configuration.
 */
using System;
using System.ServiceModel;
using System.Reflection;
using System.Web.Mvc;
using System.Web;
using System.Web.Routing;
using RouteData = System.Web.Routing.RouteData;
using Selmevik.Web.Plugin.ServiceReferences;
using Selmevik.Web.Plugin.ServiceReferences.CoreAPI;
using Selmevik.Web.Plugin.HCP.Provisioning.Helpers;
using Selmevik.Web.Plugin.HCP.Provisioning.Helpers.ActionTrail;
using Selmevik.Web.Base;
using Selmevik.Web.Base.Configs;
using System.Collections.Generic;
using System.Linq;


namespace Selmevik.Web.Plugin.HCP.Provisioning
{
    /// <summary>
    /// Instances carry the parent service, child service name and account used by CheckEmptySlots;
    /// every other member is static and does not read that state.
    /// </summary>
    public class PackageLimiter
    {

        #region Global Variables
        /// <summary>
        /// Set once by the constructor and passed unchanged to GetChildServiceLimitCount in
        /// CheckEmptySlots.
        /// </summary>
        Selmevik.Web.Plugin.ServiceReferences.CoreAPI.ProvisioningService ParentService;
        string ServiceName;
        string AccountID;
        #endregion

        public PackageLimiter(Selmevik.Web.Plugin.ServiceReferences.CoreAPI.ProvisioningService parentService, string serviceName, string accountID)
        {
            ParentService = parentService;
            AccountID = accountID;
            ServiceName = serviceName;
        }

        /// <summary>
        /// This method will check child services of the parent to see wether it's possible to add anymore into the specific Service
        /// </summary>
        /// <returns></returns>
        public bool CheckEmptySlots()
        {
            // Starts false, so a null or empty limitation array from the API yields false.
            bool HasFreeSlots = false;

            try
            {
                Selmevik.Web.Plugin.ServiceReferences.CoreAPI.ICoreApi connector = Selmevik.Web.Plugin.ServiceReferences.SelmevikServiceChannelManager.GetCoreService();

                Selmevik.Web.Plugin.ServiceReferences.CoreAPI.LimitationByService[] limits = connector.GetChildServiceLimitCount(ParentService, AccountID, ServiceName);

                if (limits != null && limits.Length > 0)
                {
                    foreach (Selmevik.Web.Plugin.ServiceReferences.CoreAPI.LimitationByService limit in limits)
                    {
                        // A null Limitations list counts as free. Otherwise any limitation whose
                        // MaxCount is 0, or whose ExistingCount has reached MaxCount, ends the
                        // loop with false: ExistingCount 3 of MaxCount 3 blocks, while 2 of 3
                        // passes. Without the break, a later entry could set the result back to
                        // true.
                        if (limit.Limitations == null)
                            HasFreeSlots = true;
                        else if (limit.Limitations.Any(ServiceLimit => ServiceLimit.MaxCount == 0 || !(ServiceLimit.ExistingCount < ServiceLimit.MaxCount)))
                        {
                            HasFreeSlots = false;
                            break;
                        }
                        else
                            HasFreeSlots = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // API or channel failures are logged and reported as no free slots instead of
                // being thrown to the caller.
                HostingControlPanelLogger.LogHostingControlPanelException(ex);
                return false;
            }

            // When no entry blocked, this holds the verdict of the last entry processed.
            return HasFreeSlots;
        }

        /// <summary>
        /// This method will check global possibility list for current service to verify the possibility of adding into the service with the package selected
        /// </summary>
        /// <param name="SessionServiceName"></param>
        /// <param name="routeData"></param>
        /// <returns></returns>
        public static GlobalPossibility CheckGlobalAddingPossibilities(string SessionServiceName, RouteValueDictionary routeData)
        {
            // When neither a non-empty accountID route value nor a non-empty session account
            // exists, a default GlobalPossibility is returned without calling the API.
            if (!routeData.ToList().Any(item => item.Key == "accountID" && !string.IsNullOrEmpty(routeData["accountID"].ToString())) &&
               (HttpContext.Current.Session["currentSessionAccount"] == null || HttpContext.Current.Session["currentSessionAccount"].ToString() == string.Empty))
                return new GlobalPossibility();

            // A non-empty accountID value in the route takes precedence over the session account.
            string accountID = string.Copy(!routeData.ToList().Any(item => item.Key == "accountID" && !string.IsNullOrEmpty(routeData["accountID"].ToString())) ? HttpContext.Current.Session["currentSessionAccount"].ToString() : routeData["accountID"].ToString());

            // On a session cache hit, an entry matching this account and template name (compared
            // ignoring case) is returned as is. The core API is therefore queried only the first
            // time a template is requested in the session. Example: a cached entry with AccountID
            // "abc" and ServiceName "MAIL" answers a request for "Mail" on account "ABC".
            if (HttpContext.Current.Session["GlobalPossibilites"] != null && ((List<GlobalPossibility>)HttpContext.Current.Session["GlobalPossibilites"]).Count > 0 &&
               ((List<GlobalPossibility>)HttpContext.Current.Session["GlobalPossibilites"]).Any(item => item.AccountID.ToLower(System.Globalization.CultureInfo.InvariantCulture) == accountID.ToLower(System.Globalization.CultureInfo.InvariantCulture) &&
               item.ServiceName.ToLower(System.Globalization.CultureInfo.InvariantCulture) == SessionServiceName.ToLower(System.Globalization.CultureInfo.InvariantCulture)))
            {
                return ((List<GlobalPossibility>)HttpContext.Current.Session["GlobalPossibilites"]).First(item => item.AccountID.ToLower(System.Globalization.CultureInfo.InvariantCulture) == accountID.ToLower(System.Globalization.CultureInfo.InvariantCulture) &&
                    item.ServiceName.ToLower(System.Globalization.CultureInfo.InvariantCulture) == SessionServiceName.ToLower(System.Globalization.CultureInfo.InvariantCulture));
            }

            // Expands the ServiceTemplates setting into template instances. The out list receives
            // the distinct service names to query.
            List<TemplateServices> TemplateServicesInstanceList = PrepareCheckGlobalAddingPossibilities(routeData, accountID, out List<string> TemplateServicesList);
            // Services listed under AlwaysGlobalServices get account-wide limits even when a
            // package is selected.
            List<string> AlwaysGlobalServices = GetAlwaysGlobalServices(routeData, accountID);

            try
            {
                Selmevik.Web.Plugin.ServiceReferences.CoreAPI.ICoreApi connector = Selmevik.Web.Plugin.ServiceReferences.SelmevikServiceChannelManager.GetCoreService();

                // A selected package narrows the query to that package's adding possibilities;
                // without one, account-wide global possibilities are queried.
                string selectedPackageId = PackageSelectHelper.GetSelectedPackageId(routeData);
                Selmevik.Web.Plugin.ServiceReferences.CoreAPI.LimitationByService[] globalServiceLimitations = null;

                if (!string.IsNullOrEmpty(selectedPackageId))
                {
                    globalServiceLimitations = connector.GetPackageAddingPossibilities(accountID, selectedPackageId, TemplateServicesList.ToArray());
                    // Each always-global service that belongs to a template but is missing from
                    // the package result is fetched globally and appended. Without this,
                    // FillGlobalAddingPossibilities would have no limitation for that service
                    // name. Names are matched exactly, with case.
                    foreach (var alwaysGlobal in AlwaysGlobalServices)
                    {
                        if (TemplateServicesList.Contains(alwaysGlobal) && !(globalServiceLimitations.Any(l => l.ServiceName == alwaysGlobal)))
                        {
                            var glService = connector.GetGlobalAddingPossibilities(accountID, new string[] { alwaysGlobal })
                                .FirstOrDefault(l => l.ServiceName == alwaysGlobal);
                            if (glService != null)
                                globalServiceLimitations = globalServiceLimitations.Concat(new Selmevik.Web.Plugin.ServiceReferences.CoreAPI.LimitationByService[] { glService })
                                    .ToArray();
                        }
                    }
                }
                else
                {
                    globalServiceLimitations = connector.GetGlobalAddingPossibilities(accountID, TemplateServicesList.ToArray());
                }
    

                // Writes the results into the session list; this method's own answer is read back
                // from that list below.
                FillGlobalAddingPossibilities(accountID, globalServiceLimitations, TemplateServicesInstanceList);
            }
            catch (Exception ex)
            {
                HostingControlPanelLogger.LogHostingControlPanelException(ex);
                // On failure the caller receives a result with maxCount 0 for the requested name
                // instead of an exception.
                return new GlobalPossibility() { AccountID = accountID, maxCount = 0, ServiceName = SessionServiceName };
            }

            // Same lookup as the cache check. It finds an entry because
            // FillGlobalAddingPossibilities stores entries under the upper-cased template
            // identifiers, which match SessionServiceName when it names a configured template.
            if (HttpContext.Current.Session["GlobalPossibilites"] != null && ((List<GlobalPossibility>)HttpContext.Current.Session["GlobalPossibilites"]).Count > 0 &&
                          ((List<GlobalPossibility>)HttpContext.Current.Session["GlobalPossibilites"]).Any(item => item.AccountID.ToLower(System.Globalization.CultureInfo.InvariantCulture) == accountID.ToLower(System.Globalization.CultureInfo.InvariantCulture) &&
                          item.ServiceName.ToLower(System.Globalization.CultureInfo.InvariantCulture) == SessionServiceName.ToLower(System.Globalization.CultureInfo.InvariantCulture)))
            {
                return ((List<GlobalPossibility>)HttpContext.Current.Session["GlobalPossibilites"]).First(item => item.AccountID.ToLower(System.Globalization.CultureInfo.InvariantCulture) == accountID.ToLower(System.Globalization.CultureInfo.InvariantCulture) &&
                    item.ServiceName.ToLower(System.Globalization.CultureInfo.InvariantCulture) == SessionServiceName.ToLower(System.Globalization.CultureInfo.InvariantCulture));
            }

            // Reached when no session entry exists for this account and name after filling, for
            // example when SessionServiceName is not a configured template identifier.
            return new GlobalPossibility() { AccountID = accountID, maxCount = 0, ServiceName = SessionServiceName };
        }


        /// <summary>
        /// This method will Fill Services Global Adding Possibility List
        /// </summary>
        /// <param name="accountID"></param>
        /// <param name="globalServiceLimitations"></param>
        /// <param name="TemplateServicesInstanceList"></param>
        public static void FillGlobalAddingPossibilities(string accountID, Selmevik.Web.Plugin.ServiceReferences.CoreAPI.LimitationByService[] globalServiceLimitations, List<TemplateServices> TemplateServicesInstanceList)
        {
            // Each limitation is matched against every template whose service names contain it. A
            // service shared by two templates therefore updates both template entries.
            if (globalServiceLimitations != null && globalServiceLimitations.Length > 0)
            {
                foreach (Selmevik.Web.Plugin.ServiceReferences.CoreAPI.LimitationByService serviceLimit in globalServiceLimitations)
                {
                    foreach (TemplateServices serviceInstance in TemplateServicesInstanceList)
                    {
                        if (serviceInstance.ServiceName.Distinct().Any(svcitem => svcitem.ToLower(System.Globalization.CultureInfo.InvariantCulture) == serviceLimit.ServiceName.ToLower(System.Globalization.CultureInfo.InvariantCulture)))
                        {
                            // Entries are keyed by the template Identifier, not by the service
                            // name. They start as not possible with maxCount 0, and keep that
                            // default when every limitation has a MaxCount of 0 or less.
                            GlobalPossibility tempInstance = new GlobalPossibility() { AccountID = accountID, ServiceName = serviceInstance.Identifier, maxCount = 0, isPossible = false };

                            // A null Limitations list means no limit and is stored as maxCount -1.
                            if (serviceLimit.Limitations == null)
                            {
                                tempInstance.isPossible = true;
                                tempInstance.maxCount = -1;
                            }
                            else if (serviceLimit.Limitations.Any(limit => limit.MaxCount > 0))
                            {
                                tempInstance.isPossible = true;
                                // Sums only the positive MaxCount values and ignores
                                // ExistingCount: MaxCounts 5, 0 and 3 give 8. A sum of exactly
                                // 32767 is stored as -1, the same unlimited marker used for a null
                                // list.
                                tempInstance.maxCount = serviceLimit.Limitations.Where(l => l.MaxCount > 0).Sum(l => l.MaxCount);
                                tempInstance.maxCount = tempInstance.maxCount == 32767 ? -1 : tempInstance.maxCount;
                            }

                            // An existing entry for the same account and identifier is overwritten
                            // only by a possible result. A blocked service in a template therefore
                            // never downgrades an entry that another service made possible, and
                            // among several possible services the last one processed sets
                            // maxCount.
                            if (HttpContext.Current.Session["GlobalPossibilites"] != null && ((List<GlobalPossibility>)HttpContext.Current.Session["GlobalPossibilites"]).Count > 0 &&
                                ((List<GlobalPossibility>)HttpContext.Current.Session["GlobalPossibilites"]).Any(item => item.AccountID.ToLower(System.Globalization.CultureInfo.InvariantCulture) == accountID.ToLower(System.Globalization.CultureInfo.InvariantCulture) &&
                                item.ServiceName.ToLower(System.Globalization.CultureInfo.InvariantCulture) == tempInstance.ServiceName.ToLower(System.Globalization.CultureInfo.InvariantCulture)))
                            {
                                if (tempInstance.isPossible)
                                {
                                    // The cached object is updated in place, so the list already
                                    // held in the session reflects the change without being stored
                                    // again.
                                    GlobalPossibility tempGlobalPossibilityItem = ((List<GlobalPossibility>)HttpContext.Current.Session["GlobalPossibilites"]).First(item => item.AccountID.ToLower(System.Globalization.CultureInfo.InvariantCulture) == accountID.ToLower(System.Globalization.CultureInfo.InvariantCulture) &&
                                        item.ServiceName.ToLower(System.Globalization.CultureInfo.InvariantCulture) == tempInstance.ServiceName.ToLower(System.Globalization.CultureInfo.InvariantCulture));

                                    tempGlobalPossibilityItem.isPossible = tempInstance.isPossible;
                                    tempGlobalPossibilityItem.maxCount = tempInstance.maxCount;
                                }
                            }
                            else
                            {
                                // The first entry stored in the session creates the list.
                                if (HttpContext.Current.Session["GlobalPossibilites"] != null)
                                {
                                    ((List<GlobalPossibility>)HttpContext.Current.Session["GlobalPossibilites"]).Add(tempInstance);
                                }
                                else
                                {
                                    HttpContext.Current.Session["GlobalPossibilites"] = new List<GlobalPossibility>() { tempInstance };
                                }
                            }
                        }
                    }
                }
            }

            // Every template identifier gets an entry, with maxCount 0 when missing, even if the
            // API returned no limitation for its services. Later lookups by identifier then find a
            // result.
            if (HttpContext.Current.Session["GlobalPossibilites"] != null)
            {
                List<GlobalPossibility> tempGlobalAddingPossibilities = ((List<GlobalPossibility>)HttpContext.Current.Session["GlobalPossibilites"]);

                foreach (TemplateServices serviceInstance in TemplateServicesInstanceList)
                {
                    if (!tempGlobalAddingPossibilities.Any(item => item.ServiceName.ToUpper() == serviceInstance.Identifier.ToUpper()))
                    {
                        tempGlobalAddingPossibilities.Add(new GlobalPossibility()
                        {
                            AccountID = accountID,
                            maxCount = 0,
                            ServiceName = serviceInstance.Identifier
                        });
                    }
                }

                HttpContext.Current.Session["GlobalPossibilites"] = tempGlobalAddingPossibilities;
            }
            else
            {
                // The session list was never created, which happens when there were no limitations
                // or none matched a template. Every identifier then gets a zero entry.
                List<GlobalPossibility> tempGlobalAddingPossibilities = new List<GlobalPossibility>();

                foreach (TemplateServices serviceInstance in TemplateServicesInstanceList)
                {
                    tempGlobalAddingPossibilities.Add(new GlobalPossibility()
                    {
                        AccountID = accountID,
                        maxCount = 0,
                        ServiceName = serviceInstance.Identifier
                    });
                }

                HttpContext.Current.Session["GlobalPossibilites"] = tempGlobalAddingPossibilities;
            }
        }

        /// <summary>
        /// This method will prepare the list of Template services to be verified for Global Adding Possibility
        /// </summary>
        /// <param name="routeData"></param>
        /// <param name="accountID"></param>
        /// <param name="TemplateServicesList"></param>
        /// <returns></returns>
        public static List<TemplateServices> PrepareCheckGlobalAddingPossibilities(RouteValueDictionary routeData, string accountID, out List<string> TemplateServicesList)
        {
            // The out list is assigned first, so callers receive a non-null list that is empty
            // when no templates are configured.
            TemplateServicesList = new List<string>();

            PluginSetting ServiceTemplateSettings = FetchPluginParameterFromConfig("ServiceTemplates", false) as PluginSetting;
            List<TemplateServices> TemplateServicesInstanceList = new List<TemplateServices>();

            // Each custom attribute is one template: its Name becomes the upper-cased Identifier
            // and its Value is a comma-separated list of service names. Example: Name "Mail" with
            // Value "Svc A , Svc B" gives Identifier "MAIL" with the trimmed names "Svc A" and
            // "Svc B".
            if (ServiceTemplateSettings != null && ServiceTemplateSettings.PluginSettingCustomAttributeList != null && ServiceTemplateSettings.PluginSettingCustomAttributeList.Count > 0)
            {
                foreach (PluginSettingCustomAttribute configAttrib in ServiceTemplateSettings.PluginSettingCustomAttributeList)
                {
                    List<string> serviceNames = new List<string>();
                    // An empty Value leaves the template with no services. Empty items between
                    // commas are kept as empty strings after trimming.
                    if (!string.IsNullOrEmpty(configAttrib.Value))
                    {
                        serviceNames = configAttrib.Value.Split(new char[] { ',' }).ToList();
                        serviceNames = serviceNames.Select(x => x.Trim()).ToList();
                    }
                    TemplateServicesInstanceList.Add(new TemplateServices()
                    {
                        Identifier = configAttrib.Name.ToUpper(),
                        TemplateDictionary = FetchServicesDescriptionsBasedOnNames(serviceNames, routeData, accountID)
                    });
                }
            }

            foreach (TemplateServices serviceInstance in TemplateServicesInstanceList)
            {
                // ServiceName is read only after FillServiceNames has been called on the instance.
                serviceInstance.FillServiceNames();
                foreach (string serviceNameItem in serviceInstance.ServiceName)
                {
                    // Collects each service name once across all templates, compared exactly with
                    // case.
                    if (!TemplateServicesList.Any(itm => itm == serviceNameItem))
                    {
                        TemplateServicesList.Add(serviceNameItem);
                    }
                }
            }

            return TemplateServicesInstanceList;
        }


        /// <summary>
        /// This method will fetch overridden provisioning services to be added without package limitations
        /// </summary>
        /// <param name="routeData"></param>
        /// <param name="accountID"></param>
        /// <returns></returns>
        public static List<string> GetAlwaysGlobalServices(RouteValueDictionary routeData, string accountID)
        {
            var servicesList = new List<string>();

            // Each attribute Value is taken whole, without splitting or trimming. It is later
            // matched against template service names with exact, case-sensitive comparisons.
            PluginSetting alwaysGlobalSettings = FetchPluginParameterFromConfig("AlwaysGlobalServices", false) as PluginSetting;
            if (alwaysGlobalSettings != null && alwaysGlobalSettings.PluginSettingCustomAttributeList != null && alwaysGlobalSettings.PluginSettingCustomAttributeList.Count > 0)
            {
                foreach (PluginSettingCustomAttribute alwaysGlobal in alwaysGlobalSettings.PluginSettingCustomAttributeList)
                {
                    servicesList.Add(alwaysGlobal.Value);
                }
            }

            // Empty when the setting is missing or has no attributes.
            return servicesList;
        }

        /// <summary>
        /// This method will check global possibility list for current service in order to verify the global adding of this provisioning service
        /// </summary>
        /// <param name="SessionServiceName"></param>
        /// <param name="routeData"></param>
        /// <returns></returns>
        public static GlobalPossibility CheckGlobalAddingPossibilitiesForAdding(string SessionServiceName, RouteValueDictionary routeData)
        {
            // Uses the same account resolution as CheckGlobalAddingPossibilities: with no route or
            // session account, a default result is returned without calling the API.
            if (!routeData.ToList().Any(item => item.Key == "accountID" && !string.IsNullOrEmpty(routeData["accountID"].ToString())) &&
                (HttpContext.Current.Session["currentSessionAccount"] == null || HttpContext.Current.Session["currentSessionAccount"].ToString() == string.Empty))
            {
                return new GlobalPossibility();
            }

            string accountID = string.Copy(!routeData.ToList().Any(item => item.Key == "accountID" && !string.IsNullOrEmpty(routeData["accountID"].ToString())) ? HttpContext.Current.Session["currentSessionAccount"].ToString() : routeData["accountID"].ToString());

            // Starts at maxCount -1 and is forced to 0 at the end if nothing was possible. Unlike
            // CheckGlobalAddingPossibilities, this result is computed fresh and is never read from
            // or written to the session list.
            GlobalPossibility currentGlobalPossibility = new GlobalPossibility();
            currentGlobalPossibility.AccountID = accountID;
            currentGlobalPossibility.ServiceName = SessionServiceName;
            currentGlobalPossibility.maxCount = -1;

            Dictionary<string, SelmevikServices> TemplateServicesDesciptionsDictionary = new Dictionary<string, SelmevikServices>();
            List<string> ServiceArray = new List<string>();

            PluginSetting ServiceTemplateSettingsCollection = FetchPluginParameterFromConfig("ServiceTemplates", false) as PluginSetting;
            // Only the first template whose Name equals SessionServiceName, ignoring case, is
            // used. With no match, the service list stays empty.
            if (ServiceTemplateSettingsCollection != null && ServiceTemplateSettingsCollection.PluginSettingCustomAttributeList != null && ServiceTemplateSettingsCollection.PluginSettingCustomAttributeList.Count > 0)
            {
                foreach (PluginSettingCustomAttribute configAttrib in ServiceTemplateSettingsCollection.PluginSettingCustomAttributeList)
                {
                    if (SessionServiceName.ToUpper() == configAttrib.Name.ToUpper())
                    {
                        List<string> serviceNames = new List<string>();
                        if (!string.IsNullOrEmpty(configAttrib.Value))
                        {
                            serviceNames = configAttrib.Value.Split(new char[] { ',' }).ToList();
                            serviceNames = serviceNames.Select(x => x.Trim()).ToList();
                        }
                        TemplateServicesDesciptionsDictionary = FetchServicesDescriptionsBasedOnNames(serviceNames, routeData, accountID);
                        break;
                    }
                }
            }

            foreach (KeyValuePair<string, SelmevikServices> TemplateServiceDictionaryItem in TemplateServicesDesciptionsDictionary)
            {
                // ServiceArray may repeat a name when two descriptions share one, so the API calls
                // below pass it through Distinct.
                ServiceArray.Add(TemplateServiceDictionaryItem.Value.ServiceName);
            }

            try
            {
                Selmevik.Web.Plugin.ServiceReferences.CoreAPI.ICoreApi connector = Selmevik.Web.Plugin.ServiceReferences.SelmevikServiceChannelManager.GetCoreService();

                string selectedPackageId = PackageSelectHelper.GetSelectedPackageId(routeData);
                Selmevik.Web.Plugin.ServiceReferences.CoreAPI.LimitationByService[] globalServiceLimitations = null;
                List<string> AlwaysGlobalServices = GetAlwaysGlobalServices(routeData, accountID);

                // Uses the same package versus global branching as CheckGlobalAddingPossibilities,
                // including the always-global top-up.
                if (!string.IsNullOrEmpty(selectedPackageId))
                {
                    globalServiceLimitations = connector.GetPackageAddingPossibilities(accountID, selectedPackageId, ServiceArray.Distinct().ToArray());

                    foreach (var alwaysGlobal in AlwaysGlobalServices)
                    {
                        if (ServiceArray.Contains(alwaysGlobal) && !(globalServiceLimitations.Any(l => l.ServiceName == alwaysGlobal)))
                        {
                            var glService = connector.GetGlobalAddingPossibilities(accountID, new string[] { alwaysGlobal })
                                .FirstOrDefault(l => l.ServiceName == alwaysGlobal);
                            if (glService != null)
                                globalServiceLimitations = globalServiceLimitations.Concat(new Selmevik.Web.Plugin.ServiceReferences.CoreAPI.LimitationByService[] { glService })
                                .ToArray();
                        }
                    }
                }
                else
                {
                    globalServiceLimitations = connector.GetGlobalAddingPossibilities(accountID, ServiceArray.Distinct().ToArray());
                }

                //Check for global possibility, fill GlobalPossibility object maxCount, to return the real max number that can be added globally
                if (globalServiceLimitations != null && globalServiceLimitations.Length > 0)
                {
                    foreach (Selmevik.Web.Plugin.ServiceReferences.CoreAPI.LimitationByService serviceLimit in globalServiceLimitations)
                    {
                        // Unlike FillGlobalAddingPossibilities, this check compares against
                        // ExistingCount. A service passes when its limitations are null or every
                        // limitation still has room, and one passing service makes the whole
                        // result possible.
                        if (serviceLimit.Limitations == null)
                        {
                            if (!currentGlobalPossibility.isPossible)
                                currentGlobalPossibility.isPossible = true;
                        }
                        else if (serviceLimit.Limitations.All(limit => limit.MaxCount > limit.ExistingCount))
                        {
                            if (!currentGlobalPossibility.isPossible)
                                currentGlobalPossibility.isPossible = true;

                            foreach (var limit in serviceLimit.Limitations)
                            {
                                // Keeps the smallest MaxCount over all passing limitations, and a
                                // value below 1, including the initial -1, is always replaced.
                                // Example: MaxCounts 10 then 4 give 10 and then 4. A null
                                // Limitations entry leaves maxCount unchanged, so -1 survives when
                                // only such entries pass.
                                if (currentGlobalPossibility.maxCount < 1 || currentGlobalPossibility.maxCount > limit.MaxCount)
                                {
                                    currentGlobalPossibility.maxCount = limit.MaxCount;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                HostingControlPanelLogger.LogHostingControlPanelException(ex);
                // On an exception, a not-possible result with maxCount 0 is returned.
                return new GlobalPossibility() { AccountID = accountID, maxCount = 0, ServiceName = SessionServiceName };
            }


            // Blocked results report maxCount 0, whatever the loop left behind.
            if (!currentGlobalPossibility.isPossible)
            {
                currentGlobalPossibility.maxCount = 0;
            }

            return currentGlobalPossibility;
        }

        /// <summary>
        /// This method will fetch the list of Selmevik services based on Names
        /// </summary>
        /// <param name="serviceNames"></param>
        /// <param name="routeData"></param>
        /// <returns></returns>
        public static Dictionary<string, Selmevik.Web.Plugin.ServiceReferences.CoreAPI.ProvisioningService[]> FetchAvailableServicesBasedOnProvisioningDescriptionName(string[] serviceNames, RouteData routeData)
        {
            Dictionary<string, Selmevik.Web.Plugin.ServiceReferences.CoreAPI.ProvisioningService[]> returnCollection = new Dictionary<string, ProvisioningService[]>();

            Selmevik.Web.Plugin.ServiceReferences.CoreAPI.ICoreApi connector = Selmevik.Web.Plugin.ServiceReferences.SelmevikServiceChannelManager.GetCoreService();
            List<Selmevik.Web.Plugin.ServiceReferences.CoreAPI.ServiceSearchCriteria> serviceSearchCriteriaList = new List<ServiceSearchCriteria>();

            // routeData must hold accountID, controller and action in Values and area in
            // DataTokens. A missing key yields null, and the ToString calls then throw.
            string FetchedProvisioningDescriptionID = SelmevikServicesManager.FetchProvisioningDescriptionID(routeData.Values["accountID"].ToString());

            foreach (string serviceName in serviceNames)
            {
                // Each requested name is resolved to a service description for this account's
                // provisioning description, route area, controller and action.
                SelmevikServices FetchedServiceDescription = SelmevikServicesManager.FetchServiceData(serviceName, FetchedProvisioningDescriptionID, routeData.DataTokens["area"].ToString(), routeData.Values["controller"].ToString(), routeData.Values["action"].ToString());

                // Only the ServiceName of these criteria is used below.
                serviceSearchCriteriaList.Add(new ServiceSearchCriteria()
                {
                    ServiceName = FetchedServiceDescription.ServiceName,
                    ParentService = null,
                    ServicePath = FetchedServiceDescription.Path
                });
            }

            // A single lookup covers all distinct service names instead of one call per name.
            ProvisioningService[] fetcheservicesList = ProvisioningServicesFetcher.FindServicesByServiceNamesWrapper(routeData.Values["accountID"].ToString(), serviceSearchCriteriaList.Select(item => item.ServiceName).ToList().Distinct().ToArray());

            foreach (string serviceName in serviceNames)
            {
                // The description is fetched a second time here to get the service name to filter
                // on.
                SelmevikServices FetchedServiceDescription = SelmevikServicesManager.FetchServiceData(serviceName, FetchedProvisioningDescriptionID, routeData.DataTokens["area"].ToString(), routeData.Values["controller"].ToString(), routeData.Values["action"].ToString());
                // Results are keyed by the requested name: services are matched by name ignoring
                // case, then narrowed to the selected package. A repeated requested name
                // overwrites its earlier entry instead of throwing.
                returnCollection[serviceName] = PackageSelectHelper.FilterServicesToSelectedPackage(routeData, fetcheservicesList.Where(svc => svc.name.ToLower(System.Globalization.CultureInfo.InvariantCulture) == FetchedServiceDescription.ServiceName.ToLower(System.Globalization.CultureInfo.InvariantCulture)).ToArray());
            }

            return returnCollection;
        }


        /// <summary>
        /// This method will fetch services associated with Databases Plugin
        /// </summary>
        /// <param name="routeData"></param>
        /// <returns></returns>
        public static Dictionary<string, SelmevikServices> FetchDatabasesServicesDescriptions(RouteData routeData)
        {
            string FetchedProvisioningDescriptionID = SelmevikServicesManager.FetchProvisioningDescriptionID(routeData.Values["accountID"].ToString());

            // Fixed upper-case keys map to description names. The DATABASES case of
            // FetchPluginServicesDescriptions builds the same four entries.
            Dictionary<string, SelmevikServices> ReturnServicesCollection = new Dictionary<string, SelmevikServices>()
            {
                { "MYSQL", SelmevikServicesManager.FetchServiceData("MySQL Database Complex Service", FetchedProvisioningDescriptionID, routeData.DataTokens["area"].ToString(), routeData.Values["controller"].ToString(), routeData.Values["action"].ToString()) },
                { "MYSQL USER", SelmevikServicesManager.FetchServiceData("MySql Account Complex service", FetchedProvisioningDescriptionID, routeData.DataTokens["area"].ToString(), routeData.Values["controller"].ToString(), routeData.Values["action"].ToString()) },
                { "MSSQL", SelmevikServicesManager.FetchServiceData("MS SQL Database Complex Service", FetchedProvisioningDescriptionID, routeData.DataTokens["area"].ToString(), routeData.Values["controller"].ToString(), routeData.Values["action"].ToString()) },
                { "MSSQL USER", SelmevikServicesManager.FetchServiceData("MS SQL Account Complex service", FetchedProvisioningDescriptionID, routeData.DataTokens["area"].ToString(), routeData.Values["controller"].ToString(), routeData.Values["action"].ToString()) }
            };

            return ReturnServicesCollection;
        }

        /// <summary>
        /// This method will fetch services associated with a specific Plugin
        /// </summary>
        /// <param name="pluginName"></param>
        /// <param name="routeData"></param>
        /// <returns></returns>
        public static Dictionary<string, SelmevikServices> FetchPluginServicesDescriptions(string pluginName, RouteData routeData)
        {
            string FetchedProvisioningDescriptionID = SelmevikServicesManager.FetchProvisioningDescriptionID(routeData.Values["accountID"].ToString());

            Dictionary<string, SelmevikServices> ReturnServicesCollection = new Dictionary<string, SelmevikServices>();

            // Plugin names are matched ignoring case. An unknown name returns an empty dictionary,
            // although the provisioning description ID has still been fetched.
            switch (pluginName.ToUpper())
            {
                case ("FILES"):
                    ReturnServicesCollection = new Dictionary<string, SelmevikServices>()
                    {
                        { "FTP ACCOUNT", SelmevikServicesManager.FetchServiceData("FtpAccount Complex Service", FetchedProvisioningDescriptionID, routeData.DataTokens["area"].ToString(), routeData.Values["controller"].ToString(), routeData.Values["action"].ToString()) },
                        { "SSH ACCOUNT", SelmevikServicesManager.FetchServiceData("SSHAccount Complex Service", FetchedProvisioningDescriptionID, routeData.DataTokens["area"].ToString(), routeData.Values["controller"].ToString(), routeData.Values["action"].ToString()) }
                    };
                    break;
                case ("DATABASES"):
                    ReturnServicesCollection = new Dictionary<string, SelmevikServices>() {
                        { "MYSQL", SelmevikServicesManager.FetchServiceData("MySQL Database Complex Service", FetchedProvisioningDescriptionID, routeData.DataTokens["area"].ToString(), routeData.Values["controller"].ToString(), routeData.Values["action"].ToString()) },
                        { "MYSQL USER", SelmevikServicesManager.FetchServiceData("MySql Account Complex service", FetchedProvisioningDescriptionID, routeData.DataTokens["area"].ToString(), routeData.Values["controller"].ToString(), routeData.Values["action"].ToString()) },
                        { "MSSQL", SelmevikServicesManager.FetchServiceData("MS SQL Database Complex Service", FetchedProvisioningDescriptionID, routeData.DataTokens["area"].ToString(), routeData.Values["controller"].ToString(), routeData.Values["action"].ToString()) }, 
                        { "MSSQL USER", SelmevikServicesManager.FetchServiceData("MS SQL Account Complex service", FetchedProvisioningDescriptionID, routeData.DataTokens["area"].ToString(), routeData.Values["controller"].ToString(), routeData.Values["action"].ToString()) }
                    };
                    break;
                case ("ADVANCED WEBSITE SETTINGS"):
                    ReturnServicesCollection = new Dictionary<string, SelmevikServices>()
                    {
                        { "VIRTUAL DIRECTORY", SelmevikServicesManager.FetchServiceData("WebSite Virtual Directory Simple Service", FetchedProvisioningDescriptionID, routeData.DataTokens["area"].ToString(), routeData.Values["controller"].ToString(), routeData.Values["action"].ToString()) },
                        { "ALIAS VIRTUAL DIRECTORY", SelmevikServicesManager.FetchServiceData("WebSite Alias Virtual Directory Simple Service", FetchedProvisioningDescriptionID, routeData.DataTokens["area"].ToString(), routeData.Values["controller"].ToString(), routeData.Values["action"].ToString()) }
                    };
                    break;
                case ("WEBSITE"):
                    ReturnServicesCollection = new Dictionary<string, SelmevikServices>()
                    {
                        { "IIS PROTECTED FOLDER", SelmevikServicesManager.FetchServiceData("IIS WebSite Protected Folder Simple Service", FetchedProvisioningDescriptionID, routeData.DataTokens["area"].ToString(), routeData.Values["controller"].ToString(), routeData.Values["action"].ToString()) },
                        { "LITESPEED PROTECTED FOLDER", SelmevikServicesManager.FetchServiceData("Litespeed WebSite Protected Folder Simple Service", FetchedProvisioningDescriptionID, routeData.DataTokens["area"].ToString(), routeData.Values["controller"].ToString(), routeData.Values["action"].ToString()) },
                        { "IIS PROTECTED FOLDER USER", SelmevikServicesManager.FetchServiceData("IIS WebSite Protected Folder User Simple Service", FetchedProvisioningDescriptionID, routeData.DataTokens["area"].ToString(), routeData.Values["controller"].ToString(), routeData.Values["action"].ToString()) },
                        { "LITESPEED PROTECTED FOLDER USER", SelmevikServicesManager.FetchServiceData("Litespeed WebSite Protected Folder User Simple Service", FetchedProvisioningDescriptionID, routeData.DataTokens["area"].ToString(), routeData.Values["controller"].ToString(), routeData.Values["action"].ToString()) },
                        { "IIS ERROR PAGE", SelmevikServicesManager.FetchServiceData("IIS Website Error Page Simple Service", FetchedProvisioningDescriptionID, routeData.DataTokens["area"].ToString(), routeData.Values["controller"].ToString(), routeData.Values["action"].ToString()) },
                        { "LITESPEED ERROR PAGE", SelmevikServicesManager.FetchServiceData("Litespeed Website Error Page Simple Service", FetchedProvisioningDescriptionID, routeData.DataTokens["area"].ToString(), routeData.Values["controller"].ToString(), routeData.Values["action"].ToString()) },
                        { "IIS STATS", SelmevikServicesManager.FetchServiceData("IIS Website AwStats Complex Service", FetchedProvisioningDescriptionID, routeData.DataTokens["area"].ToString(), routeData.Values["controller"].ToString(), routeData.Values["action"].ToString()) },
                        { "LITESPEED STATS", SelmevikServicesManager.FetchServiceData("Litespeed Website AwStats Complex Service", FetchedProvisioningDescriptionID, routeData.DataTokens["area"].ToString(), routeData.Values["controller"].ToString(), routeData.Values["action"].ToString()) }
                    };
                    break;
            }

            return ReturnServicesCollection;
        }


        /// <summary>
        /// This method will fetch services associated to custom Collections
        /// </summary>
        /// <param name="serviceNames"></param>
        /// <param name="routeData"></param>
        /// <param name="accountID"></param>
        /// <returns></returns>
        public static Dictionary<string, SelmevikServices> FetchServicesDescriptionsBasedOnNames(List<string> serviceNames, RouteValueDictionary routeData, string accountID)
        {
            // The provisioning description is resolved from the accountID argument; routeData
            // plays no part in the lookup.
            string FetchedProvisioningDescriptionID = SelmevikServicesManager.FetchProvisioningDescriptionID(accountID);
            Dictionary<string, SelmevikServices> ReturnServicesCollection = new Dictionary<string, SelmevikServices>();

            // Uses Dictionary.Add, so a service name repeated in the list throws an
            // ArgumentException. This reaches callers such as
            // PrepareCheckGlobalAddingPossibilities when a template lists a name twice.
            foreach (var serviceName in serviceNames)
            {
                ReturnServicesCollection.Add(serviceName, SelmevikServicesManager.FetchServiceData(serviceName, FetchedProvisioningDescriptionID));
            }

            return ReturnServicesCollection;
        }


        /// <summary>
        /// This method will fetch a ProvisioningService by it's unique Selmevik ID
        /// </summary>
        /// <param name="serviceID"></param>
        /// <param name="accountID"></param>
        /// <returns></returns>
        public static Selmevik.Web.Plugin.ServiceReferences.CoreAPI.ProvisioningService FetchServiceByID(string serviceID, string accountID)
        {
            Selmevik.Web.Plugin.ServiceReferences.CoreAPI.ProvisioningService ServiceByID = null;

            try
            {
                Selmevik.Web.Plugin.ServiceReferences.CoreAPI.ICoreApi connector = Selmevik.Web.Plugin.ServiceReferences.SelmevikServiceChannelManager.GetCoreService();

                ServiceByID = connector.GetServiceById(serviceID, accountID);
            }
            catch (Exception ex)
            {
                // Failures are logged and the method returns null, so callers must handle a null
                // service.
                HostingControlPanelLogger.LogHostingControlPanelException(ex);
            }

            return ServiceByID;
        }

        /// <summary>
        /// This method will fetch a distinct list of Service Names to be used in Core API calls
        /// </summary>
        /// <param name="dictionary"></param>
        /// <returns></returns>
        public static List<string> FetchDistinctServices(Dictionary<string, SelmevikServices> dictionary)
        {
            List<string> returnList = new List<string>();

            foreach (KeyValuePair<string, SelmevikServices> item in dictionary)
            {
                // Entries with a null description or an empty service name are skipped. Duplicates
                // are removed with exact, case-sensitive comparison.
                if (item.Value != null && !string.IsNullOrEmpty(item.Value.ServiceName))
                {
                    returnList.Add(item.Value.ServiceName);
                }
            }

            return returnList.Distinct().ToList();
        }

        /// <summary>
        /// This method will fetch a certain plugin parameter value from config file
        /// </summary>
        /// <param name="pluginParameterName"></param>
        /// <returns></returns>
        public static object FetchPluginParameterFromConfig(string pluginParameterName, bool fetchValueOnly)
        {
            // Settings are looked up against this assembly's CodeBase location. Callers that pass
            // false cast the result with as, so any other type becomes null and is treated as not
            // configured.
            return PluginSettingsFetcher.FetchSetting(pluginParameterName, Assembly.GetExecutingAssembly().CodeBase, fetchValueOnly);
        }

    }
}
