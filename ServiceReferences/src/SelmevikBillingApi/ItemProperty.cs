/*
 * Carries a name-value pair of a billing item, both as strings.
 */
namespace Selmevik.Web.Plugin.ServiceReferences.SelmevikBillingApi
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ItemProperty
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Value { get; set; }
    }
}
