/*
 * Serializable record for one audit action type: an id, its action type string and an enabled
 * flag.
 */
using System;
using System.Runtime.Serialization;

namespace Selmevik.ActionTrail.Base
{
    [DataContract]
    public class AuditActionType
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string ActionType { get; set; }

        [DataMember]
        public bool Enabled { get; set; }
    }
}
