/*
 * Search filter pairing the inherited property name with an array of values.
 */
using System.Runtime.Serialization;

namespace Selmevik.ActionTrail.Base
{
    [DataContract]
    public class DisjunctionFilter : SearchFilter
    {
        [DataMember]
        public string[] FilterPropertyValues { get; set; }
    }
}
