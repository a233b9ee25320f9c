/*
 * Carries one named property of a Core API service, with its value held as a string in
 * propStringValue, and keeps unknown members in ExtensionData across a round trip.
 */
namespace Selmevik.Web.Plugin.ServiceReferences.CoreAPI
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class ProvisioningServiceProperty : IExtensibleDataObject
    {
        [DataMember]
        public string Description { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public string ID { get; set; }

        [DataMember]
        public bool IsKey { get; set; }

        /// <summary>
        /// A non-nullable DateTime, so a value the sender leaves out arrives as DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime LastChangeTime { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string PropertyType { get; set; }

        [DataMember]
        public string propStringValue { get; set; }
    }
}
