/*
 * A tree node that links a provisioning service to its parent service and to child nodes, so
 * nested services can be walked; the child list starts empty.
 */
using Selmevik.Web.Plugin.ServiceReferences.CoreAPI;
using System.Collections.Generic;

namespace Selmevik.Web.Plugin.Accounts.Models
{
    public class ServiceTree
    {
        public ProvisioningService Parent { get; set; }
        public ProvisioningService Service { get; set; }
        public List<ServiceTree> ChildServices { get; set; }

        public ServiceTree(ProvisioningService service, ProvisioningService parent)
        {
            Parent = parent;
            Service = service;
            ChildServices = new List<ServiceTree>();
        }
    }
}
