/*
 * Runs provisioning service commands against a core API client and can undo them in reverse order.
 * ExecuteCommand adds a command to the history only after its Execute returns.
 * RollbackToPreviousState walks that history backwards and calls Undo on each command whose Status
 * is Executed. It keeps going past failures, then either clears its state or throws one exception
 * that gathers every failure. CleanUp sets the client and both lists to null, which ends the
 * instance's use.
 */
namespace Selmevik.Web.Plugin.Accounts.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Selmevik.Web.Plugin.Accounts.Commands.Models;
    using Selmevik.Web.Plugin.Accounts.ServiceCommands.Commands;
    using Selmevik.Web.Plugin.ServiceReferences.CoreAPI;
    using Selmevik.Web.Plugin.ServiceReferences;
    using Selmevik.Web.Plugin.Accounts.Helpers;
    using Selmevik.Web.Plugin.HCP.Provisioning.Helpers.ActionTrail;
    using System.ServiceModel;

    internal class CoreCommandExecutor
    {
        private List<Exception> rollbackExceptions;
        private List<ServiceCommand> commands;

        public ICoreApi coreApi { get; private set; }

        public CoreCommandExecutor(ICoreApi coreApi)
        {
            // A null argument is replaced by a client from the channel manager.
            this.coreApi = coreApi != null ? coreApi : SelmevikServiceChannelManager.GetCoreService(false);
            this.rollbackExceptions = new List<Exception>();
            this.commands = new List<ServiceCommand>();
        }

        public ProvisioningService ExecuteCommand(ServiceCommand command)
        {
            // Null or already-executed commands are neither run nor recorded, and the caller gets
            // null. Status is not set here, so this check relies on the command updating its own
            // Status.
            if (command == null || command.Status == ServiceCommandStatus.Executed)
            {
                return null;
            }

            try
            {
                var updatedService = command.Execute(this.coreApi);
                // Added only after Execute returns, so a command that throws is never in the
                // rollback history.
                this.commands.Add(command);
                return updatedService;
            }
            catch (Exception e)
            {
                HostingControlPanelLogger.LogHostingControlPanelException(e);
                // The failure is logged and then wrapped. The history is left as it was, so the
                // caller can still roll back the commands that did succeed.
                throw new Exception("Command execution failed", e);
            }
        }

        public void RollbackToPreviousState()
        {
            // An empty history, or one with no Executed command, returns at once and skips
            // CleanUp.
            if (!this.commands.Any(c => c.Status == ServiceCommandStatus.Executed))
            {
                return;
            }

            this.coreApi = SelmevikServiceChannelManager.GetCoreService(false);

            // Reverse execution order.
            int commandsCounter = commands.Count;
            // Pre-decrement visits indices Count-1 down to 0. With 3 commands it visits 2, 1, 0.
            while (--commandsCounter >= 0)
            {
                try
                {
                    // Rollback all lifo commands. Always try, even when an exception has occured.
                    if (this.commands[commandsCounter].Status == ServiceCommandStatus.Executed)
                    {
                        commands[commandsCounter].Undo(this.coreApi);

                        // For a removal whose newService is named "CsMailSupport", the older
                        // commands are re-parented before they are undone. With counter 2,
                        // GetRange(0, 2) passes indices 0 and 1.
                        if (this.commands[commandsCounter].newService.name == "CsMailSupport" && this.commands[commandsCounter] is RemoveServiceCommand)
                        {
                            UpdateAccountsParentService(this.commands[commandsCounter], this.commands.GetRange(0, commandsCounter));
                        }
                    }
                }
                catch (Exception error)
                {
                    // After a failure the client is replaced for the remaining Undo calls. The
                    // error is stored, and the loop moves on to the next older command.
                    this.coreApi = SelmevikServiceChannelManager.GetCoreService(false);
                    rollbackExceptions.Add(error);
                }
            }

            if (this.rollbackExceptions.Count == 0)
            {
                this.CleanUp();
            }
            else
            {
                // RethrowStoredExceptions also calls CleanUp before it throws, so state is cleared
                // on both paths.
                this.RethrowStoredExceptions();
            }
        }

        /// <summary>
        /// Looks up the first "MailDomain" service under the mail-support service. Among the older
        /// RemoveServiceCommands, it takes those whose grandparent has the mail-support source's
        /// logicalId, or whose name is one of the four account types. It sets their Parent to that
        /// MailDomain, which is null if none is found.
        /// </summary>
        private void UpdateAccountsParentService(ServiceCommand mailSupportCommand, List<ServiceCommand> commands)
        {
            var accountTypes = new[] { "MailAccount", "Catchall", "Forwarder", "DomainAlias" };
            var mailDomain = GeneralHelper.GetServicesByPath("MailDomain", string.Empty, mailSupportCommand.newService, mailSupportCommand.newService.AccountOwnerId, this.coreApi).FirstOrDefault();
            var deeperCommands = commands
                                    .Where(command => command is RemoveServiceCommand 
                                        && ((command.sourceService.Parent.Parent != null && command.sourceService.Parent.Parent.logicalId == mailSupportCommand.sourceService.logicalId) 
                                        || accountTypes.Contains(command.sourceService.name)))
                                    .ToList();

            foreach (var command in deeperCommands)
            {
                // This changes the sourceService objects the commands hold, before their own Undo
                // runs later in the reverse loop.
                command.sourceService.Parent = mailDomain;
            }
        }

        public void CleanUp()
        {
            this.coreApi = null;
            this.commands = null;
            this.rollbackExceptions = null;
        }

        public void Refresh()
        {
            this.coreApi = SelmevikServiceChannelManager.GetCoreService(false);
        }

        /// <summary>
        /// Each stored message is followed by a newline and each exception is logged. The thrown
        /// exception carries only the joined messages, not the inner exceptions.
        /// </summary>
        private void RethrowStoredExceptions()
        {
            string errorMessage = string.Empty;
            foreach (var exception in this.rollbackExceptions)
            {
                errorMessage += string.Format("{0}\n", exception.Message);
                HostingControlPanelLogger.LogHostingControlPanelException(exception);
            }

            this.CleanUp();
            throw new Exception(string.Format("{0}\n{1}", "Rollback global exception", errorMessage));
        }
    }
}
