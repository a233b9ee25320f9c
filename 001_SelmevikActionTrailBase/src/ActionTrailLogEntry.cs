/*
 * Log entry type for the action trail. It adds role, category, reseller, format, custom property,
 * starring and scheduled task run data to the shared log fields. Every added field carries both
 * the data contract and SelmevikSerialize attributes. The constructor gives every collection an
 * empty instance and stamps the entry with local time, so a freshly built entry has no null lists.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Selmevik.ActionTrail.Base
{
    [DataContract]
    [SelmevikSerialize]
    public class ActionTrailLogEntry : LogEntryBase
    {
        [DataMember]
        [SelmevikSerialize]
        public List<string> UserRoles { get; set; }

        /// <summary>
        /// Backing field for Categories. The constructor fills it directly, so a new entry starts
        /// with an empty list even though the setter refuses one.
        /// </summary>
        private List<string> categories;

        [DataMember]
        [SelmevikSerialize]
        public List<string> Categories
        {
            get
            {
                return this.categories;
            }
            set
            {
                // Assigning null or an empty list throws, so the list can only be replaced by one
                // with at least one item. Adding to or clearing the current list is not checked
                // here.
                if (value == null || value.Count == 0)
                {
                    throw new ArgumentException("Action Trail log entry must have categories.");
                }

                this.categories = value;
            }
        }

        [DataMember]
        [SelmevikSerialize]
        public string ResellerId { get; set; }

        [DataMember]
        [SelmevikSerialize]
        public string FormatType { get; set; }

        [DataMember]
        [SelmevikSerialize]
        public string ApplicationInstanceId { get; set; }

        [DataMember]
        [SelmevikSerialize]
        public Dictionary<string, string> CustomProperties { get; set; }

        [DataMember]
        [SelmevikSerialize]
        public List<string> StarredUsers { get; set; }

        [DataMember]
        [SelmevikSerialize]
        public string ScheduledTaskRunId { get; set; }

        public ActionTrailLogEntry()
        {
            this.UserRoles = new List<string>();
            this.categories = new List<string>();
            this.CustomProperties = new Dictionary<string, string>();
            this.StarredUsers = new List<string>();
            // Tags belongs to LogEntryBase, which does not create it, so it is set here to give
            // action trail entries an empty list.
            this.Tags = new List<string>();
            // DateTime.Now is local machine time, not UTC.
            this.TimeStamp = System.DateTime.Now;
        }
    }
}
