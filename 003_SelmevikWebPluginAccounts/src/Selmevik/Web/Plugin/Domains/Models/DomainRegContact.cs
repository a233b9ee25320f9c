using System;
using System.Collections.Generic;

namespace Selmevik.Web.Plugin.Domains.Models
{
    /// <summary>
    /// A domain-registration contact of an account (a DomainRegContact service of the Core API).
    /// Kept in session data, hence serializable.
    /// </summary>
    [Serializable]
    public class DomainRegContact
    {
        /// <summary>
        /// The contact's Id property: the value a registered domain's AdminId, BillingId and TechId
        /// hold.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Every property of the contact (name, address, e-mail...) by property name.
        /// </summary>
        public Dictionary<string, string> Properties { get; set; }
    }
}
