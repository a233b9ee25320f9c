/*
 * Carries a user as its identity properties only, a string-to-string dictionary.
 */
namespace Selmevik.Web.Plugin.ServiceReferences.UserAPI
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class SelmevikUser
    {
        [DataMember]
        public Dictionary<string, string> IdentityProperties { get; set; }
    }
}
