namespace Selmevik.Web.Plugin.ServiceReferences.CoreAPI
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Services of a name at a path of service names, below ParentService when it is set.
    /// </summary>
    [DataContract]
    public class ServiceSearchCriteria
    {
        [DataMember]
        public ProvisioningService ParentService { get; set; }

        [DataMember]
        public string ServiceName { get; set; }

        [DataMember]
        public string ServicePath { get; set; }
    }
}
