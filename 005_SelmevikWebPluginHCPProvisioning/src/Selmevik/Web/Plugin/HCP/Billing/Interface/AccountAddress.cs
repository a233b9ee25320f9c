using System;

namespace Selmevik.Web.Plugin.HCP.Billing.Interface
{
    /// <summary>
    /// One postal address of an account, with its contact details.
    /// </summary>
    [Serializable]
    public class AccountAddress
    {
        public string Id { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string CompanyName { get; set; }

        /// <summary>
        /// The person's or company's registration number.
        /// </summary>
        public string PersonalNumber { get; set; }

        public string Address { get; set; }

        public string Address2 { get; set; }

        public string Zip { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string Country { get; set; }

        public string Email { get; set; }

        public string Phone { get; set; }

        public string Mobile { get; set; }

        public string Fax { get; set; }
    }
}
