/*
 * A mutable set of inputs for a step that follows a service merge on the automation side. It
 * groups the core API client, the service being merged, its merge configuration, the source and
 * target account ids, a domain name and a package id to bind on. StopExecution is the only value
 * that starts fixed: it is false until a holder of this object sets it.
 */
using Selmevik.Web.Plugin.Accounts.Models;
using Selmevik.Web.Plugin.ServiceReferences.CoreAPI;

namespace Selmevik.Web.Plugin.Accounts.Interfaces
{
    public class PostAutomationServerMergeArgs
    {
        public ICoreApi CoreApi { get; set; }
        public ProvisioningService ProvisioningService { get; set; }
        public MergeableServiceConfig MergeableServiceConfig { get; set; }
        public string SourceAccount { get; set; }
        public string TargetAccount { get; set; }
        public string DomainName { get; set; }
        public bool StopExecution { get; set; }
        public string BindOnPackageId { get; set; }

        public PostAutomationServerMergeArgs(ICoreApi coreApi, ProvisioningService provisioningService, MergeableServiceConfig mergeableServiceConfig,
                                            string sourceAccount, string targetAccount, string domainName, string bindOnPackageId)
        {
            CoreApi = coreApi;
            ProvisioningService = provisioningService;
            MergeableServiceConfig = mergeableServiceConfig;
            SourceAccount = sourceAccount;
            TargetAccount = targetAccount;
            DomainName = domainName;
            BindOnPackageId = bindOnPackageId;
            // Starts false, so nothing is halted unless some code holding these arguments sets it
            // through the public setter.
            StopExecution = false;
        }
    }
}
