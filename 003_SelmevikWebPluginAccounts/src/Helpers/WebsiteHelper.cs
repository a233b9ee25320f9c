/*
 * Copies a website-type service tree from one account to another and provides checks for deciding
 * what can be transferred. TransferWebsite builds a tree of the source, refuses unhandled service
 * names, reads the site's domain and calls CreateWebsite. Failures there are logged, rolled back
 * on the executor and rethrown wrapped, while success ends with CleanUp. CreateWebsite updates the
 * source tree's DNS zones and hostnames, adds the website under the target parent, copies its
 * DnsZone records, then hands each child to an adder chosen by name. CsLinuxAlias children
 * re-enter CreateWebsite, so aliases are copied like the site itself, one level deeper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selmevik.Web.Plugin.Accounts.Models;
using Selmevik.Web.Plugin.HCP.Provisioning.Helpers.ActionTrail;
using Selmevik.Web.Plugin.ServiceReferences.CoreAPI;
using Selmevik.Web.Plugin.Accounts.Commands;
using Selmevik.Web.Plugin.Accounts.ServiceCommands.Commands;

namespace Selmevik.Web.Plugin.Accounts.Helpers
{
    internal class WebsiteHelper
    {
        internal static ProvisioningService TransferWebsite(ProvisioningService service,
            ProvisioningService targetParentService, string sourceAccount, string targetAccount,
            string bindOnPackageId, CoreCommandExecutor commandExecutor)
        {
            // Checked before the tree is built, so nothing has been executed when this throws.
            if (string.IsNullOrEmpty(bindOnPackageId))
            {
                throw new Exception("Package id on which new services will be transferred cannot be empty!");
            }

            // The tree is built before the name check and outside the try block. Failures here
            // propagate unwrapped and without a rollback.
            ServiceTree serviceTree = GeneralHelper.CreateServiceTree(service, null, sourceAccount, commandExecutor.coreApi);

            ProvisioningService addedService = null;
            // Only the five names listed in IsSpeciallyTreatedWebsite pass. Others throw here
            // before any command runs, with no rollback.
            if (!IsSpeciallyTreatedWebsite(service.name))
            {
                throw new Exception(string.Format("Unhandled transfer of website service {0}.", service.name));
            }
            try
            {
                // Takes the first Domain or Hostname property. If neither exists, First throws
                // inside the try block, which logs and rolls back.
                string currentDomain = serviceTree.Service.properties.First(p => p.Name == "Domain" || p.Name == "Hostname").propStringValue;
                addedService = CreateWebsite(serviceTree, targetParentService, sourceAccount, targetAccount,
                            currentDomain, bindOnPackageId, commandExecutor);
            }
            catch (Exception ex)
            {
                HostingControlPanelLogger.LogHostingControlPanelException(ex);
                // Rolls back every command executed so far, then rethrows the error with the
                // original as its inner exception.
                commandExecutor.RollbackToPreviousState();
                throw new Exception("Website transfer failed", ex);
            }

            commandExecutor.CleanUp();
            // This check runs after CleanUp, so a null website is reported without a rollback.
            if (addedService == null)
            {
                throw new Exception(string.Format("Cannot add service {0} for account {1}.", service.name, targetAccount));
            }
            return addedService;
        }

        private static ProvisioningService CreateWebsite(ServiceTree sourceWebsiteTree, ProvisioningService targetParentService,
            string sourceAccount, string targetAccount, string domain, string newPackageId, CoreCommandExecutor commandExecutor)
        {
            // Runs against the source tree with the resolved domain before anything is added to
            // the target account.
            GeneralHelper.UpdateAllDnsZonesAndHostnames(sourceWebsiteTree, null, sourceAccount, domain, commandExecutor);
            // The new website is added with an empty RootFolderParentPath.
            var accountProperties = new Dictionary<string, string>
						{
							{ "RootFolderParentPath", string.Empty },
						};

            // The package id is passed only here and to mail-support children. Other children are
            // added without it.
            ProvisioningService newWebsite = commandExecutor.ExecuteCommand(new AddServiceCommand(sourceWebsiteTree.Service,
                accountProperties, targetParentService, targetAccount, null, newPackageId));

            // Only direct DnsZone children supply records for the new website. DnsZone has no case
            // in the switch below, so it is handled only here.
            List<ServiceTree> childServices = sourceWebsiteTree.ChildServices.Where(z => z.Service.name.Equals("DnsZone")).ToList();
            GeneralHelper.AddDnsRecords(newWebsite, childServices, targetAccount, commandExecutor);
            AddChildServices(sourceWebsiteTree, newWebsite, sourceAccount, targetAccount, newPackageId, commandExecutor);
            return newWebsite;
        }

        private static void AddChildServices(ServiceTree sourceWebsiteTree, ProvisioningService targetParentWebsite,
            string sourceAccount, string targetAccount, string newPackageId, CoreCommandExecutor commandExecutor)
        {
            // A child whose name matches no case, including DnsZone, is skipped without error.
            foreach (ServiceTree childService in sourceWebsiteTree.ChildServices)
            {
                switch (childService.Service.name)
                {
                    case "CsAwstats":
                        AddAwstats(childService, targetParentWebsite, sourceAccount, targetAccount, commandExecutor);
                        break;

                    case "SslRedirect":
                        AddSslRedirect(childService, targetParentWebsite, sourceAccount, targetAccount, commandExecutor);
                        break;

                    case "CsMailSupport":
                        MailSupportHelper.AddCsMailSupport(childService, targetParentWebsite, sourceAccount, targetAccount, newPackageId, commandExecutor);
                        break;

                    case "CsExchangeMailSupport":
                        MailSupportHelper.AddExchangeMailSupport(childService, targetParentWebsite, targetAccount, commandExecutor);
                        break;

                    // The alias becomes a full website under the newly created site, and its own
                    // children are dispatched again by the same switch.
                    case "CsLinuxAlias":
                        AddLinuxAlias(childService, targetParentWebsite, sourceAccount, targetAccount, newPackageId, commandExecutor);
                        break;
                }
            }
        }

        /// <summary>
        /// Reuses a CsAwstats service already present under the new parent, adding one only if the
        /// lookup finds none. Either way, the source's DnsZone records are copied onto it.
        /// </summary>
        private static void AddAwstats(ServiceTree sourceServiceTree, ProvisioningService targetParentService,
            string sourceAccount, string targetAccount, CoreCommandExecutor commandExecutor)
        {
            ProvisioningService newAwstats = GeneralHelper.GetServicesByPath("CsAwstats",
                    string.Empty, targetParentService, targetAccount, commandExecutor.coreApi).FirstOrDefault();
            if (newAwstats == null)
            {
                var accountProperties = new Dictionary<string, string>
						{
							{ "RootFolderParentPath", string.Empty },
						};

                newAwstats = commandExecutor.ExecuteCommand(new AddServiceCommand(sourceServiceTree.Service, accountProperties,
                    targetParentService, targetAccount));
            }
            List<ServiceTree> childServices = sourceServiceTree.ChildServices.Where(z => z.Service.name.Equals("DnsZone")).ToList();
            if (childServices.Count > 0)
            {
                GeneralHelper.AddDnsRecords(newAwstats, childServices, targetAccount, commandExecutor);
            }
        }

        /// <summary>
        /// If the target lacks SslRedirect, it is copied as is. Otherwise only Status is
        /// synchronised: when the target and source values differ, the target is modified to the
        /// source's value, and when they match nothing runs.
        /// </summary>
        private static void AddSslRedirect(ServiceTree sourceServiceTree, ProvisioningService parentService, string sourceAccount, string targetAccount, CoreCommandExecutor commandExecutor)
        {
            ProvisioningService sslRedirectService = GeneralHelper.GetServicesByPath("SslRedirect",
                    string.Empty, parentService, targetAccount, commandExecutor.coreApi).FirstOrDefault();
            if (sslRedirectService == null)
            {
                commandExecutor.ExecuteCommand(new AddServiceCommand(sourceServiceTree.Service, null,
                    parentService, targetAccount));
            }
            else
            {
                // Both services must carry a Status property, or First throws and the transfer is
                // rolled back.
                string statusInTarget = sslRedirectService.properties.First(p => p.Name == "Status").propStringValue;
                string statusInSource = sourceServiceTree.Service.properties.First(p => p.Name == "Status").propStringValue;
                if (statusInTarget != statusInSource)
                {
                    var propertiesTobeModified = new Dictionary<string, string>
					{
						{ "Status", sourceServiceTree.Service.properties.First(p => p.Name == "Status").propStringValue },
					};
                    commandExecutor.ExecuteCommand(new ModifyServiceCommand(sslRedirectService, propertiesTobeModified));
                }
            }
        }

        private static void AddLinuxAlias(ServiceTree sourceServiceTree, ProvisioningService targetParentService,
            string sourceAccount, string targetAccount, string newPackageId, CoreCommandExecutor commandExecutor)
        {
            // Aliases take their domain from Hostname only, whereas TransferWebsite also accepts
            // Domain.
            string domainName = sourceServiceTree.Service.properties.First(p => p.Name == "Hostname").propStringValue;
            CreateWebsite(sourceServiceTree, targetParentService, sourceAccount, targetAccount, domainName,
                newPackageId, commandExecutor);
        }

        /// <summary>
        /// Returns true when the listed children include one named exactly "RootFolder". An empty
        /// account name throws before any listing.
        /// </summary>
        public static bool HasWebContent(ProvisioningService service, string accountName, ICoreApi coreApi)
        {
            if (string.IsNullOrEmpty(accountName))
            {
                throw new Exception("Cannot load service - account name is empty.");
            }
            int count = 0;
            List<ProvisioningService> childServices = coreApi.ListExistingServices(out count, service, true,
                accountName, true, 0, Int16.MaxValue).ToList();
            return childServices.Any(s => s.name == "RootFolder");
        }

        /// <summary>
        /// Each service that targets a domain needs another service in the same list whose Hostname
        /// or Domain equals that target. The first one lacking a match stops the loop and returns
        /// false. An empty list returns false. For example, with A targeting "x.com" and B whose
        /// Hostname is "x.com", the result is true. With A alone, it is false.
        /// </summary>
        public static bool CanTransferDomainAlias(List<ProvisioningService> services, string accountName, ICoreApi coreApi)
        {
            bool canBeAdded = false;
            foreach (ProvisioningService element in services)
            {
                string targetDomain = MailSupportHelper.GetDomainAliasTargetDomain(element, accountName, coreApi);
                if (string.IsNullOrEmpty(targetDomain))
                {
                    // A service with no target domain counts as transferable on its own. This also
                    // sets the result when it is the last service checked.
                    canBeAdded = true;
                    continue;
                }
                canBeAdded = false;
                foreach (ProvisioningService childService in services)
                {
                    // A service is never matched against itself, so a self-reference does not
                    // satisfy the rule.
                    if (element.logicalId == childService.logicalId)
                    {
                        continue;
                    }
                    // The property value is read without a null check, so every other service in
                    // the list must have a Hostname or Domain property.
                    string currentDomain = childService.properties.FirstOrDefault(s => s.Name == "Hostname" || s.Name == "Domain").propStringValue;
                    if (targetDomain == currentDomain)
                    {
                        canBeAdded = true;
                        break;
                    }
                }
                if (!canBeAdded)
                {
                    break;
                }
            }
            return canBeAdded;
        }

        /// <summary>
        /// The match is exact and case-sensitive. A null or empty name throws instead of returning
        /// false.
        /// </summary>
        public static bool IsSpeciallyTreatedWebsite(string serviceName)
        {
            if (string.IsNullOrEmpty(serviceName))
            {
                throw new Exception("Service name cannot be empty.");
            }
            string[] websitesHandled = { "CsLinuxWebsite", "CsDomainParking", "CsDomainNoWebsite",
                "CsDomainRedirection", "CsDomainFrameRedirection" };
            return websitesHandled.Contains(serviceName);
        }
    }
}
