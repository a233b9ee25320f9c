namespace Selmevik.Web.Plugin.ServiceReferences.CoreAPI
{
    using System.Runtime.Serialization;

    /// <summary>
    /// How many services of a name exist and may exist, one limitation per package that limits it.
    /// </summary>
    [DataContract]
    public class LimitationByService
    {
        [DataMember]
        public Limitation[] Limitations { get; set; }

        [DataMember]
        public string ServiceName { get; set; }
    }

    [DataContract]
    public class Limitation
    {
        [DataMember]
        public int ExistingCount { get; set; }

        [DataMember]
        public int MaxCount { get; set; }
    }
}
