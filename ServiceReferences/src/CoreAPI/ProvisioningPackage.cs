/*
 * Carries a Core API package; its name is its only serialized member.
 */
namespace Selmevik.Web.Plugin.ServiceReferences.CoreAPI
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ProvisioningPackage
    {
        [DataMember]
        public string Name { get; set; }
    }
}
