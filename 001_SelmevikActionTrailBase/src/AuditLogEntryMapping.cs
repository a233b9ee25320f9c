/*
 * Snake-case names for audit log fields, each constant named after the log entry property it pairs
 * with. Every value fits AuditFilter's property name pattern, so each one can serve as an
 * AuditFilter.PropertyName. ShortMessage pairs with "user_friendly_message" rather than a name
 * built from the property.
 */
namespace Selmevik.ActionTrail.Base
{
    public static class AuditLogEntryMapping
    {
        public const string Id = "id";

        /// <summary>
        /// The only name here that belongs to AuditLogEntry itself; SearchQueryMapping has no
        /// counterpart.
        /// </summary>
        public const string ActionType = "action_type";

        public const string TimeStamp = "time_stamp";

        public const string Username = "username";

        public const string AccountId = "account_id";

        public const string Message = "message";

        public const string ShortMessage = "user_friendly_message";

        public const string Severity = "severity";

        public const string Source = "source";

        public const string Tags = "tags";

        public const string IpAddress = "ip_address";

        public const string AppDomainName = "app_domain_name";

        public const string MachineName = "machine_name";

        public const string Priority = "priority";

        public const string ProcessId = "process_id";

        public const string ProcessName = "process_name";

        public const string ObjectId = "object_id";

        public const string ThreadId = "thread_id";

        public const string ThreadName = "thread_name";

        public const string AssemblyVersion = "assembly_version";
    }
}
