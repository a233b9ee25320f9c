/*
 * A reversible command that deletes the source service under its owning account and returns it.
 * Undo adds the same service object back under its recorded parent and owner, with no resource
 * requests.
 */
using Selmevik.Web.Plugin.Accounts.Commands;
using Selmevik.Web.Plugin.Accounts.Commands.Models;
using Selmevik.Web.Plugin.ServiceReferences.CoreAPI;

namespace Selmevik.Web.Plugin.Accounts.ServiceCommands.Commands
{
    /// <summary>
    /// Remove service command.
    /// </summary>
    class RemoveServiceCommand: ServiceCommand
    {
        public RemoveServiceCommand(ProvisioningService service) : base(service) { }

        public override ProvisioningService Execute(ICoreApi coreApi)
        {
            coreApi.DeleteService(this.sourceService, this.sourceService.AccountOwnerId);

            // This is set only after DeleteService returns, so a delete that throws leaves the
            // status unchanged.
            this.Status = ServiceCommandStatus.Executed;
            return this.sourceService;
        }

        public override void Undo(ICoreApi coreApi)
        {
            // The re-added service is kept in newService, while sourceService still describes the
            // deleted one.
            this.newService = coreApi.AddService(this.sourceService, this.sourceService.Parent, this.sourceService.AccountOwnerId, null);
        }
    }
}
