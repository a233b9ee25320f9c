// Stand-in for the Core (automation) server (CoreAPI): the accounts' service trees, packages and
// provisioning requests of the data file. Adding, changing, moving and deleting services work on
// the trees at once; every such change is kept as a completed provisioning request.
namespace Backend
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel;
    using System.Xml.Linq;

    using Selmevik.Web.Plugin.ServiceReferences.CoreAPI;

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, IncludeExceptionDetailInFaults = true)]
    public class CoreApiService : ICoreApi
    {
        private readonly World world;

        public CoreApiService(World world)
        {
            this.world = world;
        }

        /// <summary>
        /// Adds the service below the parent (at the top without one), in the service's package or
        /// else the parent's, with the services its kind brings along. A resource request with a
        /// "resourceName" extension puts the service of its rootSimpleServiceName on that server.
        /// </summary>
        public ProvisioningService AddService(ProvisioningService service, ProvisioningService parentService, string accountId, ResourceRequestDescription[] resourceRequests)
        {
            lock (this.world.Sync)
            {
                var account = this.world.Account(accountId);
                var parent = parentService != null ? this.Service(account, parentService.logicalId) : null;
                var packageId = !string.IsNullOrEmpty(service.packageId) ? service.packageId : parent?.PackageId;
                this.CheckRoom(account, packageId, service.name, null);
                var node = new ServiceNode
                {
                    LogicalId = !string.IsNullOrEmpty(service.logicalId) && this.world.FindService(service.logicalId) == null ? service.logicalId : Guid.NewGuid().ToString(),
                    PhysicalId = service.physicalId,
                    Name = service.name,
                    FriendlyName = service.friendlyName,
                    Description = service.Description,
                    Disabled = service.disabled,
                    HostResource = (service as ProvisioningSimpleService)?.HostResource?.name
                };
                node.Properties.AddRange((service.properties ?? new ProvisioningServiceProperty[0]).Select(World.Clone));
                node.Attach(account, parent, packageId);
                this.AddTypeChildren(node);
                foreach (var request in resourceRequests ?? new ResourceRequestDescription[0])
                {
                    string resource;
                    if (request.RequestExtensions != null && request.RequestExtensions.TryGetValue("resourceName", out resource))
                    {
                        foreach (var target in node.SelfAndDescendants(true).Where(n => string.IsNullOrEmpty(request.rootSimpleServiceName) ? n == node : n.Name == request.rootSimpleServiceName))
                        {
                            target.HostResource = resource;
                        }
                    }
                }

                this.Record(account, "Add", node);
                return node.ToContract();
            }
        }

        /// <summary>
        /// Moves the service, with everything below it, from whatever account holds it to the
        /// account's package, below the parent (at the top without one).
        /// </summary>
        public ProvisioningService BindServiceToAccountToSpecificPackage(ProvisioningService service, ProvisioningService parentService, string accountId, string packageId)
        {
            lock (this.world.Sync)
            {
                var account = this.world.Account(accountId);
                var node = this.world.FindService(service.logicalId, service.AccountOwnerId);
                if (node == null)
                {
                    throw new FaultException("No service " + service.logicalId + " to bind.");
                }

                var parent = parentService != null ? this.Service(account, parentService.logicalId) : null;
                if (parent != null && (parent == node || parent.IsBelow(node)))
                {
                    throw new FaultException("A service cannot be bound below itself.");
                }

                this.CheckRoom(account, packageId, node.Name, node);
                node.Detach();
                node.Attach(account, parent, packageId);
                this.Record(account, "Bind", node);
                return node.ToContract();
            }
        }

        public ProvisioningService CreateService(string serviceName, ProvisioningService parentService, string accountId)
        {
            lock (this.world.Sync)
            {
                var account = this.world.Account(accountId);
                var parent = parentService != null ? this.Service(account, parentService.logicalId) : null;
                ServiceType type;
                this.world.ServiceTypes.TryGetValue(serviceName, out type);
                var service = type != null && type.HostResource != null
                    ? new ProvisioningSimpleService { HostResource = new HostResource { name = type.HostResource } }
                    : new ProvisioningService();
                service.name = serviceName;
                service.AccountOwnerId = account.Name;
                service.packageId = parent?.PackageId;
                service.Parent = parent?.ToContract();
                service.provisioningDescription = account.ProvisioningDescription;
                service.properties = this.DefaultProperties(serviceName, parent).ToArray();
                return service;
            }
        }

        /// <summary>Deletes the service with everything below it.</summary>
        public void DeleteService(ProvisioningService service, string accountId)
        {
            lock (this.world.Sync)
            {
                var account = this.world.Account(accountId);
                var node = this.Service(account, service.logicalId);
                node.Detach();
                this.Record(account, "Delete", node);
            }
        }

        public ProvisioningService[] FindServicesByNamesForAccount(string accountId, string[] serviceNames, ref PagingInfo pagingInfo)
        {
            return this.FindServicesByNamesForAccountWithDepth(accountId, serviceNames, ref pagingInfo, -1);
        }

        /// <summary>As FindServicesByNamesForAccount, with depth levels of each service's parents.</summary>
        public ProvisioningService[] FindServicesByNamesForAccountWithDepth(string accountId, string[] serviceNames, ref PagingInfo pagingInfo, int depth)
        {
            lock (this.world.Sync)
            {
                var names = serviceNames ?? new string[0];
                var matches = this.world.Account(accountId).StoredServices()
                    .Where(n => names.Contains(n.Name, StringComparer.OrdinalIgnoreCase)).ToList();
                pagingInfo = pagingInfo ?? new PagingInfo();
                pagingInfo.ItemsCount = matches.Count;
                return Page(matches, pagingInfo.PageNumber, (int)pagingInfo.PageSize).Select(n => n.ToContract(depth)).ToArray();
            }
        }

        public ProvisioningService[] FindServicesByPath(ServiceSearchCriteria[] criteria, Dictionary<string, string> properties, string accountId, string sortByPropertyName, bool sortAscending)
        {
            lock (this.world.Sync)
            {
                return this.Search(criteria, properties, accountId, sortByPropertyName, sortAscending).Select(n => n.ToContract()).ToArray();
            }
        }

        public ProvisioningService[] FindServicesByPathWithPaging(ref long totalCount, ServiceSearchCriteria[] criteria, Dictionary<string, string> properties, string accountId, string sortByPropertyName, bool sortAscending, int pageNumber, int pageSize)
        {
            return this.FindServicesByPathWithPagingAndDepth(ref totalCount, criteria, properties, accountId, sortByPropertyName, sortAscending, pageNumber, pageSize, -1);
        }

        public ProvisioningService[] FindServicesByPathWithPagingAndDepth(ref long totalCount, ServiceSearchCriteria[] criteria, Dictionary<string, string> properties, string accountId, string sortByPropertyName, bool sortAscending, int pageNumber, int pageSize, int depth)
        {
            lock (this.world.Sync)
            {
                var matches = this.Search(criteria, properties, accountId, sortByPropertyName, sortAscending);
                totalCount = matches.Count;
                return Page(matches, pageNumber, pageSize).Select(n => n.ToContract(depth)).ToArray();
            }
        }

        public ProvisioningAccount GetAccount(string accountId)
        {
            lock (this.world.Sync)
            {
                var account = this.world.FindAccount(accountId);
                return account == null ? null : new ProvisioningAccount { AccountId = account.Name, ProvisioningDescription = account.ProvisioningDescription };
            }
        }

        /// <summary>
        /// The limit of the service below the parent: that of the parent's package (of every package
        /// of the account without a parent), 0 where the package does not offer the service.
        /// </summary>
        public LimitationByService[] GetChildServiceLimitCount(ProvisioningService parentService, string accountId, string serviceName)
        {
            lock (this.world.Sync)
            {
                var account = this.world.Account(accountId);
                var parent = parentService != null ? this.Service(account, parentService.logicalId) : null;
                var packages = account.Packages.Where(p => parent == null || p.Id == parent.PackageId);
                var limitations = packages.Select(p => new Limitation { MaxCount = p.Limit(serviceName) ?? 0, ExistingCount = Count(account, p.Id, serviceName) });
                return new[] { new LimitationByService { ServiceName = serviceName, Limitations = limitations.ToArray() } };
            }
        }

        /// <summary>A direct service by its physical (or logical) id, below the given stored service.</summary>
        public ProvisioningService GetDirectProvisioningServiceById(string id, string serviceName, string accountId, ProvisioningService lastNonDirectService)
        {
            lock (this.world.Sync)
            {
                var account = this.world.Account(accountId);
                var scope = lastNonDirectService != null ? this.Service(account, lastNonDirectService.logicalId).SelfAndDescendants(true) : account.AllServices();
                return scope.FirstOrDefault(n => n.Direct && (n.PhysicalId == id || n.LogicalId == id))?.ToContract();
            }
        }

        public LimitationByService[] GetGlobalAddingPossibilities(string accountId, string[] serviceNames)
        {
            lock (this.world.Sync)
            {
                var account = this.world.Account(accountId);
                return Possibilities(account, account.Packages, serviceNames);
            }
        }

        /// <summary>The number of services matching the criteria of each service name.</summary>
        public Dictionary<string, int> GetNumberOfServicesForAccount(ServiceSearchCriteria[] criteria, string accountId)
        {
            lock (this.world.Sync)
            {
                var services = this.world.Account(accountId).StoredServices().ToList();
                return (criteria ?? new ServiceSearchCriteria[0]).GroupBy(c => c.ServiceName ?? string.Empty)
                    .ToDictionary(g => g.Key, g => services.Count(n => g.Any(c => this.Matches(n, c))));
            }
        }

        public LimitationByService[] GetPackageAddingPossibilities(string accountId, string packageId, string[] serviceNames)
        {
            lock (this.world.Sync)
            {
                var account = this.world.Account(accountId);
                return Possibilities(account, new[] { Package(account, packageId) }, serviceNames);
            }
        }

        /// <summary>The account's requests in one of the statuses (any for none) and the time span, newest first.</summary>
        public ProvisioningRequest[] GetProvisioningRequestsByStatusAndTime(string accountId, string[] statuses, DateTime fromTime, DateTime toTime, ref PagingInfo pagingInfo)
        {
            lock (this.world.Sync)
            {
                var matches = this.world.Account(accountId).Requests
                    .Where(r => statuses == null || statuses.Length == 0 || statuses.Contains(r.Status, StringComparer.OrdinalIgnoreCase))
                    .Where(r => r.DateTimeCreated >= fromTime && r.DateTimeCreated <= toTime)
                    .OrderByDescending(r => r.DateTimeCreated).ToList();
                pagingInfo = pagingInfo ?? new PagingInfo();
                pagingInfo.ItemsCount = matches.Count;
                return Page(matches, pagingInfo.PageNumber, (int)pagingInfo.PageSize).Select(World.Clone).ToArray();
            }
        }

        public ProvisioningService GetServiceById(string logicalId, string accountId)
        {
            lock (this.world.Sync)
            {
                return this.world.Account(accountId).AllServices().FirstOrDefault(n => n.LogicalId == logicalId)?.ToContract();
            }
        }

        public ProvisioningService[] ListExistingDirectProvisioningServices(out int totalCount, ProvisioningService parentService, string accountId, int pageNumber, int pageSize, string sortByPropertyName, bool sortAscending)
        {
            lock (this.world.Sync)
            {
                var account = this.world.Account(accountId);
                var parent = parentService == null ? null : account.AllServices().FirstOrDefault(n => n.LogicalId == parentService.logicalId)
                    ?? account.AllServices().FirstOrDefault(n => n.Direct && n.PhysicalId == parentService.physicalId);
                if (parentService != null && parent == null)
                {
                    throw new FaultException("No service " + parentService.logicalId + " in account " + accountId + ".");
                }

                var children = Sort((parent != null ? parent.Children : account.Services).Where(n => n.Direct), sortByPropertyName, sortAscending);
                totalCount = children.Count;
                return Page(children, pageNumber, pageSize).Select(n => n.ToContract()).ToArray();
            }
        }

        public ProvisioningService[] ListExistingServices(out int totalCount, ProvisioningService parentService, bool withProperties, string accountId, bool recursive, int startIndex, int count)
        {
            lock (this.world.Sync)
            {
                var account = this.world.Account(accountId);
                var top = (parentService != null ? this.Service(account, parentService.logicalId).Children : account.Services).Where(n => !n.Direct);
                var services = (recursive ? top.SelectMany(n => n.SelfAndDescendants(false)) : top).ToList();
                totalCount = services.Count;
                return services.Skip(startIndex).Take(count).Select(n =>
                {
                    var service = n.ToContract();
                    service.properties = withProperties ? service.properties : new ProvisioningServiceProperty[0];
                    return service;
                }).ToArray();
            }
        }

        public ProvisioningPackage[] ListPackagesForAccount(string accountId)
        {
            lock (this.world.Sync)
            {
                return this.world.Account(accountId).Packages.Select(p => new ProvisioningPackage { Name = p.Name }).ToArray();
            }
        }

        /// <summary>Stores the service's property values (adding properties it did not have), names and state.</summary>
        public ProvisioningService ModifyService(ProvisioningService service, string accountId)
        {
            lock (this.world.Sync)
            {
                var account = this.world.Account(accountId);
                var node = this.Service(account, service.logicalId);
                foreach (var property in service.properties ?? new ProvisioningServiceProperty[0])
                {
                    var stored = node.Properties.FirstOrDefault(p => p.Name == property.Name);
                    if (stored == null)
                    {
                        node.Properties.Add(World.Clone(property));
                    }
                    else if (stored.propStringValue != property.propStringValue)
                    {
                        stored.propStringValue = property.propStringValue;
                        stored.LastChangeTime = DateTime.Now;
                    }
                }

                node.FriendlyName = service.friendlyName;
                node.Description = service.Description;
                node.Disabled = service.disabled;
                this.Record(account, "Modify", node);
                return node.ToContract();
            }
        }

        private static PackageRecord Package(AccountRecord account, string packageId)
        {
            var package = account.Packages.FirstOrDefault(p => p.Id == packageId);
            if (package == null)
            {
                throw new FaultException("Account " + account.Name + " has no package " + packageId + ".");
            }

            return package;
        }

        private static int Count(AccountRecord account, string packageId, string serviceName)
        {
            return account.StoredServices().Count(n => n.PackageId == packageId && string.Equals(n.Name, serviceName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>For each asked service that a package limits: one limitation per such package.</summary>
        private static LimitationByService[] Possibilities(AccountRecord account, IEnumerable<PackageRecord> packages, string[] serviceNames)
        {
            return (serviceNames ?? new string[0]).Distinct(StringComparer.OrdinalIgnoreCase)
                .Select(name => new LimitationByService
                {
                    ServiceName = name,
                    Limitations = packages.Where(p => p.Limit(name).HasValue)
                        .Select(p => new Limitation { MaxCount = p.Limit(name).Value, ExistingCount = Count(account, p.Id, name) }).ToArray()
                })
                .Where(l => l.Limitations.Length > 0).ToArray();
        }

        /// <summary>One page (numbered from 0); every item for a page size of 0 or less.</summary>
        private static IEnumerable<T> Page<T>(IEnumerable<T> items, int pageNumber, int pageSize)
        {
            return pageSize > 0 ? items.Skip(pageNumber * pageSize).Take(pageSize) : items;
        }

        private static List<ServiceNode> Sort(IEnumerable<ServiceNode> services, string propertyName, bool ascending)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return services.ToList();
            }

            Func<ServiceNode, string> key = n => n.GetProperty(propertyName) ?? string.Empty;
            return (ascending ? services.OrderBy(key, StringComparer.OrdinalIgnoreCase) : services.OrderByDescending(key, StringComparer.OrdinalIgnoreCase)).ToList();
        }

        private ServiceNode Service(AccountRecord account, string logicalId)
        {
            var node = account.AllServices().FirstOrDefault(n => n.LogicalId == logicalId);
            if (node == null)
            {
                throw new FaultException("No service " + logicalId + " in account " + account.Name + ".");
            }

            return node;
        }

        /// <summary>The stored services matching any criterion, with the given property values, sorted.</summary>
        private List<ServiceNode> Search(ServiceSearchCriteria[] criteria, Dictionary<string, string> properties, string accountId, string sortByPropertyName, bool sortAscending)
        {
            var matches = this.world.Account(accountId).StoredServices()
                .Where(n => (criteria ?? new ServiceSearchCriteria[0]).Any(c => this.Matches(n, c)))
                .Where(n => properties == null || properties.All(p => n.Properties.Any(q =>
                    string.Equals(q.Name, p.Key, StringComparison.OrdinalIgnoreCase) && (p.Value == null || q.propStringValue == p.Value))));
            return Sort(matches, sortByPropertyName, sortAscending);
        }

        /// <summary>
        /// A criterion matches a service of its name (any name when empty), below its parent service
        /// when one is set, whose path (the names of the services above it, "a/b/") ends with the
        /// criterion's path (anywhere when empty).
        /// </summary>
        private bool Matches(ServiceNode node, ServiceSearchCriteria criterion)
        {
            if (!string.IsNullOrEmpty(criterion.ServiceName) && !string.Equals(node.Name, criterion.ServiceName, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            if (criterion.ParentService != null && !IsBelow(node, criterion.ParentService.logicalId))
            {
                return false;
            }

            var path = (criterion.ServicePath ?? string.Empty).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            var above = node.PathNames();
            return path.Length <= above.Count
                && path.Select((name, i) => string.Equals(name, above[above.Count - path.Length + i], StringComparison.OrdinalIgnoreCase)).All(equal => equal);
        }

        private static bool IsBelow(ServiceNode node, string ancestorId)
        {
            for (var parent = node.Parent; parent != null; parent = parent.Parent)
            {
                if (parent.LogicalId == ancestorId)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>Refuses a service that its package limits when the package already holds that many.</summary>
        private void CheckRoom(AccountRecord account, string packageId, string serviceName, ServiceNode moving)
        {
            if (packageId == null)
            {
                return;
            }

            var max = Package(account, packageId).Limit(serviceName);
            var alreadyThere = moving != null && moving.Account == account && moving.PackageId == packageId;
            if (max.HasValue && !alreadyThere && Count(account, packageId, serviceName) >= max.Value)
            {
                throw new FaultException(string.Format("Package {0} of account {1} holds its limit of {2} {3} services.", packageId, account.Name, max.Value, serviceName));
            }
        }

        /// <summary>
        /// The properties of a new service of the kind: those of its type with their defaults and
        /// those the existing services of that name have; an empty default takes the value of the
        /// same property on the closest service above.
        /// </summary>
        private IEnumerable<ProvisioningServiceProperty> DefaultProperties(string serviceName, ServiceNode parent)
        {
            ServiceType type;
            this.world.ServiceTypes.TryGetValue(serviceName, out type);
            var known = (type != null ? type.Properties : new List<KeyValuePair<string, string>>())
                .Concat(this.world.Accounts.SelectMany(a => a.AllServices()).Where(n => string.Equals(n.Name, serviceName, StringComparison.OrdinalIgnoreCase))
                    .SelectMany(n => n.Properties).Select(p => new KeyValuePair<string, string>(p.Name, null)));
            var names = new HashSet<string>();
            foreach (var property in known.Where(p => names.Add(p.Key)))
            {
                var value = property.Value;
                for (var above = parent; string.IsNullOrEmpty(value) && above != null; above = above.Parent)
                {
                    value = above.GetProperty(property.Key);
                }

                yield return new ProvisioningServiceProperty
                {
                    ID = Guid.NewGuid().ToString(),
                    Name = property.Key,
                    propStringValue = value ?? string.Empty,
                    PropertyType = "String",
                    LastChangeTime = DateTime.Now
                };
            }
        }

        /// <summary>Adds below a new service the services its kind brings along, and so on below them.</summary>
        private void AddTypeChildren(ServiceNode node)
        {
            ServiceType type;
            if (!this.world.ServiceTypes.TryGetValue(node.Name, out type))
            {
                return;
            }

            node.HostResource = node.HostResource ?? type.HostResource;
            foreach (var childName in type.Children)
            {
                var child = new ServiceNode { LogicalId = Guid.NewGuid().ToString(), Name = childName };
                child.Properties.AddRange(this.DefaultProperties(childName, node));
                child.Attach(node.Account, node, node.PackageId);
                this.AddTypeChildren(child);
            }
        }

        /// <summary>Keeps the change as a completed provisioning request of the account.</summary>
        private void Record(AccountRecord account, string action, ServiceNode node)
        {
            var description = new XElement(
                "request",
                new XElement("actions", new XElement(
                    "action",
                    new XAttribute("type", action),
                    new XElement(
                        "service",
                        new XAttribute("name", node.Name),
                        new XAttribute("logicalId", node.LogicalId),
                        node.Properties.Select(p => new XElement(
                            "property",
                            new XAttribute("name", p.Name),
                            new XAttribute("value", p.propStringValue ?? string.Empty),
                            new XAttribute("keyProp", p.IsKey ? "true" : "false")))))));
            account.Requests.Add(new ProvisioningRequest
            {
                Id = Guid.NewGuid(),
                AccountId = account.Name,
                DateTimeCreated = DateTime.Now,
                Status = "Completed",
                SerializedRequest = description.ToString(SaveOptions.DisableFormatting)
            });
        }

        // The server answers the synchronous operations; the client's Begin/End pairs are the same
        // operations, so these are never called.
        IAsyncResult ICoreApi.BeginFindServicesByPath(ServiceSearchCriteria[] criteria, Dictionary<string, string> properties, string accountId, string sortByPropertyName, bool sortAscending, AsyncCallback callback, object asyncState) => throw new NotSupportedException();

        ProvisioningService[] ICoreApi.EndFindServicesByPath(IAsyncResult result) => throw new NotSupportedException();

        IAsyncResult ICoreApi.BeginGetGlobalAddingPossibilities(string accountId, string[] serviceNames, AsyncCallback callback, object asyncState) => throw new NotSupportedException();

        LimitationByService[] ICoreApi.EndGetGlobalAddingPossibilities(IAsyncResult result) => throw new NotSupportedException();

        IAsyncResult ICoreApi.BeginGetNumberOfServicesForAccount(ServiceSearchCriteria[] criteria, string accountId, AsyncCallback callback, object asyncState) => throw new NotSupportedException();

        Dictionary<string, int> ICoreApi.EndGetNumberOfServicesForAccount(IAsyncResult result) => throw new NotSupportedException();

        IAsyncResult ICoreApi.BeginGetPackageAddingPossibilities(string accountId, string packageId, string[] serviceNames, AsyncCallback callback, object asyncState) => throw new NotSupportedException();

        LimitationByService[] ICoreApi.EndGetPackageAddingPossibilities(IAsyncResult result) => throw new NotSupportedException();
    }
}
