/*
 * Moves one service from one account to another, with its registered-domain contacts and billing
 * subscriptions, and provides the checks and listings around that move. MergeService drives the
 * flow: it loads the service from the core API and accepts it only if its name appears in the JSON
 * list of mergeable services read from plugin settings. It then resolves the target package, binds
 * or transfers the service, and moves subscriptions through the billing API. An optional hook is
 * called before and after the provisioning step and before and after the billing step, and any of
 * these four calls can end the merge early by setting StopExecution. ValidateUser checks that the
 * caller may act on an account and, when given a CacheItem, counts failed attempts in a
 * MemoryCache shared by the whole process.
 */
using Selmevik.Common.ResellerDomainHelper;
using Selmevik.Web.Base.Validation;
using Selmevik.Web.Plugin.Accounts.Commands;
using Selmevik.Web.Plugin.Accounts.Interfaces;
using Selmevik.Web.Plugin.Accounts.Models;
using Selmevik.Web.Plugin.HCP.Billing.Interface;
using Selmevik.Web.Plugin.HCP.Provisioning.Helpers;
using Selmevik.Web.Plugin.HCP.Provisioning.Helpers.ActionTrail;
using Selmevik.Web.Plugin.ServiceReferences;
using Selmevik.Web.Plugin.ServiceReferences.AccountAPI;
using Selmevik.Web.Plugin.ServiceReferences.SelmevikBillingApi;
using Selmevik.Web.Plugin.ServiceReferences.CoreAPI;
using Selmevik.Web.Plugin.ServiceReferences.UserAPI;
using Microsoft.IdentityModel.Claims;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Runtime.Caching;
using System.Security;
using System.Web.Script.Serialization;

namespace Selmevik.Web.Plugin.Accounts.Helpers
{
    /// <summary>
    /// Stateless static helpers, apart from the shared attempt cache declared at the end of the
    /// class.
    /// </summary>
    public class MergeAccountHelper
    {
        public static string FetchPluginParameterFromConfig(string pluginParameterName)
        {
            // Settings are looked up by name together with the code base of the assembly that
            // contains this class.
            return PluginSettingsFetcher.FetchSetting(pluginParameterName, System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
        }

        public static string GetMergeServiceCustomizationClass()
        {
            var moveServiceCustomizationClass = FetchPluginParameterFromConfig("mergeServiceCustomizationClass");

            // Turns an empty setting into null, so callers need to test only for null when no
            // customization class is configured.
            return string.IsNullOrEmpty(moveServiceCustomizationClass) ? null : moveServiceCustomizationClass;
        }

        public static List<MergeableServiceConfig> GetMergeableServices()
        {
            var serializer = new JavaScriptSerializer();
            var mergeableServicesData = FetchPluginParameterFromConfig("mergeableServices");

            // The setting holds a JSON array of MergeableServiceConfig objects. It is read and
            // parsed again on every call, so a settings change is picked up by the next merge.
            return serializer.Deserialize<List<MergeableServiceConfig>>(mergeableServicesData);
        }

        /// <summary>
        /// Provisioning work comes first and billing work second, and the order matters: the
        /// property value read after binding is passed to the subscription transfer. An exception
        /// in any step stops the steps after it, and nothing done before it is undone here.
        /// </summary>
        public static void MergeService(string serviceId, string sourceAccount, string targetAccount, string bindServicesOnTargetPackageId)
        {
            var coreApi = SelmevikServiceChannelManager.GetCoreService(false);
            var service = coreApi.GetServiceById(serviceId, sourceAccount);
            var mergeableServices = GetMergeableServices();
            var targetPackageId = bindServicesOnTargetPackageId;
            bool skipServiceBinding = false;

            if (service == null)
            {
                throw new Exception(string.Format("Cannot proceed -  failed to load service with id: {0}", serviceId));
            }

            // Matching is by exact service name. If several config entries share a name, the first
            // one wins.
            var mergeableService = mergeableServices.Where(s => s.ServiceName == service.name).FirstOrDefault();

            if (mergeableService == null)
            {
                throw new Exception(string.Format("Cannot proceed - it's not allowed to merge selected service (service name: {0}, service id: {1}) to another account.", service.name, serviceId));
            }

            var hook = GeneralHelper.GetMergeAccountHook<IMergeAccountHooks>();

            // A registered domain always goes to the package that holds the target account's
            // CsDomainRegList service, whatever package the caller asked for. If that package
            // cannot be found, this call throws.
            if (service.name == "DomainRegDomain")
            {
                targetPackageId = GetDomainRegDomainPackageId(targetAccount, shouldThrowException: true, coreApi: coreApi);
            }

            if (string.IsNullOrEmpty(targetPackageId))
            {
                throw new Exception("Cannot determine on which package to transfer services.");
            }

            // The pre-merge hook sees the resolved target package. It can cancel the whole merge,
            // or let it continue while skipping the binding below.
            if (hook != default)
            {
                var preMergeArgs = new PreAutomationServerMergeArgs(coreApi, service, mergeableService, sourceAccount, targetAccount, targetPackageId);

                hook.PreAutomationServerMerge(preMergeArgs);

                if (preMergeArgs.StopExecution)
                {
                    return;
                }

                skipServiceBinding = preMergeArgs.SkipServiceBinding;
            }

            var parentService = default(ProvisioningService);

            // A parent is looked up only when the config names a target service name or path.
            // Otherwise parentService stays null and the service is bound without a parent.
            if (!string.IsNullOrEmpty(mergeableService.TargetServiceName)
                || !string.IsNullOrEmpty(mergeableService.TargetServicePath))
            {
                parentService = GetTargetParentService(targetAccount, mergeableService.TargetServiceName, mergeableService.TargetServicePath, targetPackageId);
            }

            var newServiceCreated = false;
            var newService = default(ProvisioningService);
            if (!skipServiceBinding)
            {
                var commandExecutor = new CoreCommandExecutor(coreApi);

                // Databases and some websites are handed to their own helpers, which leave
                // newServiceCreated false. Only a plain bind sets it true, and that flag later
                // decides which service the post hook receives and whether the source copy is
                // deleted.
                if (service.name == "CsDatabase")
                {
                    newService = DatabaseHelper.TransferDatabase(service, targetAccount, targetPackageId, commandExecutor);
                }
                else if (WebsiteHelper.IsSpeciallyTreatedWebsite(service.name))
                {
                    // The website transfer receives the caller's package id, not the
                    // targetPackageId resolved above.
                    newService = WebsiteHelper.TransferWebsite(service, parentService, sourceAccount, targetAccount, bindServicesOnTargetPackageId, commandExecutor);
                }
                else
                {
                    newService = coreApi.BindServiceToAccountToSpecificPackage(service, parentService, targetAccount, targetPackageId);

                    if (newService == null)
                    {
                        throw new Exception(string.Format("Service {0} cannot be bonded to the account {1}.", service.name, targetAccount));
                    }

                    newServiceCreated = true;
                }

                commandExecutor.CleanUp();
            }

            // Contacts move only when the domain itself was bound here. When the hook skipped
            // binding, the contacts stay where they are.
            if (service.name == "DomainRegDomain" && !skipServiceBinding)
            {
                MergeDomainRegContacts(sourceAccount, targetAccount, service);
            }

            var propertyName = string.Empty;
            var propertyValue = string.Empty;
            // The property is read from the service on the target account (bound, or the copy of a
            // database or website, whose source now carries renamed hostnames), or from the
            // original when binding was skipped, so hooks and the subscription transfer see the
            // service as it now stands.
            GeneralHelper.GetMergeableServiceProperty(mergeableService, newService ?? service, out propertyName, out propertyValue, coreApi);

            if (hook != default)
            {
                // The hook receives the newly bound service only after a plain bind. After a
                // database or website transfer, or when binding was skipped, it receives the
                // original service.
                var postMergeArgs = new PostAutomationServerMergeArgs(coreApi, newServiceCreated ? newService : service,
                    mergeableService, sourceAccount, targetAccount, propertyValue, targetPackageId);

                hook.PostAutomationServertMerge(postMergeArgs);
                if (postMergeArgs.StopExecution)
                {
                    return;
                }
            }

            // The source service is deleted only when the config asks for it and no plain bind
            // happened. This covers the database and website transfers and the case where the hook
            // skipped binding.
            if (mergeableService.DeleteServiceOnSourceAccount && !newServiceCreated)
            {
                coreApi.DeleteService(service, sourceAccount);
            }

            // The move is logged twice, once under the source account and once under the target,
            // so it appears in both accounts' trails.
            GeneralHelper.LogServiceMoved(service, sourceAccount, targetAccount, sourceAccount);
            GeneralHelper.LogServiceMoved(service, sourceAccount, targetAccount, targetAccount);

            var billingApi = SelmevikServiceChannelManager.GetBilingService(false);

            var sourceBillingAccount = billingApi.GetAccountByName(sourceAccount);
            var targetBillingAccount = billingApi.GetAccountByName(targetAccount);

            // All of the source customer's subscriptions are fetched. TransferSubscriptions
            // receives the service id and property value with which to choose among them.
            var subscriptions = billingApi.GetSubscriptionsForCustomer(sourceBillingAccount, null);

            if (hook != default)
            {
                var preMergeArgs = new PreBillingMergeArgs(billingApi, sourceBillingAccount, targetBillingAccount, subscriptions, targetPackageId);

                hook.PreBillingMerge(preMergeArgs);

                if (preMergeArgs.StopExecution)
                {
                    return;
                }
            }

            var transferredSubscriptions = SubscriptionHelper.TransferSubscriptions(subscriptions, sourceBillingAccount, targetBillingAccount,
                bindServicesOnTargetPackageId, propertyValue, serviceId, billingApi);

            if (hook != default)
            {
                // A null result from the transfer is passed to the hook as an empty array.
                var postMergeArgs = new PostBillingMergeArgs(billingApi, sourceBillingAccount, targetBillingAccount, (transferredSubscriptions ?? new List<Subscription>()).ToArray(),
                    targetPackageId);

                hook.PostBillingMerge(postMergeArgs);
                if (postMergeArgs.StopExecution)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Searches the whole account for services matching the name and path, then keeps the first
        /// one in the requested package. Returns null when none is in that package.
        /// </summary>
        public static ProvisioningService GetTargetParentService(string account, string serviceName, string servicePath, string packageId)
        {
            if (string.IsNullOrEmpty(packageId))
            {
                throw new Exception("Package id cannot be empty.");
            }

            var coreApi = SelmevikServiceChannelManager.GetCoreService(false);
            var serviceSearchCriteria = new List<ServiceSearchCriteria>
            {
                 new ServiceSearchCriteria
                 {
                     ServiceName = serviceName,
                     ServicePath = servicePath
                 }
            };

            // The empty-package check above runs before this remote search, so a bad call fails
            // without reaching the core API.
            var result = coreApi.FindServicesByPath(serviceSearchCriteria.ToArray(), null, account, null, true);

            return result.Where(s => s.packageId.Equals(packageId)).FirstOrDefault();
        }

        /// <summary>
        /// Each contact role is moved only if no other DomainRegDomain on the source account still
        /// uses that contact in the same role. A shared contact therefore stays with the domains
        /// that remain. All three properties must exist on the service, or First throws.
        /// </summary>
        public static void MergeDomainRegContacts(string sourceAccount, string targetAccount, ProvisioningService service)
        {
            var contactAdminId = service.properties.Where(p => p.Name == "AdminId").First().propStringValue;
            var contactBillingId = service.properties.Where(p => p.Name == "BillingId").First().propStringValue;
            var contactTechId = service.properties.Where(p => p.Name == "TechId").First().propStringValue;

            if (!IsContactInUse(sourceAccount, service.logicalId, "AdminId", contactAdminId))
            {
                MergeDomainRegContact(sourceAccount, targetAccount, contactAdminId);
            }

            if (!IsContactInUse(sourceAccount, service.logicalId, "BillingId", contactBillingId))
            {
                MergeDomainRegContact(sourceAccount, targetAccount, contactBillingId);
            }

            if (!IsContactInUse(sourceAccount, service.logicalId, "TechId", contactTechId))
            {
                MergeDomainRegContact(sourceAccount, targetAccount, contactTechId);
            }
        }

        /// <summary>
        /// The target's domain-registration package is resolved before the contact is looked up, so
        /// this throws when the target has no CsDomainRegList service, even if no contact is found.
        /// </summary>
        public static void MergeDomainRegContact(string sourceAccount, string targetAccount, string contactId)
        {
            var coreApi = SelmevikServiceChannelManager.GetCoreService(false);
            var contactService = GetDomainRegContact(sourceAccount, contactId);
            var domainRegPackageId = GetDomainRegDomainPackageId(targetAccount, true, coreApi: coreApi);

            if (contactService != null)
            {
                coreApi.BindServiceToAccountToSpecificPackage(contactService, null, targetAccount, domainRegPackageId);
            }
        }

        /// <summary>
        /// Finds the DomainRegContact whose Id property matches. Both no match and more than one
        /// match return null, and in either case the caller binds nothing.
        /// </summary>
        public static ProvisioningService GetDomainRegContact(string account, string id)
        {
            var coreApi = SelmevikServiceChannelManager.GetCoreService(false);
            var serviceSearchCriteria = new List<ServiceSearchCriteria>
            {
                 new ServiceSearchCriteria
                 {
                     ParentService = null,
                     ServiceName = "DomainRegContact",
                     ServicePath = null
                 }
            };

            var propertySearchCriteria = new Dictionary<string, string>
            {
                { "Id", id }
            };

            var result = coreApi.FindServicesByPath(serviceSearchCriteria.ToArray(), propertySearchCriteria, account, null, true);

            return result != null && result.Length == 1 ? result[0] : null;
        }

        /// <summary>
        /// Returns true only when serviceId is non-empty and at least one DomainRegDomain under
        /// CsDomainRegList, with a logicalId other than serviceId, has the contact in the given
        /// property. Example: if the admin contact is referenced by the domain being moved and by
        /// one other domain, the result is true and the contact stays.
        /// </summary>
        public static bool IsContactInUse(string account, string serviceId, string propertyName, string domainRegContactId)
        {
            var coreApi = SelmevikServiceChannelManager.GetCoreService(false);
            var serviceSearchCriteria = new List<ServiceSearchCriteria>
            {
                 new ServiceSearchCriteria
                 {
                     ParentService = null,
                     ServiceName = "DomainRegDomain",
                     ServicePath = "CsDomainRegList"
                 }
            };

            var propertySearchCriteria = new Dictionary<string, string>
            {
                { propertyName, domainRegContactId }
            };

            var result = coreApi.FindServicesByPath(serviceSearchCriteria.ToArray(), propertySearchCriteria, account, null, true);

            return !string.IsNullOrEmpty(serviceId) && serviceId.Length > 0
                && result.Any(s => s.logicalId != serviceId) ? true : false;
        }

        /// <summary>
        /// Two ways to pass: the account name is a manageable billing account, or the username and
        /// password are valid for a reseller user whose account has exactly this name. Errors
        /// inside the try, including an empty account, are logged and count as a failed attempt
        /// rather than being thrown.
        /// </summary>
        public static bool ValidateUser(string account, string username, string password, CacheItem cacheItem = null)
        {
            bool isValid = false;
            int attempts = 0;

            try
            {
                if (string.IsNullOrEmpty(account))
                {
                    throw new Exception("The parameter account can't be empty");
                }
                else
                {
                    //First validate that is a client
                    var billingApi = BillingServiceProvider.Instance.GetBillingService();
                    int nrOfAccounts;
                    IList<Selmevik.Web.Plugin.HCP.Billing.Interface.Account> accounts = billingApi.SearchManagableAccounts(out nrOfAccounts, 0, 1, account,
                        new string[] { "OK", "Unsuspended" },
                        new string[] { "Name" }, "asc", false);

                    // The search asks for one result and matches any account whose name contains
                    // the given one, so the result must be the manageable account (state OK or
                    // Unsuspended) of exactly that name to pass without checking the password.
                    if (accounts != null && accounts.Count == 1 && string.Equals(accounts[0].Number, account, StringComparison.OrdinalIgnoreCase))
                    {
                        isValid = true;
                    }
                    else //nope isn't client validate that user have accounts
                    {
                        var userApi = SelmevikServiceChannelManager.GetUserService();
                        var rootDomain = ResellerDomainHelper.GetResellerRootDomainFromIdentity(Thread.CurrentPrincipal.Identity as ClaimsIdentity);
                        // The reseller check is scoped to the root domain taken from the current
                        // thread's claims identity.
                        var reseletUserExist = userApi.ResellerValidateUser(username, password, rootDomain);

                        if (reseletUserExist)
                        {
                            var accountApi = SelmevikServiceChannelManager.GetAccountService();
                            var existingUserAccount = accountApi.ResellerGetAccountForUser(username, rootDomain);
                            // The name comparison here is case-sensitive, unlike the billing
                            // account check above.
                            if (existingUserAccount != null && existingUserAccount.Name == account)
                            {
                                isValid = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                HostingControlPanelLogger.LogHostingControlPanelException(ex);
                isValid = false;
            }

            // The attempt check runs outside the try, so its exception reaches the caller. A
            // correct password still throws once the stored count has reached the limit, because
            // valid attempts do not lower the count.
            if (cacheItem != null && !IsValidUserValidationAttempt(cacheItem, isValid, out attempts))
            {
                var validationException = string.Format("Too many invalid merge account password attempts ({0}) on account {1}.", attempts, account);

                throw new SelmevikServerSideValidationException("User Validation", validationException);
            }

            return isValid;
        }

        /// <summary>
        /// Records one attempt under the item's key and reports whether the total is still below
        /// the limit. Failed attempts add one. Valid attempts store the count unchanged but still
        /// refresh the sliding expiration.
        /// </summary>
        private static bool IsValidUserValidationAttempt(CacheItem item, bool currentAttemptValid, out int attempts)
        {
            if (item == null)
            {
                throw new Exception("Cannot check validation attempts without account name.");
            }

            // Two hours without any attempt on a key clears its count.
            var policy = new CacheItemPolicy
            {
                SlidingExpiration = TimeSpan.FromHours(2)
            };

            // The cache is shared by all requests: the count is read, raised and stored under a
            // lock, so concurrent attempts on the same key are all counted.
            lock (CacheManager)
            {
                if (!CacheManager.Contains(item.Key))
                {
                    CacheManager.Add(item, policy);
                }

                // The stored count starts as whatever the caller put in the CacheItem, because Add
                // keeps an existing entry and only inserts when the key is absent; an entry that
                // expired in between starts there again.
                attempts = (int)(CacheManager.Get(item.Key) ?? item.Value);

                if (!currentAttemptValid)
                {
                    attempts++;
                }

                CacheManager.Set(item.Key, attempts, policy);
            }

            // The limit is 20 and the check is strict. Starting from a stored 0, the twentieth
            // failed attempt makes the count 20, this returns false, and ValidateUser throws.
            return attempts < GetNumberOfAllowedUserValidationAttempts();
        }

        private static int GetNumberOfAllowedUserValidationAttempts()
        {
            return 20;
        }

        /// <summary>
        /// An account counts as empty only if it has a package named DnsPackage and none of the
        /// configured mergeable services exist on it. An account without that package, or any
        /// error, gives false.
        /// </summary>
        public static bool IsAccountEmpty(string account)
        {
            bool accountIsEmpty = false;

            try
            {
                var coreApi = SelmevikServiceChannelManager.GetCoreService();
                var totalCount = (long)0;
                var accountPackages = coreApi.ListPackagesForAccount(account);

                if (accountPackages != null && accountPackages.Any(p => p.Name == "DnsPackage"))
                {
                    var mergeableServicesConfig = GetMergeableServices();
                    var servicesSearchCriteria = new List<ServiceSearchCriteria>();

                    //Add configured services to critiria
                    foreach (var mergeService in mergeableServicesConfig)
                    {
                        servicesSearchCriteria.Add(new ServiceSearchCriteria
                        {
                            ServiceName = mergeService.ServiceName,
                            ServicePath = mergeService.ServicePath,
                        });
                    }

                    // Asks for at most one result, since only the existence of a service matters.
                    var accountServies = coreApi.FindServicesByPathWithPaging(ref totalCount,
                        servicesSearchCriteria.ToArray(), null, account, null, true, 0, 1);

                    accountIsEmpty = accountServies == null || accountServies.Length == 0;

                }
            }
            catch (Exception ex)
            {
                HostingControlPanelLogger.LogHostingControlPanelException(ex);
                //ignore
            }

            return accountIsEmpty;
        }

        /// <summary>
        /// Lists every DomainRegDomain service on the account using a default PagingInfo. The
        /// empty-name check runs before the core API is called.
        /// </summary>
        private static List<ProvisioningService> GetAllDomainRegDomainServicesForAccount(string accountName)
        {
            if (string.IsNullOrEmpty(accountName))
            {
                throw new Exception("Account name cannot be empty!");
            }

            var coreApi = SelmevikServiceChannelManager.GetCoreService();
            var paging = new PagingInfo();

            return coreApi.FindServicesByNamesForAccount(
                accountName, new string[] { "DomainRegDomain" }, ref paging).ToList();
        }

        /// <summary>
        /// Returns the registered domains that belong to one package group. Each domain
        /// subscription in the group is matched to the DomainRegDomain service whose logicalId
        /// equals the subscription's ServiceId attribute, and subscriptions without a matching
        /// service are dropped. Returns null, not an empty list, when the account has no
        /// DomainRegDomain services at all.
        /// </summary>
        private static List<ProvisioningService> GetDomainRegDomainServicesForSelectedPackage(string accountName, string packageGroupId)
        {
            if (string.IsNullOrEmpty(packageGroupId))
            {
                throw new Exception("Package group id cannot be empty!");
            }

            if (string.IsNullOrEmpty(accountName))
            {
                throw new Exception("Account name cannot be empty!");
            }

            var availableDomainRegDomains = GetAllDomainRegDomainServicesForAccount(accountName);

            return availableDomainRegDomains == null || !availableDomainRegDomains.Any() ?  null  :
                SubscriptionHelper.GetSubscriptionsForAccount(accountName, "PackageGroupId", packageGroupId, null)
                .Where(s => s.Type.ToLower().Equals("domain")).ToList()
                .Select(subscription => availableDomainRegDomains.FirstOrDefault(d => d.logicalId.Equals(subscription.CustomAttributes["ServiceId"])))
                .Where(s => s != null).ToList();
        }

        /// <summary>
        /// The package id is that of the first CsDomainRegList service on the account. An empty
        /// account name always throws, whatever shouldThrowException says.
        /// </summary>
        public static string GetDomainRegDomainPackageId(string accountName, bool shouldThrowException, ICoreApi coreApi = null)
        {
            if (string.IsNullOrEmpty(accountName))
            {
                throw new Exception("Account name cannot be empty!");
            }

            try
            {
                coreApi = coreApi == null ? SelmevikServiceChannelManager.GetCoreService(false) : coreApi;

                var paging = new PagingInfo();
                var domainRegConfig = coreApi.FindServicesByNamesForAccount(
                    accountName, new string[] { "CsDomainRegList" }, ref paging).FirstOrDefault();

                if (domainRegConfig == null && shouldThrowException)
                {
                    // This exception is caught just below, logged, and thrown again wrapped under
                    // the same message.
                    throw new Exception(string.Format("Cannot load CsDomainRegList for account: '{0}'.", accountName));
                }

                // Reached with a null config only when shouldThrowException is false, and then
                // returns null.
                return domainRegConfig != null ? domainRegConfig.packageId : null;
            }
            catch (Exception ex)
            {
                HostingControlPanelLogger.LogHostingControlPanelException(ex);

                if (shouldThrowException)
                {
                    throw new Exception(string.Format("Cannot load CsDomainRegList for account: '{0}'.", accountName), ex);
                }

                return null;
            }
        }

        /// <summary>
        /// Returns one page of mergeable services and sets itemCount to the total across all pages.
        /// Pages are zero-based in the multi-package branch, where page 0 skips nothing.
        /// </summary>
        public static List<ProvisioningService> GetServicesForDisplay(string account, string packageGroupId, List<MergeableServiceConfig> mergeableServices, int pageNumber, int pageSize, ICoreApi coreApi, ref long itemCount)
        {
            List<ProvisioningService> availableMergeableServices = new List<ProvisioningService>();
            var servicesSearchCriteria = new List<ServiceSearchCriteria>();

            //Add configured services to critiria
            foreach (var mergeService in mergeableServices)
            {
                servicesSearchCriteria.Add(new ServiceSearchCriteria
                {
                    ServiceName = mergeService.ServiceName,
                    ServicePath = mergeService.ServicePath,
                });
            }

            var domainRegDomains = default(List<ProvisioningService>);

            if (GeneralHelper.IsMultiPackageEnabled())
            {
                // In multi-package mode, the full result is fetched and filtered to the selected
                // package here, then paged in memory, so itemCount reflects the filtered list.
                var selectedPackageId = PackageSelectHelper.GetSelectedPackageId((System.Web.Routing.RouteData)null);
                var regularServices = coreApi.FindServicesByPath(
                    servicesSearchCriteria.ToArray(), null, account, null, true).Where(p => p.packageId == selectedPackageId).ToList();

                itemCount = regularServices.Count;

                availableMergeableServices = regularServices.Skip(pageNumber * pageSize).Take(pageSize).ToList();
                domainRegDomains = GetDomainRegDomainServicesForSelectedPackage(account, packageGroupId);

                if (domainRegDomains != null && domainRegDomains.Any())
                {
                    // Registered domains follow the regular services and are paged with them, so
                    // itemCount counts them once on top of the regular services. Example: 15
                    // regular and 3 domains give itemCount 18, 10 items on page 0 and 8 on page 1
                    // with size 10.
                    itemCount += domainRegDomains.Count();
                    availableMergeableServices = regularServices.Concat(domainRegDomains).Skip(pageNumber * pageSize).Take(pageSize).ToList();
                }
            }
            else
            {
                // Without multi-package mode, the core API does the paging and fills itemCount,
                // and registered domains are not added separately.
                availableMergeableServices = coreApi.FindServicesByPathWithPaging(ref itemCount,
                    servicesSearchCriteria.ToArray(), null, account, null, true, pageNumber, pageSize).ToList();
            }

            return availableMergeableServices;
        }

        /// <summary>
        /// One cache per process, holding failed-validation counts keyed by the caller's CacheItem
        /// key. Every ValidateUser call that passes a CacheItem reads and writes it.
        /// </summary>
        private static MemoryCache CacheManager = new MemoryCache("MergeAccountCacheManager", null);
    }
}
