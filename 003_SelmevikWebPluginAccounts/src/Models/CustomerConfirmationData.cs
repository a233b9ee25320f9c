/*
 * Serializable holder of the addresses and domain registration contacts to be confirmed, plus
 * flags for shipping, billing and hiding the decline button.
 */
using Selmevik.Web.Plugin.Domains.Models;
using Selmevik.Web.Plugin.HCP.Billing.Interface;
using System.Collections.Generic;

namespace Selmevik.Web.Plugin.Accounts.Models
{
    [System.Serializable]
    public class CustomerConfirmationData
    {
        public List<AccountAddress> Addresses { get; set; }
        public List<DomainRegContact> DomainRegContacts { get; set; }

        public bool HasShipping { get; set; }
        public bool HasBilling { get; set; }
        public bool HideDeclineButton { get; set; }

        /// <summary>
        /// Both lists start empty, so readers can enumerate them without null checks unless a
        /// caller assigns null.
        /// </summary>
        public CustomerConfirmationData()
        {
            Addresses = new List<AccountAddress>();
            DomainRegContacts = new List<DomainRegContact>();
        }
    }
}
