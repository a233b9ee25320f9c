namespace Selmevik.Web.Plugin.ServiceReferences.CoreAPI
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// How the host resource of a new service is chosen: by the named policy, with its extensions.
    /// </summary>
    [DataContract]
    public class ResourceRequestDescription
    {
        [DataMember]
        public string PolicyName { get; set; }

        [DataMember]
        public Dictionary<string, string> RequestExtensions { get; set; }

        [DataMember]
        public string rootSimpleServiceName { get; set; }
    }
}
