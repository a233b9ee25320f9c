namespace Selmevik.Web.Plugin.ServiceReferences.CoreAPI
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The page asked for (numbered from 0); the service sets ItemsCount to the number of all
    /// matches.
    /// </summary>
    [DataContract]
    public class PagingInfo
    {
        [DataMember]
        public long ItemsCount { get; set; }

        [DataMember]
        public int PageNumber { get; set; }

        [DataMember]
        public long PageSize { get; set; }
    }
}
