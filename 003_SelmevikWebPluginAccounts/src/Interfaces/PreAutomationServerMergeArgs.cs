/*
 * Inputs for a step that runs before a service is merged on the automation side. It matches the
 * post-merge argument shape without a domain name, and adds SkipServiceBinding. Both flags start
 * false, so nothing is skipped or stopped unless a holder of the object sets one.
 */
using Selmevik.Web.Plugin.Accounts.Models;
using Selmevik.Web.Plugin.ServiceReferences.CoreAPI;

namespace Selmevik.Web.Plugin.Accounts.Interfaces
{
    public class PreAutomationServerMergeArgs
    {
        public ICoreApi CoreApi { get; set; }
        public ProvisioningService ProvisioningService { get; set; }
        public MergeableServiceConfig MergeableServiceConfig { get; set; }
        public string SourceAccount { get; set; }
        public string TargetAccount { get; set; }
        public bool StopExecution { get; set; }
        public string BindOnPackageId { get; set; }
        public bool SkipServiceBinding { get; set; }

        public PreAutomationServerMergeArgs(ICoreApi coreApi, ProvisioningService provisioningService, MergeableServiceConfig mergeableServiceConfig,
                                            string sourceAccount, string targetAccount, string bindOnPackageId)
        {
            CoreApi = coreApi;
            ProvisioningService = provisioningService;
            MergeableServiceConfig = mergeableServiceConfig;
            SourceAccount = sourceAccount;
            TargetAccount = targetAccount;
            BindOnPackageId = bindOnPackageId;
            StopExecution = false;
            // Defaults to false, so binding is skipped only when a receiver of these arguments
            // sets it to true.
            SkipServiceBinding = false;
        }
    }
}
