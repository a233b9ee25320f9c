// Stand-in for the backend servers' databases: everything the data file holds, kept in memory and
// changed by the services for the length of the run.
namespace Backend
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.ServiceModel;

    using Selmevik.Web.Plugin.ServiceReferences.SelmevikBillingApi;

    public class World
    {
        public World()
        {
            this.Settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            this.Accounts = new List<AccountRecord>();
            this.Users = new List<UserRecord>();
            this.Items = new List<Item>();
            this.PackageTemplates = new Dictionary<Guid, PackageRecord>();
            this.ServiceTypes = new Dictionary<string, ServiceType>(StringComparer.OrdinalIgnoreCase);
            this.Subscriptions = new List<Subscription>();
            this.Invoices = new Dictionary<Guid, InvoiceStatus>();
        }

        /// <summary>
        /// Every service locks this while it reads or changes the world.
        /// </summary>
        public object Sync { get; } = new object();

        /// <summary>The billing settings, such as MULTIPACKAGE.</summary>
        public Dictionary<string, string> Settings { get; }

        /// <summary>All accounts, resellers and their customers alike.</summary>
        public List<AccountRecord> Accounts { get; }

        public List<UserRecord> Users { get; }

        public List<Item> Items { get; }

        /// <summary>The Core package that provisioning a package item's subscription creates, by item id.</summary>
        public Dictionary<Guid, PackageRecord> PackageTemplates { get; }

        public Dictionary<string, ServiceType> ServiceTypes { get; }

        /// <summary>The subscriptions as stored: without their Item, which is added on the way out.</summary>
        public List<Subscription> Subscriptions { get; }

        public Dictionary<Guid, InvoiceStatus> Invoices { get; }

        public AccountRecord FindAccount(string name)
        {
            return this.Accounts.FirstOrDefault(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public AccountRecord FindAccount(Guid id)
        {
            return this.Accounts.FirstOrDefault(a => a.Id == id);
        }

        /// <summary>The account of the given name, or a fault for the caller.</summary>
        public AccountRecord Account(string name)
        {
            var account = this.FindAccount(name);
            if (account == null)
            {
                throw new FaultException("Unknown account '" + name + "'.");
            }

            return account;
        }

        public UserRecord FindUser(string name)
        {
            return this.Users.FirstOrDefault(u => string.Equals(u.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>A service of any account by its logical id, looked up first in the given account.</summary>
        public ServiceNode FindService(string logicalId, string accountName = null)
        {
            var first = accountName == null ? null : this.FindAccount(accountName);
            return new[] { first }.Concat(this.Accounts).Where(a => a != null)
                .SelectMany(a => a.AllServices()).FirstOrDefault(s => s.LogicalId == logicalId);
        }

        /// <summary>A deep copy through the data contract serializer, so callers never share stored objects.</summary>
        public static T Clone<T>(T value)
        {
            if (value == null)
            {
                return value;
            }

            var serializer = new DataContractSerializer(value.GetType());
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, value);
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }
    }
}
