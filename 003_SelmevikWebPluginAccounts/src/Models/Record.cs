/*
 * Holds one record's label, type and data, and an optional TTL and priority.
 */
using System;

namespace Selmevik.Web.Plugin.Accounts.Models
{
    public class Record
    {
        public string Label { get; set; }
        public string Type { get; set; }
        /// <summary>
        /// Ttl and Prio are nullable, so null means no value was given, which is different from
        /// zero.
        /// </summary>
        public int? Ttl { get; set; }
        public int? Prio { get; set; }
        public string Data { get; set; }
    }
}
