namespace Selmevik.Web.Plugin.ServiceReferences.CoreAPI
{
    using System.Runtime.Serialization;

    /// <summary>
    /// A service that runs on one host resource (a server), such as a database.
    /// </summary>
    [DataContract]
    public class ProvisioningSimpleService : ProvisioningService
    {
        [DataMember]
        public HostResource HostResource { get; set; }
    }

    [DataContract]
    public class HostResource
    {
        [DataMember]
        public string name { get; set; }
    }
}
