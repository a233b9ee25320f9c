// Stand-in for the billing server (SelmevikBillingApi): the customers' subscriptions, items,
// invoices and the billing settings of the data file. Provisioning a package subscription creates
// its package in the Core.
namespace Backend
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel;

    using Selmevik.Web.Plugin.ServiceReferences.SelmevikBillingApi;

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, IncludeExceptionDetailInFaults = true)]
    public class BillingApiService : ISelmevikBillingApi
    {
        private readonly World world;

        public BillingApiService(World world)
        {
            this.world = world;
        }

        public Subscription CreateSubscription(Subscription subscription, string comment, bool provision)
        {
            lock (this.world.Sync)
            {
                var customer = this.world.FindAccount(subscription.CustomerId);
                if (customer == null)
                {
                    throw new FaultException("Unknown customer " + subscription.CustomerId + ".");
                }

                var item = this.FindItem(subscription.ItemId);
                var stored = World.Clone(subscription);
                stored.Item = null;
                if (stored.Id == Guid.Empty || this.world.Subscriptions.Any(s => s.Id == stored.Id))
                {
                    stored.Id = Guid.NewGuid();
                }

                if (string.IsNullOrEmpty(stored.FriendlyId))
                {
                    var number = this.world.Subscriptions.Count(s => s.CustomerId == customer.Id) + 1;
                    while (this.world.Subscriptions.Any(s => s.FriendlyId == customer.Name + "-" + number))
                    {
                        number++;
                    }

                    stored.FriendlyId = customer.Name + "-" + number;
                }

                stored.ItemName = stored.ItemName ?? item.ArticleNumber;
                stored.Type = stored.Type ?? item.Category;
                stored.State = stored.State ?? "OK";
                stored.ProvisioningStatus = stored.ProvisioningStatus ?? "NONE";
                stored.CustomAttributes = stored.CustomAttributes ?? new Dictionary<string, string>();
                this.world.Subscriptions.Add(stored);
                return this.Output(stored);
            }
        }

        public Account GetAccountById(Guid id)
        {
            lock (this.world.Sync)
            {
                return ToContract(this.world.FindAccount(id));
            }
        }

        public Account GetAccountByName(string name)
        {
            lock (this.world.Sync)
            {
                return ToContract(this.world.FindAccount(name));
            }
        }

        public Invoice GetInvoiceById(Guid id)
        {
            lock (this.world.Sync)
            {
                InvoiceStatus status;
                return this.world.Invoices.TryGetValue(id, out status) ? new Invoice { Status = status } : null;
            }
        }

        public Item GetItem(Guid itemId)
        {
            lock (this.world.Sync)
            {
                return World.Clone(this.world.Items.FirstOrDefault(i => i.Id == itemId));
            }
        }

        public Subscription[] GetPackageSubscriptions(Account account, string[] states, Dictionary<string, string> customAttributes)
        {
            lock (this.world.Sync)
            {
                return this.OfCustomer(account, states)
                    .Where(s => string.Equals(s.Type, "Package", StringComparison.OrdinalIgnoreCase))
                    .Where(s => customAttributes == null || customAttributes.All(a =>
                        s.CustomAttributes.ContainsKey(a.Key) && (a.Value == null || s.CustomAttributes[a.Key] == a.Value)))
                    .Select(this.Output).ToArray();
            }
        }

        public string GetSetting(string name)
        {
            lock (this.world.Sync)
            {
                string value;
                return this.world.Settings.TryGetValue(name, out value) ? value : null;
            }
        }

        public Subscription GetSubscriptionByFriendlyId(string friendlyId, Account account)
        {
            lock (this.world.Sync)
            {
                var match = this.world.Subscriptions.FirstOrDefault(s => s.FriendlyId == friendlyId && (account == null || s.CustomerId == account.Id));
                return match != null ? this.Output(match) : null;
            }
        }

        public Subscription GetSubscriptionById(Guid id, Account account)
        {
            lock (this.world.Sync)
            {
                var match = this.world.Subscriptions.FirstOrDefault(s => s.Id == id && (account == null || s.CustomerId == account.Id));
                return match != null ? this.Output(match) : null;
            }
        }

        public Subscription[] GetSubscriptionsForCustomer(Account account, string[] states)
        {
            lock (this.world.Sync)
            {
                return this.OfCustomer(account, states).Select(this.Output).ToArray();
            }
        }

        public Subscription ProvisionSubscription(Subscription subscription)
        {
            lock (this.world.Sync)
            {
                var stored = this.Stored(subscription.Id);
                this.Provision(stored);
                return this.Output(stored);
            }
        }

        /// <summary>
        /// The account and all its subscriptions become Terminated; the reason is kept in the
        /// account's TerminationReason attribute.
        /// </summary>
        public void TerminateAccount(Guid accountId, string reason)
        {
            lock (this.world.Sync)
            {
                var account = this.world.FindAccount(accountId);
                if (account == null)
                {
                    throw new FaultException("Unknown account " + accountId + ".");
                }

                account.State = "Terminated";
                account.Attributes["TerminationReason"] = reason;
                foreach (var subscription in this.world.Subscriptions.Where(s => s.CustomerId == accountId))
                {
                    subscription.State = "Terminated";
                }
            }
        }

        public void UpdateSubscription(Subscription subscription)
        {
            lock (this.world.Sync)
            {
                var index = this.world.Subscriptions.IndexOf(this.Stored(subscription.Id));
                var stored = World.Clone(subscription);
                stored.Item = null;
                stored.CustomAttributes = stored.CustomAttributes ?? new Dictionary<string, string>();
                this.world.Subscriptions[index] = stored;
            }
        }

        private static Account ToContract(AccountRecord account)
        {
            return account == null ? null : new Account
            {
                Id = account.Id,
                Name = account.Name,
                ParentAccountId = account.Parent != null ? account.Parent.Id : Guid.Empty
            };
        }

        private IEnumerable<Subscription> OfCustomer(Account account, string[] states)
        {
            if (account == null)
            {
                throw new FaultException("No account given.");
            }

            return this.world.Subscriptions
                .Where(s => s.CustomerId == account.Id)
                .Where(s => states == null || states.Length == 0 || states.Contains(s.State, StringComparer.OrdinalIgnoreCase));
        }

        private Subscription Stored(Guid id)
        {
            var stored = this.world.Subscriptions.FirstOrDefault(s => s.Id == id);
            if (stored == null)
            {
                throw new FaultException("Unknown subscription " + id + ".");
            }

            return stored;
        }

        private Item FindItem(Guid id)
        {
            var item = this.world.Items.FirstOrDefault(i => i.Id == id);
            if (item == null)
            {
                throw new FaultException("Unknown item " + id + ".");
            }

            return item;
        }

        /// <summary>A copy of the stored subscription with its item.</summary>
        private Subscription Output(Subscription stored)
        {
            var copy = World.Clone(stored);
            copy.Item = World.Clone(this.world.Items.FirstOrDefault(i => i.Id == stored.ItemId));
            return copy;
        }

        /// <summary>
        /// A package subscription gets its package in the customer's Core account (the one its
        /// PackageId names, or a new one whose id goes into PackageId), made from the item's package
        /// template; then the subscription is PROVISIONED.
        /// </summary>
        private void Provision(Subscription stored)
        {
            if (string.Equals(stored.Type, "Package", StringComparison.OrdinalIgnoreCase))
            {
                var customer = this.world.FindAccount(stored.CustomerId);
                string packageId;
                if (!stored.CustomAttributes.TryGetValue("PackageId", out packageId) || string.IsNullOrEmpty(packageId))
                {
                    packageId = Guid.NewGuid().ToString();
                    stored.CustomAttributes["PackageId"] = packageId;
                }

                if (!customer.Packages.Any(p => p.Id == packageId))
                {
                    PackageRecord template;
                    this.world.PackageTemplates.TryGetValue(stored.ItemId, out template);
                    var package = new PackageRecord { Id = packageId, Name = template != null ? template.Name : stored.ItemName };
                    foreach (var limit in template != null ? template.Limits : new Dictionary<string, int>())
                    {
                        package.Limits[limit.Key] = limit.Value;
                    }

                    customer.Packages.Add(package);
                }
            }

            stored.ProvisioningStatus = "PROVISIONED";
        }
    }
}
