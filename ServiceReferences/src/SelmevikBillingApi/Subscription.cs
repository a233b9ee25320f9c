/*
 * Carries a billing subscription between the plugin and the billing API through the data-contract
 * serializer. The Guid members are not nullable, so an id that is not set travels as Guid.Empty,
 * while the two nullable dates travel as null. Item carries the whole article and ItemId only its
 * id; each member is serialized on its own.
 */
namespace Selmevik.Web.Plugin.ServiceReferences.SelmevikBillingApi
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// A customer's subscription to an item (a package, a domain...). CustomerId is the customer's
    /// account and AccountId the reseller's; CustomAttributes bind it to provisioning (PackageId,
    /// PackageGroupId, ServiceId, DomainName...).
    /// </summary>
    [DataContract]
    public class Subscription
    {
        [DataMember]
        public Guid AccountId { get; set; }

        [DataMember]
        public string CompanyName { get; set; }

        [DataMember]
        public Guid CreatedByAccountId { get; set; }

        [DataMember]
        public string Currency { get; set; }

        /// <summary>
        /// Can arrive null when the sender sends none, and its indexer throws KeyNotFoundException
        /// for a missing key, so readers should check before reading an attribute such as
        /// PackageId.
        /// </summary>
        [DataMember]
        public Dictionary<string, string> CustomAttributes { get; set; }

        [DataMember]
        public Guid CustomerId { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Null when the subscription has no expiration date; NextRenewalDate follows the same
        /// rule.
        /// </summary>
        [DataMember]
        public DateTime? ExpirationDate { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string FriendlyId { get; set; }

        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid InvoiceId { get; set; }

        /// <summary>
        /// Can be null while ItemId is set, since the two are separate data members.
        /// </summary>
        [DataMember]
        public Item Item { get; set; }

        [DataMember]
        public Guid ItemId { get; set; }

        [DataMember]
        public string ItemName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public string LegalNumber { get; set; }

        [DataMember]
        public DateTime? NextRenewalDate { get; set; }

        [DataMember]
        public string ProvisioningStatus { get; set; }

        /// <summary>
        /// A decimal, so a quantity need not be whole.
        /// </summary>
        [DataMember]
        public decimal Quantity { get; set; }

        [DataMember]
        public bool Recurring { get; set; }

        [DataMember]
        public DateTime StartDate { get; set; }

        [DataMember]
        public string State { get; set; }

        [DataMember]
        public string Type { get; set; }
    }
}
