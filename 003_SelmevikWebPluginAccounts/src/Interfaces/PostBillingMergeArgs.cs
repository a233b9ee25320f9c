/*
 * Carries billing-side merge inputs to a step after the merge: the billing API client, source and
 * target account objects, the subscriptions involved and a package id. StopExecution starts false
 * and has a public setter, so code that receives these arguments can ask for later processing to
 * halt.
 */
using Selmevik.Web.Plugin.ServiceReferences.SelmevikBillingApi;

namespace Selmevik.Web.Plugin.Accounts.Interfaces
{
    public class PostBillingMergeArgs
    {
        public ISelmevikBillingApi BillingApi { get; set; }
        public Account SourceAccount { get; set; }
        public Account TargetAccount { get; set; }
        public Subscription[] Subscriptions { get; set; }
        public bool StopExecution { get; set; }
        public string BindOnPackageId { get; set; }

        public PostBillingMergeArgs(ISelmevikBillingApi billingApi, Account sourceAccount,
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
