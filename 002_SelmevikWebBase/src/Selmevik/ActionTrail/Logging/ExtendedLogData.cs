namespace Selmevik.ActionTrail.Logging
{
    using Microsoft.Practices.EnterpriseLibrary.Logging;

    /// <summary>
    /// Who did what to which account or object, and from where: the fields of a log entry that
    /// the logging block itself does not have.
    /// </summary>
    public class ExtendedLogData
    {
        public string AccountId { get; set; }

        public string Username { get; set; }

        public string ShortMessage { get; set; }

        public string ObjectId { get; set; }

        public string IpAddress { get; set; }

        /// <summary>
        /// Puts this data, the application as Source and the format of the message into the
        /// entry's extended properties, named like the action trail entry's fields.
        /// </summary>
        internal void AddTo(LogEntry logEntry, string applicationName, string formatType)
        {
            logEntry.ExtendedProperties["Source"] = applicationName;
            logEntry.ExtendedProperties["FormatType"] = formatType;
            logEntry.ExtendedProperties["AccountId"] = this.AccountId;
            logEntry.ExtendedProperties["Username"] = this.Username;
            logEntry.ExtendedProperties["ShortMessage"] = this.ShortMessage;
            logEntry.ExtendedProperties["ObjectId"] = this.ObjectId;
            logEntry.ExtendedProperties["IpAddress"] = this.IpAddress;
        }
    }
}
