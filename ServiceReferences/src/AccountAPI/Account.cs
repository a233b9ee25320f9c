/*
 * Account and its addresses as the account API sends them. BillingService copies them into the
 * session Account, and it sends an account back through UpdateAccount after removing a custom
 * attribute.
 */
namespace Selmevik.Web.Plugin.ServiceReferences.AccountAPI
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// A customer account; the billing and shipping addresses may be the main address (same id).
    /// </summary>
    [DataContract]
    public class Account
    {
        /// <summary>
        /// When null, BillingService uses MainAddress as the billing address.
        /// </summary>
        [DataMember]
        public AccountAddress BillingAddress { get; set; }

        [DataMember]
        public Guid BillingAddressId { get; set; }

        /// <summary>
        /// May be null. The value of "ShowLandingPage" counts only when it is "true", in any case.
        /// </summary>
        [DataMember]
        public Dictionary<string, string> CustomAttributes { get; set; }

        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public AccountAddress MainAddress { get; set; }

        [DataMember]
        public Guid MainAddressId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public Guid ParentAccountId { get; set; }

        /// <summary>
        /// When null, this also falls back to MainAddress.
        /// </summary>
        [DataMember]
        public AccountAddress ShippingAddress { get; set; }

        [DataMember]
        public Guid ShippingAddressId { get; set; }
    }
}
