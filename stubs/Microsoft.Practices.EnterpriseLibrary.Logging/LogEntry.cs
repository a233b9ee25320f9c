// Stand-in for Enterprise Library Logging's LogEntry: one log message with its categories,
// severity and extended properties.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public class LogEntry
    {
        public LogEntry()
        {
            this.Message = string.Empty;
            this.Title = string.Empty;
            this.Categories = new List<string>();
            this.Severity = TraceEventType.Information;
            this.TimeStamp = DateTime.UtcNow;
            this.ExtendedProperties = new Dictionary<string, object>();
        }

        public string Message { get; set; }

        public string Title { get; set; }

        public ICollection<string> Categories { get; set; }

        public int EventId { get; set; }

        public int Priority { get; set; }

        public TraceEventType Severity { get; set; }

        /// <summary>
        /// When the entry was made, in UTC.
        /// </summary>
        public DateTime TimeStamp { get; set; }

        public IDictionary<string, object> ExtendedProperties { get; set; }

        /// <summary>
        /// The entry as the block of text lines that the file listener writes.
        /// </summary>
        public override string ToString()
        {
            // Unlike Enterprise Library, whose ToString formats the entry with its default text
            // template and adds machine, process and thread lines, this stub writes only these
            // fields, the extended properties and a dashed separator.
            var text = new StringBuilder();
            text.AppendLine("Timestamp: " + this.TimeStamp.ToString("o", CultureInfo.InvariantCulture));
            text.AppendLine("Categories: " + string.Join(", ", this.Categories));
            text.AppendLine("Severity: " + this.Severity);
            text.AppendLine("EventId: " + this.EventId.ToString(CultureInfo.InvariantCulture));
            text.AppendLine("Priority: " + this.Priority.ToString(CultureInfo.InvariantCulture));
            text.AppendLine("Title: " + this.Title);
            text.AppendLine("Message: " + this.Message);
            foreach (var property in this.ExtendedProperties)
            {
                text.AppendLine(property.Key + ": " + Convert.ToString(property.Value, CultureInfo.InvariantCulture));
            }

            text.AppendLine("----------------------------------------");
            return text.ToString();
        }
    }
}
