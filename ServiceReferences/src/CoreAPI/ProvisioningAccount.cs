/*
 * Carries a Core API account, its id and its provisioning description, through the data-contract
 * serializer.
 */
namespace Selmevik.Web.Plugin.ServiceReferences.CoreAPI
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ProvisioningAccount
    {
        [DataMember]
        public string AccountId { get; set; }

        [DataMember]
        public string ProvisioningDescription { get; set; }
    }
}
