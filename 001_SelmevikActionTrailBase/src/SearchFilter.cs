/*
 * Serializable base for search filters, holding only the name of the property to filter on.
 */
using System.Runtime.Serialization;

namespace Selmevik.ActionTrail.Base
{
    [DataContract]
    public class SearchFilter
    {
        [DataMember]
        public string FilterProperty { get; set; }

        public SearchFilter()
        {
        }
    }
}
