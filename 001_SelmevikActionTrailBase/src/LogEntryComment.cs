/*
 * Serializable comment attached to a log entry by id, with text capped at 512 characters. Id, time
 * stamp and user name have internal setters, so outside this assembly they are read-only. Both
 * constructors stamp the comment with local time.
 */
using System;
using System.Runtime.Serialization;

namespace Selmevik.ActionTrail.Base
{
    [DataContract]
    public class LogEntryComment
    {
        [DataMember]
        public long Id { get; internal set; }

        [DataMember]
        public long LogEntryId { get; set; }

        private string commentText;

        [DataMember]
        public string CommentText
        {
            get
            {
                return this.commentText;
            }
            set
            {
                // Exactly 512 characters is allowed; 513 throws.
                if (value.Length > 512)
                {
                    throw new ArgumentOutOfRangeException("value", "Comment text cannot be larger than 512 characters.");
                }

                this.commentText = value;
            }
        }

        [DataMember]
        public DateTime TimeStamp { get; internal set; }

        [DataMember]
        public string Username { get; internal set; }

        public LogEntryComment()
        {
            this.TimeStamp = System.DateTime.Now;
        }

        public LogEntryComment(long logEntryId)
        {
            this.LogEntryId = logEntryId;
            this.TimeStamp = System.DateTime.Now;
        }
    }
}
