/*
 * Works out which hosting package a user has selected and which packages an account holds when
 * multi-package mode is on. The selection lives in session keys for the package number, ID, group
 * ID and subscription. When only the number is stored, the ID and group ID are looked up among the
 * account's package subscriptions. Those subscriptions come from the billing and account services
 * and are cached per account until the next ten-minute boundary. The multi-package setting is
 * cached in application state. Hosting package descriptors are built from each subscription's
 * custom attributes.
 */
using Selmevik.Web.Plugin.ServiceReferences;
using Selmevik.Web.Plugin.ServiceReferences.AccountAPI;
using Selmevik.Web.Plugin.ServiceReferences.SelmevikBillingApi;
using Selmevik.Web.Plugin.ServiceReferences.CoreAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Routing;
using System.Web.UI;
using Selmevik.Web.Base.Minifiers.UI;

namespace Selmevik.Web.Plugin.HCP.Provisioning.Helpers
{
    public class PackageSelectHelper
    {
        /// <summary>
        /// Cache keys are this prefix plus the account ID, shared by the read, write and clear
        /// methods.
        /// </summary>
        private static string packageSubscriptionsCacheKeyPrefix = "PackageSubscriptions_";
        /// <summary>
        /// Interval that the cache expiry rounds up to; see GetNextCacheExpiration.
        /// </summary>
        private static int packageSubscriptionsCacheTimeoutInMinutes = 10;

        /// <summary>
        /// The session stores the package number as a string. An absent value, HttpContext or
        /// session gives an empty string, unlike the ID getters, which return null.
        /// </summary>
        public static string GetSelectedPackageNumberFromSession()
        {
            if (HttpContext.Current != null && HttpContext.Current.Session != null && HttpContext.Current.Session["selectedHostingPackage"] != null)
            {
                return (string)HttpContext.Current.Session["selectedHostingPackage"];
            }

            return String.Empty;
        }

        public static string GetSelectedPackageIdFromSession()
        {
            if (HttpContext.Current != null && HttpContext.Current.Session != null && HttpContext.Current.Session["selectedHostingPackageId"] != null)
            {
                return (string)HttpContext.Current.Session["selectedHostingPackageId"];
            }

            return null;
        }

        public static string GetSelectedPackageGroupIdFromSession()
        {
            if (HttpContext.Current != null && HttpContext.Current.Session != null && HttpContext.Current.Session["selectedHostingPackageGroupId"] != null)
            {
                return (string)HttpContext.Current.Session["selectedHostingPackageGroupId"];
            }

            return null;
        }

        /// <summary>
        /// Returns null on a cache miss or when the cached value is not a Subscription array.
        /// </summary>
        public static SelmevikBillingApi.Subscription[] GetPackageSubscriptionsFromCache(string accountId)
        {
            var cacheKey = $"{packageSubscriptionsCacheKeyPrefix}{accountId}";
            return Cache.Get(cacheKey) as SelmevikBillingApi.Subscription[];
        }

        /// <summary>
        /// Descriptor built by GetHostingPackages; both of its loops set FirstWebsite to an empty
        /// string.
        /// </summary>
        public class HostingPackageDescriber
        {
            public string PackageNumber { get; set; }
            public string PackageName { get; set; }
            public string PackageId { get; set; }
            public string FTPAccountName { get; set; }
            public string FirstWebsite { get; set; }
            public string PackageItemName { get; set; }
        }

        /// <summary>
        /// Without route data the current request's route data is used, so this overload needs
        /// HttpContext.Current.
        /// </summary>
        public static string GetSelectedPackageId(RouteData routeData = null)
        {
            if (routeData == null)
            {
                routeData = HttpContext.Current.Request.RequestContext.RouteData;
            }

            return GetSelectedPackageId(routeData.Values);
        }

        /// <summary>
        /// A stored package ID wins. Otherwise the stored package number is matched against the
        /// PackageNumber attribute of the account's subscriptions, and the match's PackageId is
        /// returned. The result is not written back to session, so each call repeats the lookup,
        /// which the subscription cache can serve.
        /// </summary>
        public static string GetSelectedPackageId(RouteValueDictionary routeData)
        {
            var hostingPackageId = PackageSelectHelper.GetSelectedPackageIdFromSession();
            if (!string.IsNullOrEmpty(hostingPackageId))
            {
                return hostingPackageId;
            }
            else
            {
                var packageNumber = PackageSelectHelper.GetSelectedPackageNumberFromSession();
                if (string.IsNullOrEmpty(packageNumber))
                {
                    return null;
                }

                // Null when multi-package mode is off, which makes this method return null too;
                // the route must hold accountID.
                var packageSubscriptions = PackageSelectHelper.GetPackageSubscriptions(routeData);
                if (packageSubscriptions == null || packageSubscriptions.Length == 0)
                {
                    return null;
                }
                else
                {
                    // Only subscriptions carrying both PackageNumber and PackageId can match. The
                    // number comparison is an exact string match, so "01" does not match "1".
                    var subscription = packageSubscriptions.FirstOrDefault(s => s.CustomAttributes != null && s.CustomAttributes.ContainsKey("PackageNumber")
                        && s.CustomAttributes["PackageNumber"] == packageNumber && s.CustomAttributes.ContainsKey("PackageId"));

                    return subscription != null ? subscription.CustomAttributes["PackageId"] : null;
                }
            }
        }

        /// <summary>
        /// Same lookup as GetSelectedPackageId, but it returns the subscription's group ID and,
        /// once found, stores it in session so later calls skip the lookup.
        /// </summary>
        public static string GetSelectedPackageGroupId(RouteValueDictionary routeData)
        {
            var hostingPackageGroupId = PackageSelectHelper.GetSelectedPackageGroupIdFromSession();
            if (!string.IsNullOrEmpty(hostingPackageGroupId))
            {
                return hostingPackageGroupId;
            }
            else
            {
                var packageNumber = PackageSelectHelper.GetSelectedPackageNumberFromSession();
                if (string.IsNullOrEmpty(packageNumber))
                {
                    return null;
                }

                var packageSubscriptions = PackageSelectHelper.GetPackageSubscriptions(routeData);
                if (packageSubscriptions == null || packageSubscriptions.Length == 0)
                {
                    return null;
                }
                else
                {
                    var subscription = packageSubscriptions.FirstOrDefault(s => s.CustomAttributes != null && s.CustomAttributes.ContainsKey("PackageNumber")
                        && s.CustomAttributes["PackageNumber"] == packageNumber && s.CustomAttributes.ContainsKey("PackageId"));

                    // The group ID key is matched ignoring case, unlike PackageNumber and
                    // PackageId. When no subscription or no group ID is found, nothing is stored
                    // and the empty value read from session is returned.
                    if (subscription != null && subscription.CustomAttributes.Any(ca => ca.Key.ToLowerInvariant() == "packagegroupid"))
                    {
                        hostingPackageGroupId = subscription.CustomAttributes.FirstOrDefault(ca => ca.Key.ToLowerInvariant() == "packagegroupid").Value;
                        HttpContext.Current.Session["selectedHostingPackageGroupId"] = hostingPackageGroupId;
                    }

                    return hostingPackageGroupId;
                }
            }
        }

        /// <summary>
        /// Null input gives null. With no selected package every service is kept; otherwise only
        /// services whose packageId equals the selected ID remain.
        /// </summary>
        public static CoreAPI.ProvisioningService[] FilterServicesToSelectedPackage(RouteData routeData, CoreAPI.ProvisioningService[] possibleServices)
        {
            if (possibleServices == null)
            {
                return null;
            }

            var hostingPackageId = PackageSelectHelper.GetSelectedPackageId(routeData);
            if (string.IsNullOrEmpty(hostingPackageId))
            {
                return possibleServices;
            }
            else
            {
                return possibleServices
                    .Where(s => s.packageId == hostingPackageId)
                    .ToArray();
            }
        }

        /// <summary>
        /// Returns null when the route has no usable accountID, including values containing ".axd",
        /// and when any lookup throws.
        /// </summary>
        public static List<PackageSelectHelper.HostingPackageDescriber> GetHostingPackagesForAccount(RouteData routeData)
        {
            try
            {
                if (routeData == null || routeData.Values == null || !routeData.Values.ContainsKey("accountID") ||
                    string.IsNullOrEmpty((string)routeData.Values["accountID"]) || routeData.Values["accountID"].ToString().Contains(".axd"))
                {
                    return null;
                }

                var packageSubscriptions = PackageSelectHelper.GetPackageSubscriptions(routeData.Values);
                string accountId = routeData.Values["accountID"].ToString();

                return PackageSelectHelper.GetHostingPackages(packageSubscriptions, accountId);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Same as the route overload but takes the account ID directly; any exception also becomes
        /// null.
        /// </summary>
        public static List<PackageSelectHelper.HostingPackageDescriber> GetHostingPackagesForAccount(string accountId)
        {
            try
            {
                if (string.IsNullOrEmpty(accountId))
                {
                    return null;
                }

                var packageSubscriptions = PackageSelectHelper.GetPackageSubscriptions(accountId);

                return PackageSelectHelper.GetHostingPackages(packageSubscriptions, accountId);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The setting is read once and kept in application state, shared by all users.
        /// MULTIPACKAGE counts as enabled only when it equals "true" ignoring case. A failed
        /// service call returns false without caching, so the next call tries again.
        /// </summary>
        public static bool IsMultiPackageEnabled()
        {
            if (System.Web.HttpContext.Current.Application["IsMultiPackageEnabled"] != null)
            {
                return (bool)System.Web.HttpContext.Current.Application["IsMultiPackageEnabled"];
            }

            bool result = false;
            try
            {
                ISelmevikBillingApi billingService = SelmevikServiceChannelManager.GetBilingService();
                string setting = billingService.GetSetting("MULTIPACKAGE");

                if (setting != null && setting.ToLower() == "true")
                {
                    result = true;
                }

                System.Web.HttpContext.Current.Application["IsMultiPackageEnabled"] = result;
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// Subscriptions with a PackageNumber attribute keep their number, and those with only a
        /// PackageId are numbered after the highest existing one. Example: numbers "1" and "3" plus
        /// one ID-only subscription for account acc1 give FTP names 1_acc1, 3_acc1 and 4_acc1.
        /// </summary>
        private static List<PackageSelectHelper.HostingPackageDescriber> GetHostingPackages(
           SelmevikBillingApi.Subscription[] packageSubscriptions, string accountId)
        {
            var hostingPackages = new List<PackageSelectHelper.HostingPackageDescriber>();

            if (packageSubscriptions != null && packageSubscriptions.Length > 0)
            {
                // Subscriptions without a usable number count as 0, so maxNumber is 0 when none
                // has one. A non-numeric PackageNumber makes int.Parse throw, which both public
                // callers turn into null.
                var maxNumber = packageSubscriptions.Max(s => (s.CustomAttributes != null
                    && s.CustomAttributes.ContainsKey("PackageNumber") && !string.IsNullOrEmpty(s.CustomAttributes["PackageNumber"])) ? int.Parse(s.CustomAttributes["PackageNumber"]) : 0);

                foreach (var s in packageSubscriptions.Where(s => s.CustomAttributes != null && s.CustomAttributes.ContainsKey("PackageNumber")))
                {
                    var packageNumber = s.CustomAttributes["PackageNumber"];

                    // The FTP account name is "number_accountId"; it also serves as the package
                    // name when no label or domain is set.
                    var packageFTPAccountName = string.Format("{0}_{1}", packageNumber, accountId);

                    hostingPackages.Add(new PackageSelectHelper.HostingPackageDescriber()
                    {
                        FirstWebsite = string.Empty,
                        FTPAccountName = packageFTPAccountName,
                        PackageNumber = packageNumber,
                        PackageId = s.CustomAttributes.ContainsKey("PackageId") ? s.CustomAttributes["PackageId"] : null,
                        PackageName = PackageSelectHelper.GetPackageName(s) ?? packageFTPAccountName,
                        PackageItemName = s.ItemName
                    });
                }

                // Subscriptions with null attributes, or with neither PackageNumber nor PackageId,
                // are left out.
                foreach (var s in packageSubscriptions.Where(s => s.CustomAttributes != null && !s.CustomAttributes.ContainsKey("PackageNumber") && s.CustomAttributes.ContainsKey("PackageId")))
                {
                    maxNumber++;
                    var packageFTPAccountName = string.Format("{0}_{1}", maxNumber, accountId);
                    hostingPackages.Add(new PackageSelectHelper.HostingPackageDescriber()
                    {
                        FirstWebsite = string.Empty,
                        FTPAccountName = packageFTPAccountName,
                        PackageNumber = maxNumber.ToString(),
                        PackageId = s.CustomAttributes["PackageId"],
                        PackageName = PackageSelectHelper.GetPackageName(s) ?? packageFTPAccountName,
                        PackageItemName = s.ItemName
                    });
                }
            }

            return hostingPackages;
        }

        /// <summary>
        /// The route must contain accountID; its value is the account name used for the service
        /// lookups.
        /// </summary>
        private static SelmevikBillingApi.Subscription[] GetPackageSubscriptions(RouteValueDictionary routeData)
        {
            var accountId = routeData["accountID"].ToString();
            return GetPackageSubscriptions(accountId);
        }

        /// <summary>
        /// Returns null when multi-package mode is off. A non-empty cached array is returned as is.
        /// An empty or missing entry triggers a fresh fetch of subscriptions in status OK or
        /// Unsuspended. The account is resolved by name through the account service and then by ID
        /// in billing.
        /// </summary>
        public static SelmevikBillingApi.Subscription[] GetPackageSubscriptions(string accountId)
        {
            if (!PackageSelectHelper.IsMultiPackageEnabled())
            {
                return null;
            }

            var packageSubscriptions = GetPackageSubscriptionsFromCache(accountId);
            if (packageSubscriptions != null && packageSubscriptions.Length > 0)
            {
                return packageSubscriptions;
            }

            ISelmevikBillingApi billingService = SelmevikServiceChannelManager.GetBilingService();
            var accountService = SelmevikServiceChannelManager.GetAccountService();

            AccountAPI.Account cserviceAccount = accountService.GetAccountByName(accountId);
            SelmevikBillingApi.Account billingAccount = billingService.GetAccountById(cserviceAccount.Id);

            packageSubscriptions = billingService.GetPackageSubscriptions(billingAccount, new string[] { "OK", "Unsuspended" }, null);

            // save in cache

            var cacheKey = $"{packageSubscriptionsCacheKeyPrefix}{accountId}";
            // Expires at the time GetNextCacheExpiration gives. An empty result is stored too, but
            // the next read treats it as a miss.
            Cache.Add(cacheKey, packageSubscriptions, GetNextCacheExpiration(), null, null);

            return packageSubscriptions;
        }

        public static SelmevikBillingApi.Subscription GetSelectedPackageSubscriptionFromSession()
        {
            if (HttpContext.Current != null && HttpContext.Current.Session != null && HttpContext.Current.Session["selectedHostingPackageSubscription"] != null)
            {
                return (SelmevikBillingApi.Subscription)HttpContext.Current.Session["selectedHostingPackageSubscription"];
            }

            return null;
        }

        /// <summary>
        /// A session subscription wins. Otherwise the customer's first OK or Unsuspended
        /// subscription is chosen. In multi-package mode with a session number, it is replaced by
        /// the subscription whose packagenumber key, ignoring case, equals that number, which is
        /// null if none matches. The choice is saved in session, and a saved null means the next
        /// call queries again.
        /// </summary>
        public static SelmevikBillingApi.Subscription GetSelectedPackageSubscription(Guid customerId)
        {
            var packageSubscription = PackageSelectHelper.GetSelectedPackageSubscriptionFromSession();

            if (packageSubscription != null)
            {
                return packageSubscription;
            }    

            ISelmevikBillingApi billingService = SelmevikServiceChannelManager.GetBilingService();
            SelmevikBillingApi.Account billingAccount = billingService.GetAccountById(customerId);

            var packageSubscriptions = billingService.GetPackageSubscriptions(billingAccount, new string[] { "OK", "Unsuspended" }, null);

            packageSubscription = packageSubscriptions.FirstOrDefault();

            if (PackageSelectHelper.IsMultiPackageEnabled())
            {
                var packageNumber = PackageSelectHelper.GetSelectedPackageNumberFromSession();

                if (!string.IsNullOrEmpty(packageNumber))
                {
                    packageSubscription = packageSubscriptions.FirstOrDefault(s => s.CustomAttributes.Any(ca => ca.Key.ToLowerInvariant() == "packagenumber" && ca.Value == packageNumber));
                }
            }

            HttpContext.Current.Session["selectedHostingPackageSubscription"] = packageSubscription;

            return packageSubscription;
        }

        /// <summary>
        /// Removes the account's cached subscriptions so the next GetPackageSubscriptions call
        /// fetches them again; empty IDs and absent keys are ignored.
        /// </summary>
        public static void ClearCacheData(string accountId)
        {
            if (string.IsNullOrEmpty(accountId))
            {
                return;
            }

            var cacheKey = $"{packageSubscriptionsCacheKeyPrefix}{accountId}";
            if (!Cache.Contains(cacheKey))
            {
                return;
            }
            Cache.Remove(cacheKey);
        }

        /// <summary>
        /// Prefers a non-blank Label, returned untrimmed, then a non-blank DomainName passed
        /// through IDNConverter.Decode. Null lets callers fall back to the FTP account name.
        /// </summary>
        private static string GetPackageName(SelmevikBillingApi.Subscription subscription)
        {
            Dictionary<string, string> customAttributes = subscription.CustomAttributes;

            if (customAttributes.ContainsKey("Label") && !string.IsNullOrEmpty(customAttributes["Label"].Trim()))
            {
                return customAttributes["Label"];
            }
            else if (customAttributes.ContainsKey("DomainName") && !string.IsNullOrEmpty(customAttributes["DomainName"].Trim()))
            {
                return IDNConverter.Decode(customAttributes["DomainName"]);
            }
            else
            {
                return null;
            }
        }

        private static DateTime GetNextCacheExpiration()
        {
            // Example: at minute 37, second 25, 37 % 10 is 7, so 3 minutes are added and 25
            // seconds removed, giving minute 40, second 0 with milliseconds kept. At minute 40
            // exactly the expiry is minute 50.
            DateTime now = DateTime.Now;
            int offsetMinutes = packageSubscriptionsCacheTimeoutInMinutes - (now.Minute % packageSubscriptionsCacheTimeoutInMinutes); // round up to beginning of next interval
            return now.AddMinutes(offsetMinutes).AddSeconds(-now.Second);
        }
    }
}
