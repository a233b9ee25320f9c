/*
 * Base for an undoable provisioning command: subclasses implement Execute, which returns a
 * service, and Undo, both run against a given core API client.
 */
namespace Selmevik.Web.Plugin.Accounts.Commands.Models
{
    using Selmevik.Web.Plugin.ServiceReferences.CoreAPI;

    internal abstract class ServiceCommand
    {
        internal ProvisioningService sourceService;
        internal ProvisioningService newService;
        public ServiceCommandStatus Status { get; set; }

        public abstract ProvisioningService Execute(ICoreApi coreApi);

        public abstract void Undo(ICoreApi coreApi);

        public ServiceCommand(ProvisioningService service)
        {
            this.sourceService = service;
            // A new command starts as NotExecuted.
            this.Status = ServiceCommandStatus.NotExecuted;
        }
    }
}
