namespace Selmevik.Web.Plugin.ServiceReferences.SelmevikBillingApi
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// An article that can be subscribed to; its properties are the defaults of a new
    /// subscription's custom attributes.
    /// </summary>
    [DataContract]
    public class Item
    {
        [DataMember]
        public string ArticleNumber { get; set; }

        [DataMember]
        public string Category { get; set; }

        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public ItemProperty[] Properties { get; set; }

        [DataMember]
        public bool Recurring { get; set; }
    }
}
