/*
 * Address and country contracts of the account API. BillingService copies each address field into
 * the control panel's AccountAddress, turning the Guid id into a string and the country into its
 * name.
 */
namespace Selmevik.Web.Plugin.ServiceReferences.AccountAPI
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class AccountAddress
    {
        [DataMember]
        public string Address { get; set; }

        [DataMember]
        public string Address2 { get; set; }

        [DataMember]
        public string City { get; set; }

        [DataMember]
        public string CompanyName { get; set; }

        /// <summary>
        /// Copied into AccountAddress.PersonalNumber.
        /// </summary>
        [DataMember]
        public string CompanyNumber { get; set; }

        /// <summary>
        /// May be null, which gives a null country name.
        /// </summary>
        [DataMember]
        public Country Country { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public string Fax { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        /// <summary>
        /// Stored as a string in AccountAddress.Id. A billing or shipping address may share the
        /// main address's id.
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public string Mobile { get; set; }

        [DataMember]
        public string Phone { get; set; }

        [DataMember]
        public string State { get; set; }

        [DataMember]
        public string Zip { get; set; }
    }

    [DataContract]
    public class Country
    {
        [DataMember]
        public string Name { get; set; }
    }
}
