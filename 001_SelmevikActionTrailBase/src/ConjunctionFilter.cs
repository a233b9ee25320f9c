/*
 * Search filter pairing the inherited property name with one value to match.
 */
using System.Runtime.Serialization;

namespace Selmevik.ActionTrail.Base
{
    [DataContract]
    public class ConjunctionFilter : SearchFilter
    {
        [DataMember]
        public string FilterPropertyValue { get; set; }
    }
}
