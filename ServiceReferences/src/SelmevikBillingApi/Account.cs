namespace Selmevik.Web.Plugin.ServiceReferences.SelmevikBillingApi
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// A customer account of the billing system; ParentAccountId is its reseller's account.
    /// </summary>
    [DataContract]
    public class Account
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public Guid ParentAccountId { get; set; }
    }
}
