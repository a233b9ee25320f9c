namespace Selmevik.Web.Plugin.ServiceReferences.CoreAPI
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// A provisioning request of the automation server; SerializedRequest is its XML description.
    /// </summary>
    [DataContract]
    public class ProvisioningRequest
    {
        [DataMember]
        public string AccountId { get; set; }

        [DataMember]
        public DateTime DateTimeCreated { get; set; }

        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string SerializedRequest { get; set; }

        [DataMember]
        public string Status { get; set; }
    }
}
