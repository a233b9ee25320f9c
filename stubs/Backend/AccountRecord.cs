// Stand-in data: one account of the backend servers, with what the account, billing and Core
// servers keep about it (addresses, attributes, Core packages, service trees, provisioning requests).
namespace Backend
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Selmevik.Web.Plugin.ServiceReferences.AccountAPI;
    using Selmevik.Web.Plugin.ServiceReferences.CoreAPI;

    public class AccountRecord
    {
        public Guid Id { get; set; }

        /// <summary>The account number, which is also the Core API's account id.</summary>
        public string Name { get; set; }

        /// <summary>OK, Unsuspended, Suspended, Terminated...</summary>
        public string State { get; set; }

        public AccountRecord Parent { get; set; }

        /// <summary>Set on a reseller: the root domain its users sign in under.</summary>
        public string RootDomain { get; set; }

        public string ProvisioningDescription { get; set; }

        public Dictionary<string, string> Attributes { get; } = new Dictionary<string, string>();

        public AccountAddress MainAddress { get; set; }

        /// <summary>Null when the billing address is the main address.</summary>
        public AccountAddress BillingAddress { get; set; }

        /// <summary>Null when the shipping address is the main address.</summary>
        public AccountAddress ShippingAddress { get; set; }

        public List<PackageRecord> Packages { get; } = new List<PackageRecord>();

        /// <summary>The top services of the account's trees.</summary>
        public List<ServiceNode> Services { get; } = new List<ServiceNode>();

        public List<ProvisioningRequest> Requests { get; } = new List<ProvisioningRequest>();

        /// <summary>The root domain of the reseller this account belongs to (its own or an ancestor's).</summary>
        public string ResellerRootDomain
        {
            get { return this.RootDomain ?? this.Parent?.ResellerRootDomain; }
        }

        /// <summary>True for this account and every account below it.</summary>
        public bool IsWithin(AccountRecord ancestor)
        {
            for (var account = this; account != null; account = account.Parent)
            {
                if (account == ancestor)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>Every service of the account, direct ones included, parents before children.</summary>
        public IEnumerable<ServiceNode> AllServices()
        {
            return this.Services.SelectMany(s => s.SelfAndDescendants(true));
        }

        /// <summary>The services the Core stores, without the ones that live directly on a server.</summary>
        public IEnumerable<ServiceNode> StoredServices()
        {
            return this.Services.Where(s => !s.Direct).SelectMany(s => s.SelfAndDescendants(false));
        }

        public Account ToContract()
        {
            var main = World.Clone(this.MainAddress);
            var billing = this.BillingAddress != null ? World.Clone(this.BillingAddress) : main;
            var shipping = this.ShippingAddress != null ? World.Clone(this.ShippingAddress) : main;
            return new Account
            {
                Id = this.Id,
                Name = this.Name,
                ParentAccountId = this.Parent != null ? this.Parent.Id : Guid.Empty,
                CustomAttributes = new Dictionary<string, string>(this.Attributes),
                MainAddress = main,
                MainAddressId = main != null ? main.Id : Guid.Empty,
                BillingAddress = billing,
                BillingAddressId = billing != null ? billing.Id : Guid.Empty,
                ShippingAddress = shipping,
                ShippingAddressId = shipping != null ? shipping.Id : Guid.Empty
            };
        }
    }

    /// <summary>
    /// A Core package of an account: which services it may hold and how many (32767 for unlimited).
    /// </summary>
    public class PackageRecord
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public Dictionary<string, int> Limits { get; } = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        public int? Limit(string serviceName)
        {
            int max;
            return this.Limits.TryGetValue(serviceName ?? string.Empty, out max) ? max : (int?)null;
        }
    }
}
