/*
 * Describes how one service type maps onto a target during a merge, naming source and target
 * services, their paths and the properties involved.
 */
namespace Selmevik.Web.Plugin.Accounts.Models
{
    public class MergeableServiceConfig
    {
        public string ServiceName { get; set; }
        public string ServicePath { get; set; }
        public string DomainNameProperty { get; set; }

        public string TargetServiceName { get; set; }
        public string TargetServicePath { get; set; }
        public string PropertyName { get; set; }
        public string PropertyServiceName { get; set; }
        /// <summary>
        /// Defaults to true, so the source-account service counts as deletable unless a config sets
        /// this to false.
        /// </summary>
        public bool DeleteServiceOnSourceAccount { get; set; } = true;
    }
}
