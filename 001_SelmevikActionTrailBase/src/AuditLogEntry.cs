/*
 * Audit log entry, adding only an action type string to the shared log fields.
 */
using System.Runtime.Serialization;

namespace Selmevik.ActionTrail.Base
{
    [DataContract]
    [SelmevikSerialize]
    public class AuditLogEntry : LogEntryBase
    {
        [DataMember]
        [SelmevikSerialize]
        public string ActionType { get; set; }
    }
}
