/*
 * Abstract base holding the fields shared by every kind of log entry: source process and thread,
 * machine, user, account, time, severity, message and tags. Each member carries both the data
 * contract and SelmevikSerialize attributes. Message is the one member with rules: it rejects null
 * or empty text, and it keeps the text HTML-encoded inside the object while exposing it decoded.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Web;

namespace Selmevik.ActionTrail.Base
{
    [DataContract]
    [SelmevikSerialize]
    public abstract class LogEntryBase
    {
        [DataMember]
        [SelmevikSerialize]
        public string AccountId { get; set; }

        [DataMember]
        [SelmevikSerialize]
        public string AppDomainName { get; set; }

        [DataMember]
        [SelmevikSerialize]
        public string AssemblyVersion { get; set; }

        /// <summary>
        /// The setter is internal, so code outside this assembly can read the id but not assign it.
        /// </summary>
        [DataMember]
        [SelmevikSerialize]
        public long Id { get; internal set; }

        [DataMember]
        [SelmevikSerialize]
        public string IpAddress { get; set; }

        [DataMember]
        [SelmevikSerialize]
        public string MachineName { get; set; }

        /// <summary>
        /// Holds the HTML-encoded form; only the Message getter decodes it.
        /// </summary>
        private string message;

        [DataMember]
        [SelmevikSerialize]
        public string Message
        {
            get
            {
                // Because DataMember sits on the property, serializers read this decoded text and
                // write back through the setter, so loading an entry with an empty message throws.
                return HttpUtility.HtmlDecode(this.message);
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentException("Log entry message text cannot be null or empty string.");
                }

                // Example: "a<b" is held as "a&lt;b" and read back as "a<b".
                this.message = HttpUtility.HtmlEncode(value);
            }
        }

        [DataMember]
        [SelmevikSerialize]
        public string ObjectId { get; set; }

        /// <summary>
        /// Nullable, so a missing priority is distinct from zero.
        /// </summary>
        [DataMember]
        [SelmevikSerialize]
        public int? Priority { get; set; }

        [DataMember]
        [SelmevikSerialize]
        public string ProcessId { get; set; }

        [DataMember]
        [SelmevikSerialize]
        public string ProcessName { get; set; }

        [DataMember]
        [SelmevikSerialize]
        public string Severity { get; set; }

        [DataMember]
        [SelmevikSerialize]
        public string ShortMessage { get; set; }

        [DataMember]
        [SelmevikSerialize]
        public string Source { get; set; }

        /// <summary>
        /// Not created here. ActionTrailLogEntry sets an empty list, but an AuditLogEntry starts
        /// with null tags.
        /// </summary>
        [DataMember]
        [SelmevikSerialize]
        public List<string> Tags { get; set; }

        [DataMember]
        [SelmevikSerialize]
        public string ThreadId { get; set; }

        [DataMember]
        [SelmevikSerialize]
        public string ThreadName { get; set; }

        /// <summary>
        /// A value type, so an entry that never sets it holds DateTime.MinValue.
        /// </summary>
        [DataMember]
        [SelmevikSerialize]
        public DateTime TimeStamp { get; set; }

        [DataMember]
        [SelmevikSerialize]
        public string Username { get; set; }
    }
}
