// Stand-in data: one hosting service of the Core (automation) server, a node of an account's
// service tree.
namespace Backend
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Selmevik.Web.Plugin.ServiceReferences.CoreAPI;

    public class ServiceNode
    {
        public string LogicalId { get; set; }

        public string PhysicalId { get; set; }

        public string Name { get; set; }

        public string PackageId { get; set; }

        public string FriendlyName { get; set; }

        public string Description { get; set; }

        public bool Disabled { get; set; }

        public StatusType Status { get; set; }

        /// <summary>The server a simple service runs on; null for other services.</summary>
        public string HostResource { get; set; }

        /// <summary>
        /// True for a service that lives directly on a server (a folder, a file): the Core does not
        /// store it, so only the direct operations see it.
        /// </summary>
        public bool Direct { get; set; }

        public AccountRecord Account { get; set; }

        public ServiceNode Parent { get; set; }

        public List<ServiceNode> Children { get; } = new List<ServiceNode>();

        public List<ProvisioningServiceProperty> Properties { get; } = new List<ProvisioningServiceProperty>();

        /// <summary>This service and those below it, parents first; direct ones only when asked.</summary>
        public IEnumerable<ServiceNode> SelfAndDescendants(bool withDirect)
        {
            yield return this;
            foreach (var child in this.Children.Where(c => withDirect || !c.Direct))
            {
                foreach (var node in child.SelfAndDescendants(withDirect))
                {
                    yield return node;
                }
            }
        }

        /// <summary>True when the given service is above this one.</summary>
        public bool IsBelow(ServiceNode ancestor)
        {
            for (var node = this.Parent; node != null; node = node.Parent)
            {
                if (node == ancestor)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>The names of the services above this one, from the top of the tree down.</summary>
        public List<string> PathNames()
        {
            var names = new List<string>();
            for (var node = this.Parent; node != null; node = node.Parent)
            {
                names.Insert(0, node.Name);
            }

            return names;
        }

        public string GetProperty(string name)
        {
            return this.Properties.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase))?.propStringValue;
        }

        /// <summary>Takes the service out of its tree, with everything below it.</summary>
        public void Detach()
        {
            (this.Parent != null ? this.Parent.Children : this.Account.Services).Remove(this);
            this.Parent = null;
        }

        /// <summary>Puts the service with everything below it into an account's tree, in a package.</summary>
        public void Attach(AccountRecord account, ServiceNode parent, string packageId)
        {
            this.Parent = parent;
            (parent != null ? parent.Children : account.Services).Add(this);
            foreach (var node in this.SelfAndDescendants(true))
            {
                node.Account = account;
                node.PackageId = packageId;
            }
        }

        /// <summary>
        /// The service as the Core API returns it, with parentDepth levels of its parents (all of
        /// them for a negative depth).
        /// </summary>
        public ProvisioningService ToContract(int parentDepth = -1)
        {
            var service = this.HostResource != null
                ? new ProvisioningSimpleService { HostResource = new HostResource { name = this.HostResource } }
                : new ProvisioningService();
            service.AccountOwnerId = this.Account.Name;
            service.logicalId = this.LogicalId;
            service.physicalId = this.PhysicalId;
            service.name = this.Name;
            service.packageId = this.PackageId;
            service.friendlyName = this.FriendlyName;
            service.Description = this.Description;
            service.disabled = this.Disabled;
            service.Status = this.Status;
            service.IsInitialized = true;
            service.provisioningDescription = this.Account.ProvisioningDescription;
            service.properties = this.Properties.Select(World.Clone).ToArray();
            service.Parent = this.Parent != null && parentDepth != 0 ? this.Parent.ToContract(parentDepth - 1) : null;
            return service;
        }
    }
}
