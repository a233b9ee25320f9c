/*
 * Billing-side inputs for a step that runs before the merge, with the same members as the
 * post-merge billing arguments. StopExecution starts false, and a receiver can set it to ask for
 * processing to stop.
 */
using Selmevik.Web.Plugin.ServiceReferences.SelmevikBillingApi;

namespace Selmevik.Web.Plugin.Accounts.Interfaces
{
    public class PreBillingMergeArgs
    {
        public ISelmevikBillingApi BillingApi { get; set; }
        public Account SourceAccount { get; set; }
        public Account TargetAccount { get; set; }
        public Subscription[] Subscriptions { get; set; }
        public bool StopExecution { get; set; }
        public string BindOnPackageId { get; set; }

        public PreBillingMergeArgs(ISelmevikBillingApi billingApi, Account sourceAccount,
            Account targetAccount, Subscription[] subscriptions, string bindOnPackageId)
        {
            BillingApi = billingApi;
            SourceAccount = sourceAccount;
            TargetAccount = targetAccount;
            Subscriptions = subscriptions;
            BindOnPackageId = bindOnPackageId;
            StopExecution = false;
        }
    }
}
