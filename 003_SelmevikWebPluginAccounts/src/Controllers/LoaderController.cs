/*
 * Loads an account's dashboard data in one asynchronous MVC action and keeps it in session.
 * IndexAsync starts four service calls together: package or global adding possibilities, a service
 * search for meter statistics, a per-account service count, and the current user. Each call's end
 * callback writes its result, and the query list it belongs to, into AsyncManager.Parameters under
 * fixed string keys. Once every registered task has finished, the framework calls IndexCompleted.
 * It reads those keys, lets PackageLimiter and MeterManager fill the query lists from the results,
 * and stores the lists and user properties in Session. The JSON response carries only true, so the
 * data reaches later requests through the session.
 */
namespace Selmevik.Web.Plugin.Accounts.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web;
    using System.Web.Mvc;
    using System.Web.Security;
    using Selmevik.Web.Plugin.Accounts.Helpers;
    using Selmevik.Web.Plugin.ServiceReferences.CoreAPI;
    using Microsoft.Web.Mvc;
    using Selmevik.Web.Plugin.ServiceReferences.UserAPI;
    using Selmevik.Web.Plugin.ServiceReferences;
    using Selmevik.Web.Plugin.HCP.Provisioning;
    using Selmevik.Web.Plugin.Meter.Models;
    using Selmevik.Web.Plugin.HCP.Provisioning.ActionFilterAttributes;
    using Selmevik.Web.Base.ActionFilters;
    using Selmevik.Web.Plugin.HCP.Provisioning.Helpers;

    /// <summary>
    /// Authorize limits both actions to signed-in users, whose identity name IndexAsync passes to
    /// GetUser.
    /// </summary>
    [HCPHandleError(Order = 1)]
    [SelmevikServiceChannel(Order = 2)]
    [HCPInitialization(Order = 3)]
    [System.Web.Mvc.Authorize]
    [Internationalization(Order = 4)]
    [CompressResponse(Order = 5)]
    public class LoaderController : AsyncController
    {
        /// <summary>
        /// Index page.
        /// </summary>
        /// <returns></returns>
        public ActionResult IndexCompleted()
        {
            // For Mono, whose MVC runs this on a thread without the request that the helpers and filters read.
            System.Web.HttpContext.Current = HttpContext.ApplicationInstance.Context;
            // Both adding-possibility keys are written by whichever of the two package or global
            // tasks IndexAsync registered, so this code works the same for either.
            CoreAPI.LimitationByService[] globalAddingPossibilities = AsyncManager.Parameters["globalAddingPossibilities"] as CoreAPI.LimitationByService[];
            List<TemplateServices> globalAddingPossibilitiesArray = AsyncManager.Parameters["globalAddingPossibilitiesArray"] as List<TemplateServices>;

            // The route must carry accountID, since ToString is called on it. The TemplateServices
            // list built in IndexAsync comes back here through Parameters and is filled from the
            // core result.
            PackageLimiter.FillGlobalAddingPossibilities(RouteData.Values["accountID"].ToString(), globalAddingPossibilities, globalAddingPossibilitiesArray);

            CoreAPI.ProvisioningService[] servicesForAccount = AsyncManager.Parameters["servicesForAccount"] as CoreAPI.ProvisioningService[];
            List<MeterManagerItem> servicesForAccountArray = AsyncManager.Parameters["servicesForAccountArray"] as List<MeterManagerItem>;
            // The list handed over is the same instance built in IndexAsync, so the session keeps
            // whatever MeterManager set on its items.
            MeterManager.FillMeterStatistics(servicesForAccountArray, servicesForAccount);
            Session["MeterStats"] = servicesForAccountArray;

            Dictionary<string, int> numberOfServicesForAccount = AsyncManager.Parameters["numberOfServicesForAccount"] as Dictionary<string, int>;
            List<MeterManagerItem> numberOfServicesForAccountArray = AsyncManager.Parameters["numberOfServicesForAccountArray"] as List<MeterManagerItem>;
            // This is the second, separate list of query items, so filling it does not touch the
            // items stored under "MeterStats".
            MeterManager.FillMeterStatisticsNumbers(numberOfServicesForAccountArray, numberOfServicesForAccount);

            Session["MeterStatsNumbers"] = numberOfServicesForAccountArray;

            // If the user task left no value, the action ends here. The two meter lists are
            // already in session; only UserProperties is skipped.
            if (!AsyncManager.Parameters.ContainsKey("userFromUserAPI")) return Json(true);
            var userFromUserAPI = AsyncManager.Parameters["userFromUserAPI"] as SelmevikUser;
            // A null user, or a value of another type, leaves any earlier UserProperties in
            // session unchanged.
            if (userFromUserAPI != null) {
                Session["UserProperties"] = userFromUserAPI.IdentityProperties;
            }
            // Every path returns the same JSON true. Callers learn only that loading finished and
            // read the data from session.
            return Json(true);
        }

        /// <summary>
        /// Every task registered here starts right away, and IndexCompleted waits for all of them.
        /// A new task needs its end callback to write a Parameters key that IndexCompleted reads.
        /// </summary>
        public void IndexAsync()
        {
            // For Mono, whose WCF client does not carry concurrent calls on one channel: each core call below has its own.
            var coreService = SelmevikServiceChannelManager.GetCoreService();
            var statisticsCoreService = SelmevikServiceChannelManager.GetCoreService(false);
            var numbersCoreService = SelmevikServiceChannelManager.GetCoreService(false);

            var templateServicesList = new List<string>();
            // Returns the TemplateServices objects and, through the out parameter, their names.
            // The names go to the core call as an array, and the objects are handed on to
            // IndexCompleted.
            List<TemplateServices> templateServicesInstanceList = PackageLimiter.PrepareCheckGlobalAddingPossibilities(RouteData.Values, RouteData.Values["accountID"].ToString(), out templateServicesList);

            // A selected package switches to the package-scoped query, and an empty one falls back
            // to the global query. Both write the same two keys.
            string selectedPackageId = PackageSelectHelper.GetSelectedPackageId(RouteData);
            if (!string.IsNullOrEmpty(selectedPackageId))
            {
                // The first delegate starts the call with the callback AsyncManager supplies. The
                // second runs when the call completes and ends it.
                AsyncManager.RegisterTask(
                    callback => coreService.BeginGetPackageAddingPossibilities(RouteData.Values["accountID"].ToString(), selectedPackageId, templateServicesList.ToArray(), callback, null),
                    ar =>
                    {
                        AsyncManager.Parameters["globalAddingPossibilities"] = coreService.EndGetPackageAddingPossibilities(ar);
                        // The prepared list is stored next to the result so that IndexCompleted
                        // gets both from Parameters, without closing over locals.
                        AsyncManager.Parameters["globalAddingPossibilitiesArray"] = templateServicesInstanceList;
                    }
                );
            }
            else
            {
                AsyncManager.RegisterTask(
                    callback => coreService.BeginGetGlobalAddingPossibilities(RouteData.Values["accountID"].ToString(), templateServicesList.ToArray(), callback, null),
                    ar =>
                    {
                        AsyncManager.Parameters["globalAddingPossibilities"] = coreService.EndGetGlobalAddingPossibilities(ar);
                        AsyncManager.Parameters["globalAddingPossibilitiesArray"] = templateServicesInstanceList;
                    }
                );
            }

            // Six items: Domains, Email, FTP, Databases, SSH and Statistics. Each starts at zero
            // current and maximum items and lists the service names it counts, all with null
            // values.
            var accountServicesQueryItems = new List<MeterManagerItem> {
                new MeterManagerItem{
                    // Domains covers eight complex service names, one for each way a domain can be
                    // set up: IIS or Litespeed site or alias, redirection, frame redirection,
                    // parking, or no website.
                    ItemName = "Domains",
                    CurrentItems = 0,
                    MaxItems = 0,
                    CheckGlobalAddingPossibilitiesServiceName = "Website",
                    ServiceNamesInConfigFileList = new Dictionary<string, SelmevikServices>{
                        {"WebSite IIS Complex Service", null},
                        {"WebAlias IIS Complex Service", null},
                        {"WebSite Litespeed Complex Service", null},
                        {"WebAlias Litespeed Complex Service", null},
                        {"Domain Redirection Complex Service", null},
                        {"Domain Frame Redirection Complex Service", null},
                        {"Domain Parking Complex Service", null},
                        {"Domain No Website Complex Service", null},
                    }
                },
                new MeterManagerItem{
                    ItemName = "Email", 
                    CheckGlobalAddingPossibilitiesServiceName = "EmailAccount", 
                    CurrentItems = 0, 
                    MaxItems = 0, 
                    ServiceNamesInConfigFileList = new Dictionary<string, SelmevikServices>{
                        {"IIS Website Mail Account Simple Service", null},
                        {"IIS Website Alias Mail Account Simple Service", null},
                        {"Litespeed Website Mail Account Simple Service", null},
                        {"Litespeed Website Alias Mail Account Simple Service", null},
                        {"Domain Redirection Mail Account Simple Service", null},
                        {"Domain Frame Redirection Mail Account Simple Service", null},
                        {"Domain Parking Mail Account Simple Service", null},
                        {"Domain No Website Mail Account Simple Service", null},
                    }
                },
                new MeterManagerItem{ 
                    ItemName = "FTP", 
                    CurrentItems = 0, 
                    MaxItems = 0, 
                    CheckGlobalAddingPossibilitiesServiceName = "FTPAccount", 
                    ServiceNamesInConfigFileList = new Dictionary<string, SelmevikServices>{
                        {"FtpAccount Complex Service", null}
                    }
                },
                new MeterManagerItem{ 
                    ItemName = "Databases", 
                    CurrentItems = 0, 
                    MaxItems = 0, 
                    CheckGlobalAddingPossibilitiesServiceName = "CsDatabase", 
                    ServiceNamesInConfigFileList = new Dictionary<string, SelmevikServices>{
                        {"MySQL Database Complex Service", null},
                        {"MS SQL Database Complex Service", null}
                    }
                },
                new MeterManagerItem{
                    ItemName = "SSH", 
                    CurrentItems = 0, 
                    MaxItems = 0, 
                    CheckGlobalAddingPossibilitiesServiceName = "SSHAccount", 
                    ServiceNamesInConfigFileList = new Dictionary<string, SelmevikServices>{
                        {"SSHAccount Complex Service", null}
                    }
                },
                new MeterManagerItem{
                    ItemName = "Statistics", 
                    CheckGlobalAddingPossibilitiesServiceName = "Statistics", 
                    CurrentItems = 0,
                    MaxItems = 0, 
                    ServiceNamesInConfigFileList = new Dictionary<string, SelmevikServices>{
                        {"IIS Website AwStats Complex Service", null},
                        {"Litespeed Website AwStats Complex Service", null}
                    }
                }
            };

            // Search criteria are derived from the six items and the route, and sent to
            // FindServicesByPath on their own channel.
            var accountServicesSearchCriteria = MeterManager.PrepareFetchMeterStatistics(accountServicesQueryItems, RouteData);

            AsyncManager.RegisterTask(
                    callback => statisticsCoreService.BeginFindServicesByPath(accountServicesSearchCriteria.ToArray(), null, RouteData.Values["accountID"].ToString(), "", true, callback, null),
                    ar =>
                    {
                        // The found services and the query list they belong to are stored under
                        // the keys that IndexCompleted passes to FillMeterStatistics.
                        AsyncManager.Parameters["servicesForAccount"] = statisticsCoreService.EndFindServicesByPath(ar);
                        AsyncManager.Parameters["servicesForAccountArray"] = accountServicesQueryItems;
                    }
                );

            // Ten items, built as new objects apart from the first list. Besides the first six it
            // adds MySQLDatabases, MSSQLDatabases, SlaveZones and MailingLists. The MySQL and MS
            // SQL service names appear both under Databases and under their own items.
            var accountStatsQueryItems = new List<MeterManagerItem> {
                new MeterManagerItem{
                    ItemName = "Domains",
                    CheckGlobalAddingPossibilitiesServiceName = "Website",
                    CurrentItems = 0,
                    MaxItems = 0,
                    ServiceNamesInConfigFileList = new Dictionary<string, SelmevikServices>{
                        {"WebSite IIS Complex Service", null},
                        {"WebAlias IIS Complex Service", null},
                        {"WebSite Litespeed Complex Service", null},
                        {"WebAlias Litespeed Complex Service", null},
                        {"Domain Redirection Complex Service", null},
                        {"Domain Frame Redirection Complex Service", null},
                        {"Domain Parking Complex Service", null},
                        {"Domain No Website Complex Service", null},
                    }
                },
                new MeterManagerItem{ 
                    ItemName = "Email", 
                    CheckGlobalAddingPossibilitiesServiceName = "EmailAccount", 
                    CurrentItems = 0, 
                    MaxItems = 0, 
                    ServiceNamesInConfigFileList = new Dictionary<string, SelmevikServices>{
                        {"IIS Website Mail Account Simple Service", null},
                        {"IIS Website Alias Mail Account Simple Service", null},
                        {"Litespeed Website Mail Account Simple Service", null},
                        {"Litespeed Website Alias Mail Account Simple Service", null},
                        {"Domain Redirection Mail Account Simple Service", null},
                        {"Domain Frame Redirection Mail Account Simple Service", null},
                        {"Domain Parking Mail Account Simple Service", null},
                        {"Domain No Website Mail Account Simple Service", null},
                    }
                },
                new MeterManagerItem{ 
                    ItemName = "FTP", 
                    CheckGlobalAddingPossibilitiesServiceName = "FTPAccount", 
                    CurrentItems = 0, 
                    MaxItems = 0, 
                    ServiceNamesInConfigFileList = new Dictionary<string, SelmevikServices>{
                        {"FtpAccount Complex Service", null}
                    }
                },
                new MeterManagerItem{ 
                    ItemName = "SSH", 
                    CheckGlobalAddingPossibilitiesServiceName = "SSHAccount", 
                    CurrentItems = 0, 
                    MaxItems = 0, 
                    ServiceNamesInConfigFileList = new Dictionary<string, SelmevikServices>{
                        {"SSHAccount Complex Service", null}
                    }
                },
                new MeterManagerItem{ 
                    ItemName = "Databases", 
                    CheckGlobalAddingPossibilitiesServiceName = "CsDatabase", 
                    CurrentItems = 0, 
                    MaxItems = 0, 
                    ServiceNamesInConfigFileList = new Dictionary<string, SelmevikServices>{
                        {"MySQL Database Complex Service", null},
                        {"MS SQL Database Complex Service", null}
                    }
                },
                new MeterManagerItem{ 
                    ItemName = "MySQLDatabases", 
                    CheckGlobalAddingPossibilitiesServiceName = "MySQLDatabase", 
                    CurrentItems = 0, MaxItems = 0, 
                    ServiceNamesInConfigFileList = new Dictionary<string, SelmevikServices>{
                        {"MySQL Database Complex Service", null}
                    }
                },
                new MeterManagerItem{ 
                    ItemName = "MSSQLDatabases", 
                    CheckGlobalAddingPossibilitiesServiceName = "MSSQLDatabase", 
                    CurrentItems = 0, 
                    MaxItems = 0, 
                    ServiceNamesInConfigFileList = new Dictionary<string, SelmevikServices>{
                        {"MS SQL Database Complex Service", null}
                    }
                },
                new MeterManagerItem{
                    ItemName = "Statistics", 
                    CheckGlobalAddingPossibilitiesServiceName = "Statistics",
                    CurrentItems = 0, MaxItems = 0,
                    ServiceNamesInConfigFileList = new Dictionary<string, SelmevikServices>{
                        {"IIS Website AwStats Complex Service", null},
                        {"Litespeed Website AwStats Complex Service", null}
                    }
                },
                new MeterManagerItem{
                    ItemName = "SlaveZones", 
                    CheckGlobalAddingPossibilitiesServiceName = "DNSSlaveZone", 
                    CurrentItems = 0, 
                    MaxItems = 0,
                    ServiceNamesInConfigFileList = new Dictionary<string, SelmevikServices>{
                        {"Domain No Website DNSSlaveZone Simple Service", null}
                    }
                },
                new MeterManagerItem{
                    ItemName = "MailingLists", 
                    CheckGlobalAddingPossibilitiesServiceName = "MailingLists", 
                    CurrentItems = 0, 
                    MaxItems = 0, 
                    ServiceNamesInConfigFileList = new Dictionary<string, SelmevikServices>{
                        { "IIS Website Mailman Support Complex Service", null },
                        { "Litespeed Website Mailman Support Complex Service", null },
                    }
                }
            };
            // The count criteria come from all ten items, and the call goes on the third core
            // channel.
            var accountStatsSearchCriteria = MeterManager.PrepareFetchMeterStatisticNumbers(accountStatsQueryItems, RouteData);

            AsyncManager.RegisterTask(
                callback => numbersCoreService.BeginGetNumberOfServicesForAccount(accountStatsSearchCriteria.ToArray(), RouteData.Values["accountID"].ToString(), callback, null),
                ar =>
                {
                    // IndexCompleted casts this result to a Dictionary of string to int and pairs
                    // it with the ten-item list stored next.
                    AsyncManager.Parameters["numberOfServicesForAccount"] = numbersCoreService.EndGetNumberOfServicesForAccount(ar);
                    AsyncManager.Parameters["numberOfServicesForAccountArray"] = accountStatsQueryItems;
                }
            );

            // The user call uses its own user-service channel, apart from the three core channels.
            var userService = SelmevikServiceChannelManager.GetUserService();
            // This end callback writes only "userFromUserAPI". It is the one key IndexCompleted
            // checks with ContainsKey before reading.
            AsyncManager.RegisterTask(
                callback => userService.BeginGetUser(User.Identity.Name, true, callback, null),
                ar => AsyncManager.Parameters["userFromUserAPI"] = userService.EndGetUser(ar)
                );
        }
    }
}
