/*
 * A reversible command that creates a copy of the source service under a target parent and
 * account. Execute asks the core API for a new blank service, sets the package id when one is
 * given, copies each source property into it (an override value wins when it is non-empty), adds
 * the service with any resource requests and stores the result. Undo deletes that stored service
 * under its owner, so it depends on Execute having run first.
 */
using Selmevik.Web.Plugin.Accounts.Commands;
using Selmevik.Web.Plugin.Accounts.Commands.Models;
using Selmevik.Web.Plugin.ServiceReferences.CoreAPI;
using System.Collections.Generic;
using System.Linq;

namespace Selmevik.Web.Plugin.Accounts.ServiceCommands.Commands
{
    /// <summary>
    /// Add service command.
    /// 
    /// When service is added it uses the same property values as the source service.
    /// </summary>
    class AddServiceCommand : ServiceCommand
    {
   
        /// <summary>
        /// Property-name to value map; a key whose value is empty blocks the copy from the source
        /// but sets nothing in its place.
        /// </summary>
        Dictionary<string, string> propertiesToOverride;
        ProvisioningService targetParentService;
        string targetAccount;
        ResourceRequestDescription[] resourceRequests;
        string targetPackageId;

        public AddServiceCommand(ProvisioningService service, Dictionary<string, string> replaceProperties, ProvisioningService targetParentService, string targetAccount, ResourceRequestDescription[] resourceRequests = null, string targetPackageId = null) : base(service)
        {
            this.propertiesToOverride = replaceProperties;
            this.resourceRequests = resourceRequests;
            this.targetParentService = targetParentService;
            this.targetAccount = targetAccount;
            this.targetPackageId = targetPackageId;
        }

        public override ProvisioningService Execute(ICoreApi coreApi)
        {
            var service = coreApi.CreateService(this.sourceService.name, targetParentService, targetAccount);
            // The package id is set whatever properties the source has or the overrides give.
            if (!string.IsNullOrEmpty(targetPackageId))
            {
                service.packageId = targetPackageId;
            }

            foreach (var property in this.sourceService.properties)
            {
                // Example: source A="1", B="2" with overrides {A:"x", B:""} gives A="x", while B
                // keeps whatever CreateService put there, not "2".
                if (propertiesToOverride != null && propertiesToOverride.Count > 0 && propertiesToOverride.ContainsKey(property.Name))
                {
                    if (!string.IsNullOrEmpty(propertiesToOverride[property.Name]))
                        service.properties.First(p => p.Name == property.Name).propStringValue = propertiesToOverride[property.Name];
                }
                else {
                    // First throws if the created service has no property with this name, so every
                    // source property must exist on the new service.
                    service.properties.First(p => p.Name == property.Name).propStringValue = property.propStringValue;
                }

            }
            // The returned service, not the local draft, is stored, so Undo deletes what the core
            // API actually created.
            this.newService = coreApi.AddService(service, targetParentService, targetAccount, resourceRequests);

            this.Status = ServiceCommandStatus.Executed;
            return this.newService;
        }

        public override void Undo(ICoreApi coreApi)
        {
            coreApi.DeleteService(this.newService, this.newService.AccountOwnerId);
        }
    }
}
