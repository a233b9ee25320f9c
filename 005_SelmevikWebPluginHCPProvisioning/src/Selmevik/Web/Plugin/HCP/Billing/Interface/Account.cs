using System;
using System.Collections.Generic;

namespace Selmevik.Web.Plugin.HCP.Billing.Interface
{
    /// <summary>
    /// A customer account as the control panel sees it. Number is the account name the routes
    /// carry as "accountID"; Id and ParentAccountId (its reseller) are GUIDs in string form. The
    /// addresses are filled only with the billing details (BillingDetailsSet). Kept in the session,
    /// so it is serializable.
    /// </summary>
    [Serializable]
    public class Account
    {
        public Account()
        {
            this.Addresses = new Dictionary<AccountAddressType, AccountAddress>();
        }

        public string Id { get; set; }

        public string Number { get; set; }

        public string ParentAccountId { get; set; }

        /// <summary>
        /// The account's language, or null when none is set.
        /// </summary>
        public Language DefaultLanguage { get; set; }

        /// <summary>
        /// True until the account owner has set a password on the landing page.
        /// </summary>
        public bool ShowLandingPage { get; set; }

        public bool BillingDetailsSet { get; set; }

        public IDictionary<AccountAddressType, AccountAddress> Addresses { get; set; }
    }
}
