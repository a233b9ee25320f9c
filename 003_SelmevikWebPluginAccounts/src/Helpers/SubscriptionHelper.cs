/*
 * Moves billing subscriptions between accounts and picks or creates the package that moved
 * services bind to. TransferSubscriptions filters the source subscriptions by service id or domain
 * name, points each match at the target account and its package, and saves it through the billing
 * API. GetPackageToBindServicesOn chooses the target package. In single-package mode it reuses the
 * target's package or clones the source's selected one. In multi-package mode it follows the
 * new_package or existing_package option. Cloning runs through CreateAndProvisionSubscription,
 * which builds, creates and immediately provisions the copy. HasServiceUnpaidInvoice reuses most
 * of the same matching rules to check the linked invoices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Routing;
using atomium = Selmevik.Web.Plugin.ServiceReferences.SelmevikBillingApi;

namespace Selmevik.Web.Plugin.Accounts.Helpers
{
    public class SubscriptionHelper
    {
        /// <summary>
        /// Returns null when there are no source subscriptions, but an empty list when none of them
        /// match, so callers must handle both. Matches are updated one at a time, so an exception
        /// part-way through leaves the earlier ones already moved.
        /// </summary>
        public static List<atomium.Subscription> TransferSubscriptions(atomium.Subscription[] sourceSubscriptions, atomium.Account sourceAccount, atomium.Account targetAccount, string newPackageId, string domainName, string serviceId, atomium.ISelmevikBillingApi billingApi)
        {
            List<atomium.Subscription> updatedSubscriptions = new List<atomium.Subscription>();
            if (sourceSubscriptions == null || !sourceSubscriptions.Any())
            {
                return null;
            }
            foreach (atomium.Subscription subscription in sourceSubscriptions)
            {
                // Subscriptions without custom attributes are skipped, because every rule in
                // ShouldMoveSubscription reads them.
                if (subscription.CustomAttributes != null && subscription.CustomAttributes.Any())
                {
                    if(ShouldMoveSubscription(subscription, serviceId, domainName))
                    {
                        updatedSubscriptions.Add(MoveSubscription(subscription, sourceAccount, targetAccount, newPackageId, billingApi));
                    }
                }
            }
            return updatedSubscriptions;
        }

        /// <summary>
        /// Checks three rules in order. The first matches a ServiceId attribute equal to serviceId,
        /// for any category. The second matches a Domain subscription whose DomainName equals
        /// domainName. The third matches an ExtraService subscription with that DomainName whose
        /// item has an ApplicableToArticleNumbers property, with the property name compared
        /// case-insensitively. Attribute keys and values are compared exactly. Item must be
        /// populated whenever the first rule fails.
        /// </summary>
        private static bool ShouldMoveSubscription(atomium.Subscription subscription, string serviceId, string domainName)
        {
            if (subscription.CustomAttributes.Any(c => c.Key == "ServiceId" && c.Value == serviceId))
            {
                return true;
            }
            else if (subscription.Item.Category == "Domain" && subscription.CustomAttributes.Any(c => c.Key == "DomainName" && c.Value == domainName))
            {
                return true;
            }
            else if (subscription.Item.Category == "ExtraService" && subscription.CustomAttributes.Any(c => c.Key == "DomainName" && c.Value == domainName) && subscription.Item.Properties != null && subscription.Item.Properties.Any(p => p.Name.ToLowerInvariant() == "applicabletoarticlenumbers"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Mutates the passed subscription in place before saving it. CustomerId becomes the target
        /// account and AccountId becomes the target's parent account, the same assignment
        /// CreateAndProvisionSubscription uses.
        /// </summary>
        private static atomium.Subscription MoveSubscription(atomium.Subscription subscription, atomium.Account sourceAccount, atomium.Account targetAccount, string newPackageId, atomium.ISelmevikBillingApi billingApi)
        {
            subscription.CustomerId = targetAccount.Id;
            subscription.AccountId = targetAccount.ParentAccountId;
            if (subscription.CustomAttributes != null)
            {
                // Only package attributes that already exist are rewritten; a subscription without
                // PackageId does not gain one.
                if (subscription.CustomAttributes.ContainsKey("PackageId"))
                {
                    subscription.CustomAttributes["PackageId"] = newPackageId;
                }

                if (subscription.CustomAttributes.ContainsKey("PackageGroupId"))
                {
                    // The group id is taken from a target-account subscription that already
                    // carries newPackageId, so moved services join that package's group. No
                    // billingApi is passed, so the lookup gets its own service from the channel
                    // manager. In single-package mode the property filter is ignored, and the
                    // first subscription with any PackageGroupId is used.
                    var pckg = GetSubscriptionsForAccount(targetAccount.Name, "PackageId", newPackageId).FirstOrDefault(p => p.CustomAttributes.ContainsKey("PackageGroupId"));
                    if (pckg == null)
                    {
                        throw new Exception($"Cannot load PackageGroupId for account: '{targetAccount.Name}'.");
                    }
                    subscription.CustomAttributes["PackageGroupId"] = pckg.CustomAttributes["PackageGroupId"];
                }
            }
            
            // The update is sent first. The move is then logged twice, with calls that differ only
            // in the last argument: the source account name, then the target account name.
            billingApi.UpdateSubscription(subscription);
            GeneralHelper.LogSubscriptionUpdated(subscription, sourceAccount.Name, targetAccount.Name, sourceAccount.Name);
            GeneralHelper.LogSubscriptionUpdated(subscription, sourceAccount.Name, targetAccount.Name, targetAccount.Name);
            return subscription;
        }

        /// <summary>
        /// Falls back to the channel manager's billing service when none is passed. Only
        /// subscriptions in state OK or Unsuspended are requested. With multi-package enabled, both
        /// property arguments are required, and the results are narrowed to an exact attribute
        /// match. Otherwise both property arguments are ignored.
        /// </summary>
        public static atomium.Subscription[] GetSubscriptionsForAccount(string accountName, string propertyName, string propertyValue, atomium.ISelmevikBillingApi billingApi = null)
        {
            if (string.IsNullOrEmpty(accountName))
            {
                throw new Exception("Account name cannot be empty!");
            }

            billingApi = billingApi != null ? billingApi : ServiceReferences.SelmevikServiceChannelManager.GetBilingService();
            atomium.Account account = billingApi.GetAccountByName(accountName);

            if (GeneralHelper.IsMultiPackageEnabled())
            {
                if (string.IsNullOrEmpty(propertyName)) 
                {
                    throw new Exception("Cannot load subscription by property name without property name passed.");
                }
                else if(string.IsNullOrEmpty(propertyValue))
                {
                    throw new Exception($"{propertyName} cannot be empty!");
                }

                // ContainsKey is checked before the indexer, so subscriptions lacking the
                // attribute are dropped instead of throwing.
                return billingApi.GetSubscriptionsForCustomer(account, new string[] {"OK", "Unsuspended"}).Where(
                    s => s.CustomAttributes.ContainsKey(propertyName) && s.CustomAttributes[propertyName].Equals(propertyValue)).ToArray();
            }
            return billingApi.GetSubscriptionsForCustomer(account, new string[] {"OK", "Unsuspended"});
        }

        /// <summary>
        /// Returns the chosen package's PackageId attribute, or null if it has none. With
        /// multi-package on, an option such as "NEW_PACKAGE" (compared case-insensitively) clones
        /// the source's selected package onto the target. "existing_package" loads the package by
        /// friendly id from the source account.
        /// </summary>
        public static string GetPackageToBindServicesOn(string sourceAccount, string targetAccount, string packageOption, string packageFriendlyId, Dictionary<string, string> additionalAttributes = null)
        {
            if (string.IsNullOrEmpty(sourceAccount))
            {
                throw new Exception("Source account name cannot be empty!");
            }
            if (string.IsNullOrEmpty(targetAccount))
            {
                throw new Exception("Target account name cannot be empty!");
            }

            atomium.Subscription package = null;
            var billingApi = ServiceReferences.SelmevikServiceChannelManager.GetBilingService();

            // In single-package mode the target's first active package is reused, or one is cloned
            // from the source if there is none. The option is then forced to existing_package.
            // Because package is already set, the later branches neither create another package
            // nor require a friendly id.
            if (!GeneralHelper.IsMultiPackageEnabled())
            {
                package = GetPackageForAccount(targetAccount, null, billingApi);
                if (package == null)
                {
                    package = CreateNewPackageOnTargetAccount(sourceAccount, targetAccount, billingApi, additionalAttributes);
                }

                packageOption = "existing_package";
            }

            if (string.IsNullOrEmpty(packageOption))
            {
                throw new Exception("Cannot proceed - target package option is empty.");
            }

            // Any option other than new_package or existing_package leaves package null, which
            // ends in the exception below.
            if (packageOption.ToLower().Equals("new_package"))
            {
                package = CreateNewPackageOnTargetAccount(sourceAccount, targetAccount, billingApi, additionalAttributes);
            }

            if (package == null && packageOption.ToLower().Equals("existing_package"))
            {
                // The literal text "undefined" is rejected in the same way as an empty id.
                if (string.IsNullOrEmpty(packageFriendlyId) || packageFriendlyId.Equals("undefined"))
                {
                    throw new Exception("Cannot proceed - selected package id is null.");
                }
                atomium.Account acc = billingApi.GetAccountByName(sourceAccount);
                package = billingApi.GetSubscriptionByFriendlyId(packageFriendlyId, acc);
            }

            if (package == null)
            {
                throw new Exception("Cannot proceed - target package cannot be loaded.");
            }

            return package.CustomAttributes.ContainsKey("PackageId") ? package.CustomAttributes["PackageId"] : null;
        }

        /// <summary>
        /// In single-package mode packageId is ignored, and the first package subscription in state
        /// OK or Unsuspended is returned, or null. In multi-package mode packageId is required, and
        /// the package whose PackageId attribute matches is refetched with GetSubscriptionById.
        /// Null is returned when no package matches.
        /// </summary>
        private static atomium.Subscription GetPackageForAccount(string accountName, string packageId, atomium.ISelmevikBillingApi billingApi)
        {
            if (string.IsNullOrEmpty(accountName))
            {
                throw new Exception("Account name cannot be empty!");
            }

            atomium.Account account = billingApi.GetAccountByName(accountName);

            if (!GeneralHelper.IsMultiPackageEnabled())
            {
                return billingApi.GetPackageSubscriptions(account, new string[] { "OK", "Unsuspended" }, null).FirstOrDefault();
            }
            else
            {
                if (string.IsNullOrEmpty(packageId)) 
                {
                    throw new Exception($"Cannot load package without package id provided for the account {accountName}.");
                }

                var subscription = billingApi.GetPackageSubscriptions(account, new string[] { "OK", "Unsuspended" }, null).FirstOrDefault(p => p.CustomAttributes["PackageId"] == packageId);
                if(subscription == null)
                {
                    return null;
                }
                return billingApi.GetSubscriptionById(subscription.Id, account);
            }
        }

        /// <summary>
        /// The package to clone is the one PackageSelectHelper reports as selected, looked up on
        /// the source account. If it is not found, this throws instead of creating an empty
        /// package.
        /// </summary>
        private static atomium.Subscription CreateNewPackageOnTargetAccount(string sourceAccount, string targetAccount, atomium.ISelmevikBillingApi billingApi, Dictionary<string, string> additionalAttributes = null)
        {
            if (string.IsNullOrEmpty(sourceAccount))
            {
                throw new Exception("Source account name cannot be empty!");
            }
            if (string.IsNullOrEmpty(targetAccount))
            {
                throw new Exception("Target account name cannot be empty!");
            }
            string packageId = Selmevik.Web.Plugin.HCP.Provisioning.Helpers.PackageSelectHelper.GetSelectedPackageId();
            atomium.Subscription sourcePackage = GetPackageForAccount(sourceAccount, packageId, billingApi);
            if (sourcePackage == null)
            {
                throw new Exception($"Cannot load selected package from account: '{sourceAccount}'.");
            }
            return CreateAndProvisionSubscription(targetAccount, sourcePackage, billingApi, additionalAttributes);
        }

        #region Subscription Provisioning
        /// <summary>
        /// The copy takes owner names, dates, description and currency from the source package.
        /// Item id, article number, category and recurrence come from the billing item. It starts
        /// with quantity 1, state OK and provisioning status NONE until provisioning runs.
        /// </summary>
        private static atomium.Subscription CreateAndProvisionSubscription(string accountName, atomium.Subscription subscription, atomium.ISelmevikBillingApi billingApi, Dictionary<string, string> additionalAttributes = null)
        {
            atomium.Account account = billingApi.GetAccountByName(accountName);
            atomium.Item item = billingApi.GetItem(subscription.ItemId);
            atomium.Subscription newSubscription = new atomium.Subscription()
            {
                AccountId = account.ParentAccountId,
                CompanyName = subscription.CompanyName,
                CreatedByAccountId = subscription.CreatedByAccountId,
                CustomerId = account.Id,
                Description = subscription.Description,
                FirstName = subscription.FirstName,
                ItemId = item.Id,
                ItemName = item.ArticleNumber,
                LastName = subscription.LastName,
                LegalNumber = subscription.LegalNumber,
                NextRenewalDate = subscription.NextRenewalDate,
                ProvisioningStatus = "NONE",
                Quantity = 1m,
                StartDate = subscription.StartDate,
                State = "OK",
                Type = item.Category,
                ExpirationDate = subscription.ExpirationDate,
                Recurring = item.Recurring,
                Currency = subscription.Currency,
                 CustomAttributes = new Dictionary<string, string>()
            };

            if (subscription.CustomAttributes != null)
            {
                foreach (var ca in subscription.CustomAttributes)
                {
                    // Package-identity keys are matched case-insensitively and stored under an
                    // OldAcc prefix, keeping their original casing, so the copy does not carry the
                    // old package's identity. For example, PackageId=42 becomes
                    // OldAccPackageId=42, and an existing OldAccPackageId becomes
                    // OldAccOldAccPackageId.
                    if (ca.Key.ToLower().StartsWith("oldacc") || ca.Key.ToLower() == "packageid" || ca.Key.ToLower() == "packagenumber" || ca.Key.ToLower() == "packagegroupid" ||
                        ca.Key.ToLower() == "domainregistrationcontactpackageid")
                    {
                        if (newSubscription.CustomAttributes.ContainsKey("OldAcc" + ca.Key))
                        {
                            newSubscription.CustomAttributes["OldAcc" + ca.Key] = ca.Value;
                        }
                        else
                        {
                            newSubscription.CustomAttributes.Add("OldAcc" + ca.Key, ca.Value);
                        }
                    }
                    else
                    {
                        // Keys copied unchanged here never start with OldAcc, so they cannot clash
                        // with the prefixed ones.
                        newSubscription.CustomAttributes.Add(ca.Key, ca.Value);
                    }
                }
            }

            // Add cannot collide here, because a source key spelled PackageGroupId was moved under
            // the prefix above. The fresh random value gives the new package its own group.
            newSubscription.CustomAttributes.Add("PackageGroupId", Guid.NewGuid().ToString());
            // The target account's domain registration contact package id is added only when one
            // is found.
            string dchPackageId = MergeAccountHelper.GetDomainRegDomainPackageId(accountName, false);
            if (!string.IsNullOrEmpty(dchPackageId)) 
            {
                newSubscription.CustomAttributes.Add("DomainRegistrationContactPackageId", dchPackageId);
            }

            // Caller-supplied attributes override everything set above, including the new
            // PackageGroupId.
            if (additionalAttributes != null)
            {
                foreach (var entry in additionalAttributes)
                {
                    if (newSubscription.CustomAttributes.ContainsKey(entry.Key))
                    {
                        newSubscription.CustomAttributes[entry.Key] = entry.Value;
                    }
                    else
                    {
                        newSubscription.CustomAttributes.Add(entry.Key, entry.Value);
                    }
                }
            }


            // Item properties fill only the keys that are still missing, so they never override
            // copied or supplied attributes.
            if (item.Properties != null)
            {
                foreach (atomium.ItemProperty property in item.Properties)
                {
                    if (!newSubscription.CustomAttributes.ContainsKey(property.Name))
                    {
                        newSubscription.CustomAttributes.Add(property.Name, property.Value);
                    }
                }
            }

            // The subscription is created first and then provisioned at once. If provisioning then
            // throws, the created subscription remains in billing.
            atomium.Subscription createdSubscription = billingApi.CreateSubscription(newSubscription, null, false);
            return TryImmediateProvisioning(createdSubscription, billingApi);
        }

        private static atomium.Subscription TryImmediateProvisioning(atomium.Subscription subscription, atomium.ISelmevikBillingApi billingApi)
        {
            atomium.Subscription provisionedSubscription = billingApi.ProvisionSubscription(subscription);
            // A null result from ProvisionSubscription is returned as null, and
            // GetPackageToBindServicesOn then throws. Only a non-null result whose status is not
            // PROVISIONED throws here.
            if (provisionedSubscription != null && provisionedSubscription.ProvisioningStatus != "PROVISIONED") 
            {
                throw new Exception(string.Format("Immediate provisioning NOT completed for {0}...", subscription.Id));
            }
                      
            return provisionedSubscription;
        }
        #endregion Subscription Provisioning


        /// <summary>
        /// Returns true if any matching subscription's invoice is neither Exempt nor Paid. Matching
        /// uses the ServiceId and Domain/DomainName rules of ShouldMoveSubscription, without the
        /// ExtraService rule. Subscriptions with an empty InvoiceId or no attributes are skipped.
        /// The loop does not stop at the first hit, so every matching invoice is fetched.
        /// </summary>
        public static bool HasServiceUnpaidInvoice(atomium.Subscription[] subscriptions, string serviceId, string domainName)
        {
            bool unpaidInvoices = false;

            if (subscriptions == null || !subscriptions.Any())
            {
                return unpaidInvoices;
            }

            foreach (atomium.Subscription subscription in subscriptions)
            {
                if (subscription.InvoiceId == Guid.Empty || subscription.CustomAttributes == null || !subscription.CustomAttributes.Any())
                {
                    continue;
                }

                bool matchFound = false;
                if (subscription.CustomAttributes.Any(c => c.Key == "ServiceId" && c.Value == serviceId))
                {
                    matchFound = true;
                }
                if (!matchFound && subscription.Item.Category == "Domain" && subscription.CustomAttributes.Any(c => c.Key == "DomainName" && c.Value == domainName))
                {
                    matchFound = true;
                }

                if (!matchFound)
                {
                    continue;
                }

                // A billing service is obtained for each matching subscription, and each invoice
                // is fetched on its own.
                atomium.ISelmevikBillingApi billingApi = ServiceReferences.SelmevikServiceChannelManager.GetBilingService();
                atomium.Invoice invoice = billingApi.GetInvoiceById(subscription.InvoiceId);

                // The first clause is true for invoices that are neither Exempt nor Paid.
                if ((invoice.Status != atomium.InvoiceStatus.Exempt && invoice.Status != atomium.InvoiceStatus.Paid) || invoice.Status == atomium.InvoiceStatus.Unpaid) //Unpaid check is done for case when account is clean in billing and unpaid invoice comes from HCP's Service Helper
                {
                    unpaidInvoices = true;
                }
            }

            return unpaidInvoices;
        }
    }
}
