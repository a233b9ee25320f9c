// Stand-in for the account server (AccountAPI): the accounts of the data file with their addresses
// and custom attributes.
namespace Backend
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel;

    using Selmevik.Web.Plugin.ServiceReferences.AccountAPI;

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, IncludeExceptionDetailInFaults = true)]
    public class AccountApiService : ISelmevikAccountApi
    {
        private readonly World world;

        public AccountApiService(World world)
        {
            this.world = world;
        }

        public Account GetAccountById(Guid id)
        {
            lock (this.world.Sync)
            {
                return this.world.FindAccount(id)?.ToContract();
            }
        }

        public Account GetAccountByName(string name)
        {
            lock (this.world.Sync)
            {
                return this.world.FindAccount(name)?.ToContract();
            }
        }

        public Account ResellerGetAccountForUser(string username, string rootDomain)
        {
            lock (this.world.Sync)
            {
                var user = this.world.FindUser(username);
                return user != null && user.IsOfReseller(rootDomain) ? user.Account.ToContract() : null;
            }
        }

        public Account[] SearchAccounts(out int totalCount, Guid parentAccountId, string search, string[] states, string[] sortProperties, bool sortAscending, int pageNumber, int pageSize)
        {
            lock (this.world.Sync)
            {
                var matches = this.world.Accounts
                    .Where(a => a.Parent != null && a.Parent.Id == parentAccountId)
                    .Where(a => states == null || states.Length == 0 || states.Contains(a.State, StringComparer.OrdinalIgnoreCase))
                    .Where(a => string.IsNullOrEmpty(search) || a.Name.IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0);
                IOrderedEnumerable<AccountRecord> sorted = null;
                foreach (var property in sortProperties != null && sortProperties.Length > 0 ? sortProperties : new[] { "Name" })
                {
                    Func<AccountRecord, string> key = a => SortKey(a, property);
                    sorted = sorted == null
                        ? (sortAscending ? matches.OrderBy(key, StringComparer.OrdinalIgnoreCase) : matches.OrderByDescending(key, StringComparer.OrdinalIgnoreCase))
                        : (sortAscending ? sorted.ThenBy(key, StringComparer.OrdinalIgnoreCase) : sorted.ThenByDescending(key, StringComparer.OrdinalIgnoreCase));
                }

                var all = sorted.ToList();
                totalCount = all.Count;
                var page = pageSize > 0 ? all.Skip(pageNumber * pageSize).Take(pageSize) : all;
                return page.Select(a => a.ToContract()).ToArray();
            }
        }

        public void UpdateAccount(Account account)
        {
            lock (this.world.Sync)
            {
                var stored = this.world.FindAccount(account.Id);
                if (stored == null)
                {
                    throw new FaultException("Unknown account " + account.Id + ".");
                }

                if (!string.IsNullOrEmpty(account.Name))
                {
                    stored.Name = account.Name;
                }

                stored.Attributes.Clear();
                foreach (var attribute in account.CustomAttributes ?? new Dictionary<string, string>())
                {
                    stored.Attributes[attribute.Key] = attribute.Value;
                }

                if (account.MainAddress != null)
                {
                    stored.MainAddress = World.Clone(account.MainAddress);
                }

                var mainId = stored.MainAddress != null ? stored.MainAddress.Id : Guid.Empty;
                if (account.BillingAddress != null)
                {
                    stored.BillingAddress = account.BillingAddress.Id == mainId ? null : World.Clone(account.BillingAddress);
                }

                if (account.ShippingAddress != null)
                {
                    stored.ShippingAddress = account.ShippingAddress.Id == mainId ? null : World.Clone(account.ShippingAddress);
                }
            }
        }

        /// <summary>
        /// "Name", "State", "mainAddress.X", "billingAddress.X", "shippingAddress.X" (an address
        /// property such as LastName), or the name of a custom attribute.
        /// </summary>
        private static string SortKey(AccountRecord account, string property)
        {
            var parts = property.Split('.');
            if (parts.Length == 2)
            {
                var address = parts[0].Equals("billingAddress", StringComparison.OrdinalIgnoreCase) ? account.BillingAddress ?? account.MainAddress
                    : parts[0].Equals("shippingAddress", StringComparison.OrdinalIgnoreCase) ? account.ShippingAddress ?? account.MainAddress
                    : account.MainAddress;
                var member = typeof(AccountAddress).GetProperties().FirstOrDefault(p => p.Name.Equals(parts[1], StringComparison.OrdinalIgnoreCase));
                return address != null && member != null ? member.GetValue(address) as string : null;
            }

            if (property.Equals("Name", StringComparison.OrdinalIgnoreCase))
            {
                return account.Name;
            }

            if (property.Equals("State", StringComparison.OrdinalIgnoreCase))
            {
                return account.State;
            }

            string value;
            return account.Attributes.TryGetValue(property, out value) ? value : null;
        }
    }
}
