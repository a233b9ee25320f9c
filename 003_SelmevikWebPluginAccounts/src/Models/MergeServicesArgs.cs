using Selmevik.Web.Plugin.ServiceReferences.SelmevikBillingApi;
using Selmevik.Web.Plugin.ServiceReferences.CoreAPI;

namespace Selmevik.Web.Plugin.Accounts.Models
{
    /// <summary>
    /// Carries the inputs of a whole merge run; the constructor fills every field except
    /// StopExecution, which starts false.
    /// </summary>
    public class MergeServicesArgs
    {
        public ICoreApi CoreApi { get; set; }
        public ISelmevikBillingApi BillingApi { get; set; }
        /// <summary>
        /// Required
        /// </summary>
        public string SourceAccount { get; set; }
        /// <summary>
        /// Required
        /// </summary>
        public string TargetAccount { get; set; }
        /// <summary>
        /// To specify that domain should be move to new package, pass new package id.
        /// </summary>
        public string BindOnPackageId { get; set; }
        /// <summary>
        /// Can be set to true to stop execution/rollback on next automation server.
        /// </summary>
        public bool StopExecution { get; set; }
        /// <summary>
        /// Ids of the services to move.
        /// </summary>
        public string[] ServiceIds { get; set; }

        public MergeServicesArgs(string sourceAccount, string targetAccount, string newPackageId, string[] serviceIds,
                                ICoreApi coreApi, ISelmevikBillingApi billingApi)
        {
            SourceAccount = sourceAccount;
            TargetAccount = targetAccount;
            BindOnPackageId = newPackageId;
            ServiceIds = serviceIds;
            CoreApi = coreApi;
            BillingApi = billingApi;
        }
    }
}
