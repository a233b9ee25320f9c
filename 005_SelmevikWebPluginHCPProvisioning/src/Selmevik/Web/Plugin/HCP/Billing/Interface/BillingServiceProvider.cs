namespace Selmevik.Web.Plugin.HCP.Billing.Interface
{
    /// <summary>
    /// Gives the control panel's billing service.
    /// </summary>
    public class BillingServiceProvider
    {
        private static readonly BillingServiceProvider instance = new BillingServiceProvider();

        private BillingServiceProvider()
        {
        }

        public static BillingServiceProvider Instance
        {
            get { return instance; }
        }

        /// <param name="useContextChannel">
        /// True to call the billing API over the channel shared by the request; false for a channel
        /// of the service's own.
        /// </param>
        public BillingService GetBillingService(bool useContextChannel = true)
        {
            return new BillingService(useContextChannel);
        }
    }
}
