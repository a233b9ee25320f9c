/*
 * Describes a Core API service for the data-contract serializer: its identifiers, owner, status,
 * name-value properties and the service it sits under. Parent is itself a ProvisioningService, so
 * serializing a service also writes every ancestor up to its top one. KnownType lets a
 * ProvisioningSimpleService travel where a ProvisioningService is declared, such as in Parent.
 * Through IExtensibleDataObject, members the sender has that this contract lacks are kept in
 * ExtensionData and written back when the object is sent again.
 */
namespace Selmevik.Web.Plugin.ServiceReferences.CoreAPI
{
    using System.Runtime.Serialization;

    /// <summary>
    /// A hosting service of an account (website, database, mail domain, DNS record...): its
    /// properties and the service it sits under.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ProvisioningSimpleService))]
    public class ProvisioningService : IExtensibleDataObject
    {
        [DataMember]
        public string AccountOwnerId { get; set; }

        [DataMember]
        public string CurrentRequestId { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public bool disabled { get; set; }

        /// <summary>
        /// Not a data member itself: the serializer fills it with the unknown members received and
        /// emits them on the next send.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public string friendlyName { get; set; }

        [DataMember]
        public string InstanceId { get; set; }

        [DataMember]
        public string InstanceName { get; set; }

        [DataMember]
        public bool IsInitialized { get; set; }

        [DataMember]
        public string logicalId { get; set; }

        [DataMember]
        public string name { get; set; }

        [DataMember]
        public string packageId { get; set; }

        [DataMember]
        public ProvisioningService Parent { get; set; }

        [DataMember]
        public string physicalId { get; set; }

        [DataMember]
        public ProvisioningServiceProperty[] properties { get; set; }

        [DataMember]
        public string provisioningDescription { get; set; }

        [DataMember]
        public bool Restricted { get; set; }

        [DataMember]
        public StatusType Status { get; set; }
    }

    /// <summary>
    /// EnumMember without a Value serializes each member by its name, so renaming one changes what
    /// goes over the wire.
    /// </summary>
    [DataContract]
    public enum StatusType
    {
        [EnumMember]
        Active,

        [EnumMember]
        Disabled,

        [EnumMember]
        Error
    }
}
