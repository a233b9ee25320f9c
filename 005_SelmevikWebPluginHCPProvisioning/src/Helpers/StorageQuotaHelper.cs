/*
 * Decides storage-quota behavior for an account and its selected package from plugin settings, the
 * core service and billing subscriptions. FetchQuotaService finds the account's quota service,
 * whose search path depends on UseEmptyQuotaPath, and caches it in HttpRuntime.Cache;
 * IsQuotaEnforced reads its EnforcedQuota property. UseEmptyQuotaPath and IsPackageUnlimited match
 * subscription article numbers against comma-separated settings, and UseEmptyQuotaPath keeps its
 * answer in session state per account and package.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Routing;
using Selmevik.Web.Plugin.ServiceReferences;
using Selmevik.Web.Plugin.ServiceReferences.AccountAPI;
using Selmevik.Web.Plugin.ServiceReferences.SelmevikBillingApi;
using Selmevik.Web.Plugin.ServiceReferences.CoreAPI;
using Account = Selmevik.Web.Plugin.ServiceReferences.AccountAPI.Account;

namespace Selmevik.Web.Plugin.HCP.Provisioning.Helpers
{
    public static class StorageQuotaHelper
    {
        public static bool IsStorageQuotaEnabled()
        {
            // Missing or non-boolean setting text leaves the result false.
            string str = PluginSettingsFetcher.FetchSetting("UseQuotaStorageStatistics", Assembly.GetExecutingAssembly().CodeBase);

            bool enabled = false;
            bool.TryParse(str, out enabled);

            return enabled;
        }

        /// <summary>
        /// Fetches the quota service, if fetched once it is avaliable trough the cache.
        /// </summary>
        /// <param name="routeData">Route data used to determin the account and selected package id</param>
        /// <returns>The fetched ProvisioningService, else null.</returns>
        public static ProvisioningService FetchQuotaService(RouteData routeData)
        {
            ICoreApi service = SelmevikServiceChannelManager.GetCoreService();
            // Route data must hold accountID; on a cache miss it must also hold controller, action
            // and an area data token, each read with ToString.
            string provisioningDescriptionID = SelmevikServicesManager.FetchProvisioningDescriptionID(routeData.Values["accountID"].ToString());
            var selectedPackageId = PackageSelectHelper.GetSelectedPackageId(routeData);

            // There is one entry per account and package; with no selected package the id formats
            // as empty, for example "QuotaProvisioningService-acc1-".
            string cacheKey = string.Format("QuotaProvisioningService-{0}-{1}", routeData.Values["accountID"].ToString(), selectedPackageId);
            ProvisioningService quotaService = null;

            if ((quotaService = HttpRuntime.Cache.Get(cacheKey) as ProvisioningService) == null)
            {
                var quotaSimpleServiceData = SelmevikServicesManager.FetchServiceData("Quota Simple Service", provisioningDescriptionID, routeData.DataTokens["area"].ToString(), routeData.Values["controller"].ToString(), routeData.Values["action"].ToString());

                var searchCriteria = new ServiceSearchCriteria
                {
                    ParentService = null,
                    ServiceName = quotaSimpleServiceData.ServiceName,
                    ServicePath = UseEmptyQuotaPath(routeData.Values["accountID"].ToString(), selectedPackageId) ? string.Empty : quotaSimpleServiceData.Path
                };

                // Without a selected package the first match is used; otherwise the first match
                // whose packageId equals it, or null.
                quotaService = string.IsNullOrEmpty(selectedPackageId) ? service.FindServicesByPath(new[] { searchCriteria }, null, routeData.Values["accountID"].ToString(), null, true).FirstOrDefault() : service.FindServicesByPath(new[] { searchCriteria }, null, routeData.Values["accountID"].ToString(), null, true).FirstOrDefault(s => s.packageId == selectedPackageId);

                // Only found services are cached, so a miss repeats the lookup on the next call.
                if (quotaService != null)
                {
                    string cacheTimeout = PluginSettingsFetcher.FetchSetting("QuotaCacheTimeoutInMinutes", Assembly.GetExecutingAssembly().CodeBase);
                    int cacheTimeoutInMinutes = 0;
                    // A missing or non-numeric timeout gives 0 minutes, so the absolute expiry is
                    // the current time.
                    int.TryParse(cacheTimeout, out cacheTimeoutInMinutes);

                    HttpRuntime.Cache.Insert(cacheKey, quotaService, null, DateTime.Now.AddMinutes(cacheTimeoutInMinutes), System.Web.Caching.Cache.NoSlidingExpiration);
                }
            }

            return quotaService;
        }

        /// <summary>
        /// Wrapper for usage storage quota check. If the quota service itself is not able to be found a false will be returned.
        /// </summary>
        /// <param name="routeData">Route data used to determin the account and selected package id</param>
        /// <returns>bool if the usage storage is enforeced, if not found return false</returns>
        public static bool IsQuotaEnforced(RouteData routeData)
        {
            bool enforcedQuota = false;

            var quotaService = FetchQuotaService(routeData);

            // No quota service or no EnforcedQuota property counts as "False"; if several
            // properties share the name, the first is read.
            var strEnforcedQuota = quotaService == null || !quotaService.properties.Any(p => p.Name == "EnforcedQuota") ? "False" : quotaService.properties.First(p => p.Name == "EnforcedQuota").propStringValue;

            // Text that is not a boolean also leaves enforcement false.
            bool.TryParse(strEnforcedQuota, out enforcedQuota);

            return enforcedQuota;
        }

        /// <summary>
        /// This method gets the client's package subscriptions if he has a subscription with a package that is used for usage storage which by design does not have the usage storage item in its path
        /// </summary>
        /// <param name="selectedPackageId">The id of the selected package.</param>
        public static bool UseEmptyQuotaPath(string accountId, string selectedPackageId)
        {
            var quotaEmptyPathPackages = PluginSettingsFetcher.FetchSetting("QuotaEmptyPathPackages", Assembly.GetExecutingAssembly().CodeBase);
            // An empty or missing QuotaEmptyPathPackages setting answers false before session or
            // billing are consulted.
            if (string.IsNullOrEmpty(quotaEmptyPathPackages))
                return false;

            // A value stored for this account and package by an earlier call is returned without
            // new lookups.
            var sessionValue = GetEmptyQuotaPathFromSession(accountId, selectedPackageId);
            if (sessionValue.HasValue)
            {
                return (bool)sessionValue;
            }

            // Subscriptions come from PackageSelectHelper when it has them; a null result falls
            // back to the billing service.
            var allSubscriptions = PackageSelectHelper.GetPackageSubscriptions(accountId);
            if (allSubscriptions == null)
            {
                // this call MUST BE DONE relative to the hosting package, not the selected package that is being modified, since such a subcription only exists for the hosting package
                ISelmevikBillingApi billingService = SelmevikServiceChannelManager.GetBilingService();
                ISelmevikAccountApi accountService = SelmevikServiceChannelManager.GetAccountService();
                Account account = accountService.GetAccountByName(accountId);
                var billingAccount = billingService.GetAccountById(account.Id);
                allSubscriptions = billingService.GetPackageSubscriptions(billingAccount, new[] { "OK", "Unsuspended" }, null);
            }

            // The setting is a comma-separated list of article numbers; "A1, B2" becomes "A1" and
            // "B2".
            var quotaEmptyPathPackagesArray = quotaEmptyPathPackages.Split(',').Select(articles => articles.Trim()).ToArray();

            // With no selected package, any subscription with a listed article number counts;
            // otherwise that subscription must also carry a non-empty PackageId custom attribute
            // equal to the selected id.
            bool emptyQuotaPath = string.IsNullOrEmpty(selectedPackageId) ? allSubscriptions.Any(s => quotaEmptyPathPackagesArray.Contains(s.Item.ArticleNumber)) :
                allSubscriptions.Any(s => quotaEmptyPathPackagesArray.Contains(s.Item.ArticleNumber) && s.CustomAttributes != null && s.CustomAttributes.ContainsKey("PackageId") && !string.IsNullOrEmpty(s.CustomAttributes["PackageId"]) && s.CustomAttributes["PackageId"].Equals(selectedPackageId));
            if (HttpContext.Current != null && HttpContext.Current.Session != null)
            {
                // Stored under the key that GetEmptyQuotaPathFromSession reads; a null package id
                // adds nothing after the final underscore.
                HttpContext.Current.Session["QuotaEmptyPathSubscriptions_" + accountId + "_" + selectedPackageId] = emptyQuotaPath;
            }

            return emptyQuotaPath;
        }

        /// <summary>
        /// Returns true only when the subscription whose PackageId attribute equals the selected
        /// package has an article number listed in the comma-separated UnlimitedPackages setting;
        /// no subscriptions, no match or an empty setting give false.
        /// </summary>
        public static bool IsPackageUnlimited(RouteData routeData)
        {
            var selectedPackageId = PackageSelectHelper.GetSelectedPackageId(routeData);
            var selectedSubscription = PackageSelectHelper.GetPackageSubscriptions(routeData.Values["accountID"].ToString())
                ?.FirstOrDefault(s => s.CustomAttributes.Any(ca => ca.Key == "PackageId") && s.CustomAttributes.First(ca => ca.Key == "PackageId").Value == selectedPackageId);

            if (selectedSubscription != null)
            {
                var articleNumber = selectedSubscription.Item?.ArticleNumber;
                var unlimitedPackages = PluginSettingsFetcher.FetchSetting("UnlimitedPackages", Assembly.GetExecutingAssembly().CodeBase);

                if (!string.IsNullOrEmpty(unlimitedPackages) && !string.IsNullOrEmpty(articleNumber))
                {
                    IEnumerable<string> packages = unlimitedPackages.Split(',').Select(s => s.Trim());
                    if (packages.Contains(articleNumber))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private static bool? GetEmptyQuotaPathFromSession(string accountId, string selectedPackageId)
        {
            // No account id, no request or session, or nothing stored yields null, which tells
            // UseEmptyQuotaPath to compute the answer.
            if (string.IsNullOrEmpty(accountId) || HttpContext.Current == null || HttpContext.Current.Session == null || HttpContext.Current.Session["QuotaEmptyPathSubscriptions_" + accountId + "_" + selectedPackageId] == null)
            {
                return null;
            }

            // as bool? turns a stored value of any other type into null.
            return HttpContext.Current.Session["QuotaEmptyPathSubscriptions_" + accountId + "_" + selectedPackageId] as bool?;
        }
    }
}
