/*
 * Static helpers for moving services from one account to another. For a hostname change,
 * CreateServiceTree walks a service and its descendants through the core API.
 * UpdateAllDnsZonesAndHostnames then goes down that tree and, through the CoreCommandExecutor,
 * removes mail and statistics services, changes matching host properties, or removes and re-adds
 * certain services. AddDnsRecords copies DNS zones and their records into a target account and
 * skips records that already exist there. The remaining helpers clone services, resolve a
 * mergeable property, check what a set of services holds before a transfer, write audit entries
 * and read configuration switches.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using Selmevik.Web.Base.Validation;
using Selmevik.Web.Plugin.Accounts.Commands;
using Selmevik.Web.Plugin.Accounts.Models;
using Selmevik.Web.Plugin.Accounts.ServiceCommands.Commands;
using Selmevik.Web.Plugin.Domains;
using Selmevik.Web.Plugin.HCP.Provisioning.Helpers.ActionTrail;
using Selmevik.Web.Plugin.HCP.Provisioning.Helpers.AuditLog;
using Selmevik.Web.Plugin.ServiceReferences;
using Selmevik.Web.Plugin.ServiceReferences.SelmevikBillingApi;
using Selmevik.Web.Plugin.ServiceReferences.CoreAPI;

namespace Selmevik.Web.Plugin.Accounts.Helpers
{
    /// <summary>
    /// Stateless container: every member is static and works only on the arguments and API clients
    /// it is given.
    /// </summary>
    internal class GeneralHelper
    {
        /// <summary>
        /// Returns a fresh copy of the service as stored by the core API, looked up by logicalId
        /// and owner. If that lookup throws or returns null, it builds a copy by hand instead.
        /// </summary>
        public static ProvisioningService CloneService(ProvisioningService service, ICoreApi coreApi)
        {
            if (service == null) return null;

            ProvisioningService cachedService = null;
            // A lookup failure is logged and not rethrown, so a broken API call falls back to the
            // manual copy below.
            try
            {
                cachedService = coreApi.GetServiceById(service.logicalId, service.AccountOwnerId);
            }
            catch (Exception ex)
            {
                HostingControlPanelLogger.LogHostingControlPanelException(new Exception(string.Format("Exception occurred while loading a service from database during the cloning of {0} service, will be continued with manual cloning.", service.name), ex));
            }

            if (cachedService != null)
            { 
                return cachedService; 
            }

            // The manual copy assigns the scalar fields directly. ExtensionData therefore refers
            // to the same object as in the source.
            cachedService = new ProvisioningService();
            cachedService.AccountOwnerId = service.AccountOwnerId;
            cachedService.CurrentRequestId = service.CurrentRequestId;
            cachedService.Description = service.Description;
            cachedService.disabled = service.disabled;
            cachedService.ExtensionData = service.ExtensionData;
            cachedService.friendlyName = service.friendlyName;
            cachedService.InstanceId = service.InstanceId;
            cachedService.InstanceName = service.InstanceName;
            cachedService.IsInitialized = service.IsInitialized;
            cachedService.logicalId = service.logicalId;
            cachedService.name = service.name;
            cachedService.packageId = service.packageId;
            // The parent chain is cloned recursively, so each ancestor is first looked up through
            // the API in the same way.
            cachedService.Parent = CloneService(service.Parent, coreApi);
            cachedService.physicalId = service.physicalId;
            // Each property gets a new ProvisioningServiceProperty, so edits to the copy's
            // property values leave the source untouched.
            cachedService.properties = new ProvisioningServiceProperty[service.properties.Length];
            for (var i = 0; i < service.properties.Length; i++)
            {
                cachedService.properties[i] = new ProvisioningServiceProperty()
                {
                    Description = service.properties[i].Description,
                    ExtensionData = service.properties[i].ExtensionData,
                    ID = service.properties[i].ID,
                    IsKey = service.properties[i].IsKey,
                    LastChangeTime = service.properties[i].LastChangeTime,
                    Name = service.properties[i].Name,
                    PropertyType = service.properties[i].PropertyType,
                    propStringValue = service.properties[i].propStringValue
                };
            }
            cachedService.provisioningDescription = service.provisioningDescription;
            cachedService.Restricted = service.Restricted;
            cachedService.Status = service.Status;

            return cachedService;
        }

        /// <summary>
        /// Wraps a single name/path/parent criterion in an array, because FindServicesByPath takes
        /// a criteria list. The result is materialised as a list.
        /// </summary>
        public static List<ProvisioningService> GetServicesByPath(string serviceName, string servicePath, ProvisioningService parent, string account, ICoreApi coreApi)
        {
            var criteria = new List<ServiceSearchCriteria> {
                new ServiceSearchCriteria()
                {
                    ParentService = parent,
                    ServiceName = serviceName,
                    ServicePath = servicePath
                }
            };

            return coreApi.FindServicesByPath(criteria.ToArray(), null, account, string.Empty, true).ToList();
        }

        /// <summary>
        /// Builds the tree depth-first: each node asks the API for its direct children and recurses
        /// into each one. Every child's tree records the service it was found under as its parent.
        /// </summary>
        public static ServiceTree CreateServiceTree(ProvisioningService service, ProvisioningService parent, string sourceAccount, ICoreApi coreApi)
        {
            if (service == null)
            {
                return null;
            }

            var totalRows = -1;
            // Children are requested as a single page of up to short.MaxValue rows. The total row
            // count is discarded.
            var childServices = coreApi.ListExistingServices(out totalRows, service, true, sourceAccount, false, 0, short.MaxValue).ToList();

            var serviceTree = new ServiceTree(service, parent);
            foreach (var childService in childServices)
            {
                serviceTree.ChildServices.Add(CreateServiceTree(childService, service, sourceAccount, coreApi));
            }

            return serviceTree;
        }

        /// <summary>
        /// Recursive hostname update for one tree node. The three special service types are removed
        /// and recreated, and their children are not visited. Any other node first loses its
        /// CsMailSupport and CsAwstats children, then has its own properties modified, then has its
        /// remaining children processed the same way.
        /// </summary>
        public static void UpdateAllDnsZonesAndHostnames(ServiceTree tree, ProvisioningService parentService, string accountName, string hostname, CoreCommandExecutor commandExecutor)
        {
            string[] especialCases = { "CsHostRedirection", "CsHostFrameRedirection", "DnsZone" };
            if (especialCases.Contains(tree.Service.name))
            {
                UpdateSpeciallyTreatedService(tree, hostname, commandExecutor);
                return;
            }
            
            // The mail and statistics removals come before the recursion. UpdateChildServices
            // skips those names, so the removed services are never modified afterwards.
            DeleteMailSupport(tree, commandExecutor);
            
            DeleteAwstats(tree, commandExecutor);

            UpdateRootService(tree.Service, hostname, commandExecutor);

            UpdateChildServices(tree, accountName, hostname, commandExecutor);
        }

        /// <summary>
        /// Recurses into each child except CsLinuxAlias, CsMailSupport and CsAwstats. Because
        /// CsLinuxAlias children are skipped here, the CsLinuxAlias branch in GetPropertiesToUpdate
        /// is reached only when such a service is the tree passed in at the top.
        /// </summary>
        private static void UpdateChildServices(ServiceTree tree, string accountName, string hostname, CoreCommandExecutor commandExecutor)
        {
            if (tree.ChildServices == null || !tree.ChildServices.Any())
            {
                return;
            }
            else
            {
                foreach (var childTree in tree.ChildServices)
                {
                    string[] skip = { "CsLinuxAlias", "CsMailSupport", "CsAwstats" };

                    if (skip.Contains(childTree.Service.name))
                    {
                        continue;
                    }

                    // The child's own recorded parent is passed as the parent service, so the
                    // tree's structure drives the recursion.
                    UpdateAllDnsZonesAndHostnames(childTree, childTree.Parent, accountName, hostname, commandExecutor);
                }
            }
        }

        /// <summary>
        /// Removes only the first direct child named CsAwstats. Any further CsAwstats children are
        /// left in place.
        /// </summary>
        private static void DeleteAwstats(ServiceTree serviceTree, CoreCommandExecutor commandExecutor)
        {
            if (serviceTree.ChildServices == null || !serviceTree.ChildServices.Any())
            {
                return;
            }
            else
            {
                var awstatsTree = serviceTree.ChildServices.Where(s => s.Service.name == "CsAwstats").FirstOrDefault();
                if (awstatsTree == null)
                {
                    return;
                }

                commandExecutor.ExecuteCommand(new RemoveServiceCommand(awstatsTree.Service));
            }
        }

        /// <summary>
        /// Collects the changed properties and issues a ModifyServiceCommand only when at least one
        /// property differs. A service with none of the checked properties produces no command.
        /// </summary>
        private static void UpdateRootService(ProvisioningService service, string hostname, CoreCommandExecutor commandExecutor)
        {
            Dictionary<string, string> propertiesToChange = new Dictionary<string, string>();
            GetPropertiesToUpdate(service, hostname, propertiesToChange);

            if (propertiesToChange.Any())
            {
                commandExecutor.ExecuteCommand(new ModifyServiceCommand(service, propertiesToChange));
            }
        }

        /// <summary>
        /// Uses containment matching for Host, Zonename and DnsZone. The service is then removed
        /// and added again under the same parent, owner and package with those property overrides.
        /// The add runs even when no property matched, in which case the service is simply
        /// recreated.
        /// </summary>
        private static void UpdateSpeciallyTreatedService(ServiceTree tree, string hostname, CoreCommandExecutor commandExecutor)
        {
            Dictionary<string, string> propertiesToChange = new Dictionary<string, string>();
            GetPropertyForUpdate(tree.Service, "Host", hostname, propertiesToChange, false);
            GetPropertyForUpdate(tree.Service, "Zonename", hostname, propertiesToChange, false);
            GetPropertyForUpdate(tree.Service, "DnsZone", hostname, propertiesToChange, false);

            commandExecutor.ExecuteCommand(new RemoveServiceCommand(tree.Service));
            commandExecutor.ExecuteCommand(new AddServiceCommand(tree.Service, propertiesToChange, tree.Parent, tree.Service.AccountOwnerId, null, tree.Service.packageId));
        }

        /// <summary>
        /// Handles only the first direct CsMailSupport child. Its mail services are removed one by
        /// one before the CsMailSupport service itself.
        /// </summary>
        private static void DeleteMailSupport(ServiceTree serviceTree, CoreCommandExecutor commandExecutor)
        {
            if (serviceTree.ChildServices == null || !serviceTree.ChildServices.Any())
            {
                return;
            }
            else
            {
                var mailService = serviceTree.ChildServices.Where(s => s.Service.name == "CsMailSupport").FirstOrDefault();
                if (mailService == null)
                {
                    return;
                }

                // Mail services under MailDomain are removed before their CsMailSupport parent. A
                // CsMailSupport without a MailDomain child has none to remove.
                var mailDomain = mailService.ChildServices.FirstOrDefault(s => s.Service.name == "MailDomain");
                var mailServices = mailDomain != null ? mailDomain.ChildServices.ToList() : new List<ServiceTree>();
                foreach (var mailServ in mailServices)
                {
                    commandExecutor.ExecuteCommand(new RemoveServiceCommand(mailServ.Service));
                }

                commandExecutor.ExecuteCommand(new RemoveServiceCommand(mailService.Service));
            }
        }

        /// <summary>
        /// Writes one audit entry per validation error on the target account. The entry text
        /// appends the source account, for example "Too many attempts. Account that is causing this
        /// error is acc1." The error object itself goes into the extra data.
        /// </summary>
        public static void LogTooManyAttempts(SelmevikServerSideValidationException exc, string sourceAccount, string targetAccount)
        {
            foreach (var error in exc.Errors)
            {
                var description = string.Format("{0} {1}", error.ErrorMessage, string.Format("Account that is causing this error is {0}.", sourceAccount));
                HostingControlPanelAuditLogger.Log("User Validation", description, targetAccount, string.Empty, new Dictionary<string, object> { { "Error", error } });
            }
        }
        /// <summary>
        /// DnsZone, Hostname and Domain are checked for exact equality with the hostname on every
        /// service. Certain service types then add a containment check on one extra property.
        /// Because later calls overwrite the same dictionary key, the containment result for
        /// Hostname on CsLinuxBinding replaces the earlier exact-match result.
        /// </summary>
        private static void GetPropertiesToUpdate(ProvisioningService service, string hostname, Dictionary<string, string> propertiesToChange)
        {
            GetPropertyForUpdate(service, "DnsZone", hostname, propertiesToChange);
            GetPropertyForUpdate(service, "Hostname", hostname, propertiesToChange);
            GetPropertyForUpdate(service, "Domain", hostname, propertiesToChange);

            if (service.name == "CsParkedHost")
            {
                GetPropertyForUpdate(service, "Host", hostname, propertiesToChange, false);
            }

            if (service.name == "CsLinuxAlias")
            {
                // First throws when the service has no Sitename property. The value is compared
                // with itself, so an existing Sitename always gets the update suffix.
                string sitename = service.properties.First(p => p.Name == "Sitename").propStringValue;
                GetPropertyForUpdate(service, "Sitename", sitename, propertiesToChange);
            }

            if (service.name == "CsLinuxBinding")
            {
                GetPropertyForUpdate(service, "Hostname", hostname, propertiesToChange, false);
            }

            if (service.name == "ApacheWebAlias")
            {
                GetPropertyForUpdate(service, "AliasHostname", hostname, propertiesToChange, false);
            }
        }

        public static void GetPropertyForUpdate(ProvisioningService service, string property, string propertyValue, Dictionary<string, string> propertiesToChange, bool checkEquality = true)
        {
            if (checkEquality)
            {
                if (service.properties.Any(s => s.Name == property) && service.properties.First(p => p.Name == property).propStringValue == propertyValue)
                {
                    // The indexer overwrites an existing key, so repeated calls for the same
                    // property keep the last matching result.
                    propertiesToChange[property] = propertyValue + SelmevikService.Instance.UpdateString;
                }
            }
            else
            {
                if (service.properties.Any(s => s.Name == property) && service.properties.First(p => p.Name == property).propStringValue.Contains(propertyValue))
                {
                    propertiesToChange[property] = service.properties.First(p => p.Name == property).propStringValue + SelmevikService.Instance.UpdateString;
                }
            }
        }

        /// <summary>
        /// For each source zone, reuses the target-account zone with the same Zonename under the
        /// parent service, or creates one by adding the source zone there. Only the source's
        /// DnsZoneRecord children that have no Label and DnsType twin in that target zone are then
        /// added.
        /// </summary>
        public static void AddDnsRecords(ProvisioningService parentService, List<ServiceTree> dnsZoneSourceTree, string targetAccount, CoreCommandExecutor commandExecutor)
        {
            var targetDnsZones = GetServicesByPath("DnsZone", string.Empty, parentService, targetAccount, commandExecutor.coreApi);

            foreach (var dnsZoneSourceService in dnsZoneSourceTree)
            {
                ProvisioningService targetDnsZone = null;
                // Every zone on both sides is expected to carry a Zonename property. First throws
                // otherwise.
                if (targetDnsZones.Any(d => d.properties.First(p => p.Name == "Zonename").propStringValue == dnsZoneSourceService.Service.properties.First(p => p.Name == "Zonename").propStringValue))
                {
                    targetDnsZone = targetDnsZones.First(d => d.properties.First(p => p.Name == "Zonename").propStringValue == dnsZoneSourceService.Service.properties.First(p => p.Name == "Zonename").propStringValue);
                }
                else
                {
                    // The service returned by the add command becomes the zone that new records
                    // are attached to.
                    targetDnsZone = commandExecutor.ExecuteCommand(new AddServiceCommand(dnsZoneSourceService.Service, null, parentService, targetAccount, null, null));
                }

                var serivcesToAdd = dnsZoneSourceService.ChildServices.Where(s => s.Service.name == "DnsZoneRecord").Select(s => s.Service).ToList();
                var totalRows = 0;
                // Existing records in the target zone are read in one page of up to Int32.MaxValue
                // rows, keeping only DnsZoneRecord services.
                var existingDnsRecords = commandExecutor.coreApi.ListExistingServices(out totalRows, targetDnsZone, true, targetAccount, false, 0, Int32.MaxValue).
                    Where(s => s.name == "DnsZoneRecord").ToList();

                // De-duplication runs only when both lists are non-empty. Otherwise every source
                // record is added.
                if (serivcesToAdd != null && serivcesToAdd.Any() && existingDnsRecords != null && existingDnsRecords.Any())
                {
                    DeleteDuplicateRecords(existingDnsRecords, ref serivcesToAdd);
                }

                foreach (var serv in serivcesToAdd)
                {
                    commandExecutor.ExecuteCommand(new AddServiceCommand(serv, null, targetDnsZone, targetAccount, null, null));
                }
            }
        }

        /// <summary>
        /// For each existing record, removes at most one candidate with the same Label and DnsType.
        /// Example: existing A "www", candidates A "www" and MX "@" leaves only MX "@" to add. Two
        /// identical A "www" candidates against one existing record would leave one of them.
        /// </summary>
        private static void DeleteDuplicateRecords(List<ProvisioningService> existingRecords, ref List<ProvisioningService> servicesToAdd)
        {
            foreach (var dnsRec in existingRecords)
            {
                if (servicesToAdd.Any(s => s.properties.First(p => p.Name == "Label").propStringValue == dnsRec.properties.First(p => p.Name == "Label").propStringValue
                    && s.properties.First(p => p.Name == "DnsType").propStringValue == dnsRec.properties.First(p => p.Name == "DnsType").propStringValue))
                {
                    servicesToAdd.Remove(servicesToAdd.First(s => s.properties.First(p => p.Name == "Label").propStringValue == dnsRec.properties.First(p => p.Name == "Label").propStringValue
                                        && s.properties.First(p => p.Name == "DnsType").propStringValue == dnsRec.properties.First(p => p.Name == "DnsType").propStringValue));
                }
            }
        }

        /// <summary>
        /// Picks the service whose property is read: a clone of the given service by default, or
        /// the first service found along the configured paths. The property read is PropertyName
        /// when set, otherwise DomainNameProperty.
        /// </summary>
        public static void GetMergeableServiceProperty(MergeableServiceConfig mergeableService, ProvisioningService service, out string propertyName, out string propertyValue, ICoreApi coreApi)
        {
            ProvisioningService specificService = CloneService(service, coreApi);

            if (!string.IsNullOrEmpty(mergeableService.PropertyServiceName))
            {
                // PropertyServiceName holds comma-separated alternatives, tried in order until one
                // resolves.
                var servicesPath = mergeableService.PropertyServiceName.Split(',').ToList();
                foreach (var serviceP in servicesPath)
                {
                    // The last slash segment is the service name and the rest is rebuilt as a
                    // prefix with a trailing slash. For example, "Web/Site/CsLinuxBinding" gives
                    // name "CsLinuxBinding" and path "Web/Site/", while a bare name gives an empty
                    // path.
                    var servicePath = serviceP.Split('/').ToList();
                    var serviceName = servicePath.Last();
                    servicePath.RemoveAt(servicePath.Count - 1);
                    var path = string.Empty;
                    foreach (var pathPart in servicePath)
                    {
                        path = path + pathPart + '/';
                    }

                    // Searches are rooted at the original service and its owner account, not at
                    // the clone made above.
                    specificService = GetServicesByPath(serviceName, path, service, service.AccountOwnerId, coreApi).FirstOrDefault();
                    if (specificService != null)
                    {
                        break;
                    }
                }

                // Reached only when every alternative path came back empty. The message lists all
                // the paths that were tried.
                if (specificService == null)
                {
                    throw new Exception(string.Format("Cannot load service from path => {0}.", string.Join(",", servicesPath)));
                }
            }

            if (!string.IsNullOrEmpty(mergeableService.PropertyName))
            {
                propertyValue = specificService.properties.Where(p => p.Name == mergeableService.PropertyName).FirstOrDefault().propStringValue;
                propertyName = mergeableService.PropertyName;
            }
            else
            {
                propertyValue = specificService.properties.Where(p => p.Name == mergeableService.DomainNameProperty).FirstOrDefault().propStringValue;
                propertyName = mergeableService.DomainNameProperty;
            }
        }

        /// <summary>
        /// Returns true only when the billing setting MULTIPACKAGE is "true" in any letter case. A
        /// null setting gives false, and so does a logged exception from GetSetting. Obtaining the
        /// billing client happens outside the try block.
        /// </summary>
        public static bool IsMultiPackageEnabled()
        {
            var billingService = SelmevikServiceChannelManager.GetBilingService();
            bool multiPackageEnabled = false;
            try
            {
                var isEnabled = billingService.GetSetting("MULTIPACKAGE");
                if (isEnabled != null && isEnabled.ToLower() == "true")
                {
                    multiPackageEnabled = true;
                }
            }
            catch (Exception ex)
            {
                HostingControlPanelLogger.LogHostingControlPanelException(ex);
            }

            return multiPackageEnabled;
        }

        /// <summary>
        /// Loads every id for the account and throws if the list is empty or any id fails to load.
        /// Database services only set hasDatabase. The mail and web-content flags are ORed in per
        /// service, so values the caller passes as true stay true.
        /// </summary>
        public static void CheckServicesForTransfer(string[] serviceIds, string accountName, ref bool hasMailAccounts,  ref bool hasWebContent, ref bool hasDatabase, ref bool canTransferDomainAlias, ICoreApi coreApi)
        {
            if (serviceIds == null || serviceIds.Length == 0)
            {
                throw new Exception("Cannot do necessary check without services!");
            }

            var services = new List<ProvisioningService>();
            foreach (var serviceId in serviceIds)
            {
                ProvisioningService specificService = coreApi.GetServiceById(serviceId, accountName);
                if (specificService == null)
                {
                    throw new Exception(string.Format("Cannot load service with id: {0}", serviceId));
                }

                services.Add(specificService);
            }

            // RemoveAll both sets the database flag and drops those services from the checks that
            // follow.
            hasDatabase = services.RemoveAll(s => s.name == "CsDatabase") > 0;

            // With only databases selected, alias transfer is allowed and the mail and web flags
            // keep the values the caller passed in.
            if (services.Count == 0) //only database
            {
                canTransferDomainAlias = true;
                return;
            }

            canTransferDomainAlias = WebsiteHelper.CanTransferDomainAlias(services, accountName, coreApi);
            // When alias transfer is refused, the mail and web checks are skipped entirely.
            if (!canTransferDomainAlias)
            {
                return;
            }

            foreach (var service in services)
            {
                // Short-circuit OR stops calling the helper once a flag is already true.
                hasMailAccounts = hasMailAccounts || MailSupportHelper.HasMailAccounts(service, accountName, coreApi);
                hasWebContent = hasWebContent || WebsiteHelper.HasWebContent(service, accountName, coreApi);
            }  
        }

        /// <summary>
        /// Audit entry keyed by the service's logicalId, with the service object attached as extra
        /// data.
        /// </summary>
        public static void LogServiceMoved(ProvisioningService service, string sourceAccount, string targetAccount, string accountToLogOn)
        {
            HostingControlPanelAuditLogger.Log("SERVICE_MOVED", string.Format("Service {0} is successfully transferred from source account {1} to target account {2}.", service.name, sourceAccount, targetAccount), accountToLogOn, service.logicalId, new Dictionary<string, object> { { "Service", service } });
        }

        /// <summary>
        /// Audit entry keyed by the subscription's FriendlyId, with the subscription attached as
        /// extra data.
        /// </summary>
        public static void LogSubscriptionUpdated(Subscription subscription, string sourceAccount, string targetAccount, string accountToLogOn)
        {
            HostingControlPanelAuditLogger.Log("SUBSCRIPTION_UPDATED", string.Format("Subscription {0} is successfully updated from source account {1} to target account {2}.", subscription.FriendlyId, sourceAccount, targetAccount), accountToLogOn, subscription.FriendlyId, new Dictionary<string, object> { { "Subscription", subscription } });
        }

        /// <summary>
        /// Unlike MULTIPACKAGE, the app setting must be exactly lowercase "true". A missing key or
        /// any exception yields false.
        /// </summary>
        public static bool ShouldUseMergeAccountHookExtra()
        {
            try
            {
                string val = ConfigurationManager.AppSettings["UseMergeAccountHookExtra"] != null ? ConfigurationManager.AppSettings["UseMergeAccountHookExtra"].ToString() : "false";
                return val == "true";
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns default(T) when no customisation class is configured, which is null for
        /// reference types. Otherwise the class is resolved by name through Type.GetType and built
        /// with its parameterless constructor.
        /// </summary>
        public static T GetMergeAccountHook<T>()
        {
            var hookClass = MergeAccountHelper.GetMergeServiceCustomizationClass();
            if (string.IsNullOrEmpty(hookClass))
            {
                return default(T);
            }

            // Type.GetType returns null for an unknown name, and Activator.CreateInstance then
            // throws. The cast throws if the created type is not a T.
            return (T)Activator.CreateInstance(Type.GetType(hookClass));
        }
    }
}
