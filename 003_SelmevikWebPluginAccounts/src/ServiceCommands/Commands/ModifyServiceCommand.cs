/*
 * A reversible command that changes chosen property values on an existing service. Execute clones
 * the source service, writes each requested value onto the clone and sends it to ModifyService,
 * keeping the result. Undo copies the original values of the same keys back from the untouched
 * source and modifies the service again.
 */
using Selmevik.Web.Plugin.Accounts.Commands;
using Selmevik.Web.Plugin.Accounts.Commands.Models;
using Selmevik.Web.Plugin.Accounts.Helpers;
using Selmevik.Web.Plugin.ServiceReferences.CoreAPI;
using System.Collections.Generic;
using System.Linq;

namespace Selmevik.Web.Plugin.Accounts.ServiceCommands.Commands
{
    /// <summary>
    /// Modify service command.
    /// 
    /// Adds modified property values to the new service compared to the source service. 
    /// </summary>
    class ModifyServiceCommand : ServiceCommand
    {
        Dictionary<string, string> PropertiesToChange;

        public ModifyServiceCommand(ProvisioningService service, Dictionary<string, string> propertiesToChange) : base(service) {
            PropertiesToChange = propertiesToChange;
        }

        public override ProvisioningService Execute(ICoreApi coreApi)
        {
            // Working on a clone keeps sourceService holding the old values, which Undo reads back
            // later.
            this.newService = GeneralHelper.CloneService(this.sourceService, coreApi);

            foreach (var property in PropertiesToChange)
            {
                // FirstOrDefault returns null for a missing name and the assignment then throws,
                // so each key must name a property the service already has.
                this.newService.properties.FirstOrDefault(p => p.Name == property.Key).propStringValue = property.Value;
            }
            
            this.newService = coreApi.ModifyService(this.newService, this.newService.AccountOwnerId);

            this.Status = ServiceCommandStatus.Executed;
            return this.newService;
        }

        public override void Undo(ICoreApi coreApi)
        {
            foreach (var property in PropertiesToChange)
            {
                // Only keys in PropertiesToChange are restored; properties changed in any other
                // way stay as they are.
                this.newService.properties.FirstOrDefault(p => p.Name == property.Key).propStringValue = this.sourceService.properties.FirstOrDefault(p => p.Name == property.Key).propStringValue;
            }

            // The modified result replaces sourceService, so the command's source now reflects the
            // restored state.
            this.sourceService = coreApi.ModifyService(this.newService, this.newService.AccountOwnerId);
        }
    }
}
