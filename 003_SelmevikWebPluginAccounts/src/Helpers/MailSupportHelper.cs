/*
 * Copies mail configuration from a source service tree into a target account's provisioning
 * hierarchy, and answers two read-only questions about existing mail services. Both copy paths
 * follow the same sequence: remove any existing mail support under the target parent, re-add the
 * source service, then recreate the source children beneath the new node. All changes go through
 * CoreCommandExecutor commands. All lookups go through GeneralHelper.GetServicesByPath using the
 * executor's coreApi, so each lookup sees services added or removed by earlier commands in the
 * same call. The query methods take an ICoreApi directly and change nothing.
 */
using Selmevik.Web.Plugin.Accounts.Commands;
using Selmevik.Web.Plugin.Accounts.ServiceCommands.Commands;
using Selmevik.Web.Plugin.ServiceReferences.CoreAPI;
using Selmevik.Web.Plugin.Accounts.Models;
using System;
using System.Globalization;
using System.Linq;
using System.Collections.Generic;

namespace Selmevik.Web.Plugin.Accounts.Helpers
{
    /// <summary>
    /// Stateless helper; every method receives the executor or API it works with, so calls from
    /// different accounts share nothing here.
    /// </summary>
    internal class MailSupportHelper
    {
        /// <summary>
        /// Rebuilds the classic mail support under targetParentService from sourceMailSupportTree:
        /// mail support node, its first mail domain, the domain's children, then DNS zones.
        /// </summary>
        internal static void AddCsMailSupport(ServiceTree sourceMailSupportTree, ProvisioningService targetParentService, string sourceAccount, string targetAccount, string newPackageId, CoreCommandExecutor commandExecutor)
        {
            // An existing CsMailSupport is removed first, so the copy replaces it instead of
            // sitting beside it.
            ProvisioningService targetMailSupport = GeneralHelper.GetServicesByPath("CsMailSupport", string.Empty, targetParentService, targetAccount, commandExecutor.coreApi).FirstOrDefault();
            if (targetMailSupport != null)
            {
                commandExecutor.ExecuteCommand(new RemoveServiceCommand(targetMailSupport));
            }

            // This is the only add in the file that passes newPackageId; it ties the new mail
            // support to the target package.
            targetMailSupport = commandExecutor.ExecuteCommand(new AddServiceCommand(sourceMailSupportTree.Service, null, targetParentService, targetAccount, null, newPackageId));
            // The MailDomain is looked up under the newly added service; First throws
            // InvalidOperationException if none is found, which stops the whole copy.
            ProvisioningService targetMailDomain = (GeneralHelper.GetServicesByPath("MailDomain", string.Empty, targetMailSupport, targetAccount, commandExecutor.coreApi)).First();

            // Mail accounts already present under the new domain are removed, so the target ends
            // up with exactly the accounts copied from the source.
            List<ProvisioningService> targetMailAccounts = GeneralHelper.GetServicesByPath("MailAccount", string.Empty, targetMailDomain, targetAccount, commandExecutor.coreApi);
            if (targetMailAccounts.Count > 0)
            {
                foreach (ProvisioningService mailAccount in targetMailAccounts)
                {
                    commandExecutor.ExecuteCommand(new RemoveServiceCommand(mailAccount));
                }
            }

            // The package base is found account-wide (null parent) and narrowed to the new
            // package; it is only read when multi-package mode is on.
            ProvisioningService mainPackageBase = GeneralHelper.GetServicesByPath("CsBase", string.Empty, null, targetAccount, commandExecutor.coreApi).Where(a => a.packageId == newPackageId).FirstOrDefault();
            string mainPackageNumber = string.Empty;
            if (GeneralHelper.IsMultiPackageEnabled())
            {
                // With multi-package enabled, the PackageNumber property becomes a prefix in each
                // mailbox's Maildir path; otherwise the prefix stays empty.
                mainPackageNumber = mainPackageBase.properties.First(p => p.Name == "PackageNumber").propStringValue;
            }

            // A source without a MailDomain child has no mail services to copy.
            ServiceTree sourceMailDomain = sourceMailSupportTree.ChildServices.FirstOrDefault(s => s.Service.name == "MailDomain");
            // Sorting by name descending fixes the creation order to MailAccount, Forwarder,
            // DomainAlias, Catchall, so mail accounts exist before forwarders and the catch-all
            // are added.
            var childsToAdd = sourceMailDomain != null ? sourceMailDomain.ChildServices.OrderByDescending(cs => cs.Service.name).ToList() : new List<ServiceTree>();

            // The Maildir paths use the target domain's name, not the source domain's.
            string mailDomainName = targetMailDomain.properties.First(p => p.Name == "Domain").propStringValue;
            foreach (ServiceTree child in childsToAdd)
            {
                // Child services with any other name are skipped silently.
                switch (child.Service.name)
                {
                    case "MailAccount":
                        AddMailAccount(child, mailDomainName, targetMailDomain, targetAccount, mainPackageNumber, commandExecutor);
                        break;
                    case "Catchall":
                        AddCatchall(child.Service, targetMailDomain, targetAccount, commandExecutor);
                        break;
                    case "DomainAlias":
                        AddDomainAlias(child.Service, targetMailDomain, targetAccount, commandExecutor);
                        break;
                    case "Forwarder":
                        AddMailForwarder(child, targetMailDomain, targetAccount, commandExecutor);
                        break;
                }
            }

            #region Add DnsZone and DnsRecord-s
            // DNS zones are copied only if the source mail support holds at least one; every
            // matching zone is passed on.
            if (sourceMailSupportTree.ChildServices.Any(s => s.Service.name == "DnsZone"))
            {
                GeneralHelper.AddDnsRecords(targetMailSupport, sourceMailSupportTree.ChildServices.Where(s => s.Service.name == "DnsZone").ToList(), targetAccount, commandExecutor);
            }
            #endregion
        }

        /// <summary>
        /// Adds one mail account with a Maildir property computed for the target account, then
        /// copies its direct child services under it unchanged.
        /// </summary>
        private static void AddMailAccount(ServiceTree sourceServiceTree, string domainName, ProvisioningService parentService, string targetAccount, string packageNumber, CoreCommandExecutor commandExecutor)
        {
            IdnMapping impNameId = new IdnMapping();

            // Example: account "ab12345", package number "2", domain "bücher.example", email
            // "info@…" gives "45/2ab12345/xn--bcher-kva.example/info". Without multi-package it
            // gives "45/ab12345/…". The account name needs at least two characters for the
            // Substring call.
            string maildirPath = string.Format("{0}/{1}/{2}/{3}",
            targetAccount.Substring(targetAccount.Length - 2),
            packageNumber + targetAccount,
            impNameId.GetAscii(domainName),
            sourceServiceTree.Service.properties.First(p => p.Name == "Email").propStringValue.Split('@')[0]);

            Dictionary<string, string> propertiesToAlter = new Dictionary<string, string>()
            {
                { "Maildir", maildirPath },
            };
            // Only Maildir is overridden; the other source properties are carried over by the
            // command.
            ProvisioningService mailAccount = commandExecutor.ExecuteCommand(new AddServiceCommand(sourceServiceTree.Service, propertiesToAlter, parentService, targetAccount));

            foreach (ServiceTree serviceToAdd in sourceServiceTree.ChildServices)
            {
                commandExecutor.ExecuteCommand(new AddServiceCommand(serviceToAdd.Service, null, mailAccount, targetAccount));
            }
        }

        /// <summary>
        /// Creates the forwarder first, because its TargetEmail children need the new service as
        /// their parent.
        /// </summary>
        private static void AddMailForwarder(ServiceTree sourceServiceTree, ProvisioningService targetParentService, string targetAccount, CoreCommandExecutor commandExecutor)
        {
            ProvisioningService forwarder = commandExecutor.ExecuteCommand(new AddServiceCommand(sourceServiceTree.Service, null, targetParentService, targetAccount));

            // Only TargetEmail children are copied; other children of a source forwarder are
            // ignored.
            List<ServiceTree> difiniedTargetMails = sourceServiceTree.ChildServices.Where(s => s.Service.name == "TargetEmail").ToList();
            foreach (ServiceTree tagetMail in difiniedTargetMails)
            {
                commandExecutor.ExecuteCommand(new AddServiceCommand(tagetMail.Service, null, forwarder, targetAccount));
            }
        }

        private static void AddCatchall(ProvisioningService sourceCatchallService, ProvisioningService targetParentService, string targetAccount, CoreCommandExecutor commandExecutor)
        {
            commandExecutor.ExecuteCommand(new AddServiceCommand(sourceCatchallService, null, targetParentService, targetAccount));
        }

        /// <summary>
        /// Adds a domain alias unless the target domain already has one pointing at the same
        /// TargetDomain, so repeated copies do not create duplicates.
        /// </summary>
        private static void AddDomainAlias(ProvisioningService sourceDomainAlias, ProvisioningService targetParentService, string targetAccount, CoreCommandExecutor commandExecutor)
        {
            string sourceTargetDomain = sourceDomainAlias.properties.FirstOrDefault(p => p.Name == "TargetDomain").propStringValue;
            // The match is an exact, case-sensitive string comparison of the TargetDomain values.
            var needToAddAlias = GeneralHelper.GetServicesByPath("DomainAlias", string.Empty, targetParentService, targetAccount, commandExecutor.coreApi).FirstOrDefault(a => a.properties.FirstOrDefault(p => p.Name == "TargetDomain").propStringValue == sourceTargetDomain);

            if (needToAddAlias == null)
            {
                commandExecutor.ExecuteCommand(new AddServiceCommand(sourceDomainAlias, null, targetParentService, targetAccount));
            }
        }

        /// <summary>
        /// Rebuilds Exchange mail support the same way as the classic path, but through
        /// organizations and mailboxes. Unlike the classic path, no package id is passed to the add
        /// command.
        /// </summary>
        public static void AddExchangeMailSupport(ServiceTree sourceServiceTree, ProvisioningService targetParentService, string targetAccount, CoreCommandExecutor commandExecutor)
        {
            ProvisioningService targetMsExchangeMail = GeneralHelper.GetServicesByPath("CsExchangeMailSupport", string.Empty, targetParentService, targetAccount, commandExecutor.coreApi).FirstOrDefault();
            if (targetMsExchangeMail != null)
            {
                commandExecutor.ExecuteCommand(new RemoveServiceCommand(targetMsExchangeMail));
            }

            // The organization lookup below runs on the freshly added Exchange support. It removes
            // every organization found there before the source ones are recreated.
            targetMsExchangeMail = commandExecutor.ExecuteCommand(new AddServiceCommand(sourceServiceTree.Service, null, targetParentService, targetAccount));

            // Organizations the new Exchange support already holds are removed, so the copied ones
            // are not added alongside them.
            List<ProvisioningService> targetMSEM = GeneralHelper.GetServicesByPath("MsExchangeOrganization", string.Empty, targetMsExchangeMail, targetAccount, commandExecutor.coreApi);
            foreach (ProvisioningService targetS in targetMSEM)
            {
                commandExecutor.ExecuteCommand(new RemoveServiceCommand(targetS));
            }

            // Only MsExchangeOrganization children are copied here; DNS zones are handled
            // separately below.
            List<ServiceTree> sourceExchageMailServices = sourceServiceTree.ChildServices.Where(s => s.Service.name == "MsExchangeOrganization").ToList();

            foreach (ServiceTree ems in sourceExchageMailServices)
            {
                AddExchangeOrganization(ems, targetMsExchangeMail, targetAccount, commandExecutor);
            }

            // DNS records are added last, after all organizations and mailboxes exist.
            List<ServiceTree> sourceExchangeDnsZone = sourceServiceTree.ChildServices.Where(z => z.Service.name.Equals("DnsZone")).ToList();
            if (sourceExchangeDnsZone.Count > 0)
            {
                GeneralHelper.AddDnsRecords(targetMsExchangeMail, sourceExchangeDnsZone, targetAccount, commandExecutor);
            }
        }

        /// <summary>
        /// Copies one Exchange organization and its MsExchangeMailbox children one level deep;
        /// mailbox children are not copied.
        /// </summary>
        private static void AddExchangeOrganization(ServiceTree sourceExchangeOrganization, ProvisioningService targetParentService, string targetAccount, CoreCommandExecutor commandExecutor)
        {
            //Create Exchagne organization service
            ProvisioningService targetExchageOrganization = commandExecutor.ExecuteCommand(new AddServiceCommand(sourceExchangeOrganization.Service, null, targetParentService, targetAccount));

            var sourceExchangeMailboxes = sourceExchangeOrganization.ChildServices.Where(s => s.Service.name == "MsExchangeMailbox");

            foreach (ServiceTree exchMailbox in sourceExchangeMailboxes)
            {
                AddExchangeMailbox(exchMailbox.Service, targetExchageOrganization, targetAccount, commandExecutor);
            }
        }

        private static void AddExchangeMailbox(ProvisioningService sourceMailbox, ProvisioningService targetParentService, string targetAccount, CoreCommandExecutor commandExecutor)
        {
            //Create exch mailbox
            commandExecutor.ExecuteCommand(new AddServiceCommand(sourceMailbox, null, targetParentService, targetAccount));
        }

        /// <summary>
        /// Reports whether the service's first mail support, under its first mail domain, holds at
        /// least one MailAccount.
        /// </summary>
        public static bool HasMailAccounts(ProvisioningService service, string accountName, ICoreApi coreApi)
        {
            if (service == null)
            {
                // A null service is treated as a load failure for the account and raised as an
                // exception, not answered with false.
                throw new Exception(string.Format("Cannot load service for the account {0}.", accountName));
            }

            // No mail support means no mail accounts.
            ProvisioningService mailSupport = GeneralHelper.GetServicesByPath("CsMailSupport", string.Empty, service, accountName, coreApi).FirstOrDefault();

            if (mailSupport == null)
            {
                return false;
            }

            ProvisioningService mailDomain = GeneralHelper.GetServicesByPath("MailDomain", string.Empty, mailSupport, accountName, coreApi).FirstOrDefault();
            // Returns true if at least one MailAccount exists under the first mail domain found;
            // mail support without a mail domain has none.
            return mailDomain != null && GeneralHelper.GetServicesByPath("MailAccount", string.Empty, mailDomain, accountName, coreApi).Any();
        }

        /// <summary>
        /// Follows the same path as HasMailAccounts, down to the first DomainAlias, and returns its
        /// TargetDomain value.
        /// </summary>
        public static string GetDomainAliasTargetDomain(ProvisioningService service, string accountName, ICoreApi coreApi)
        {
            ProvisioningService mailSupport = GeneralHelper.GetServicesByPath("CsMailSupport", string.Empty, service, accountName, coreApi).FirstOrDefault();
            if (mailSupport == null)
            {
                return null;
            }

            ProvisioningService mailDomain = GeneralHelper.GetServicesByPath("MailDomain", string.Empty, mailSupport, accountName, coreApi).FirstOrDefault();
            ProvisioningService domainAlias = mailDomain == null ? null : GeneralHelper.GetServicesByPath("DomainAlias", string.Empty, mailDomain, accountName, coreApi).FirstOrDefault();
            // Returns null when the package has no mail support, no mail domain or no domain
            // alias. Only the first alias found is considered.
            if (domainAlias == null)
            {
                return null;
            }

            // The property value is returned as stored; a missing alias or mail support yields
            // null rather than an empty string.
            return domainAlias.properties.FirstOrDefault(p => p.Name == "TargetDomain").propStringValue;
        }
    }
}
