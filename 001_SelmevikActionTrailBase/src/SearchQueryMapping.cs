/*
 * Snake-case names for searchable log fields, each constant named after the property it pairs
 * with. Most follow the property name directly. ShortMessage maps to "user_friendly_message" and
 * FormatType to "renderer_version". Unlike AuditLogEntryMapping, it includes the action trail's
 * extra fields and has no action type.
 */
namespace Selmevik.ActionTrail.Base
{
    public static class SearchQueryMapping
    {
        public const string Id = "id";

        public const string TimeStamp = "time_stamp";

        public const string Username = "username";

        public const string AccountId = "account_id";

        public const string Message = "message";

        public const string ShortMessage = "user_friendly_message";

        public const string Severity = "severity";

        public const string Source = "source";

        public const string Tags = "tags";

        public const string ResellerId = "reseller_id";

        public const string IpAddress = "ip_address";

        public const string AppDomainName = "app_domain_name";

        public const string MachineName = "machine_name";

        public const string Priority = "priority";

        public const string ProcessId = "process_id";

        public const string ProcessName = "process_name";

        public const string FormatType = "renderer_version";

        public const string ObjectId = "object_id";

        public const string ApplicationInstanceId = "application_instance_id";

        /// <summary>
        /// The CustomProperties dictionary is given two names, one for keys and one for values.
        /// </summary>
        public const string CustomPropertyName = "custom_property_name";

        public const string CustomPropertyValue = "custom_property_value";

        /// <summary>
        /// These three names are singular, while the entry fields they pair with, Categories,
        /// UserRoles and StarredUsers, are lists.
        /// </summary>
        public const string Category = "category";

        public const string UserRole = "user_role";

        public const string StarredUser = "starred_user";

        public const string ThreadId = "thread_id";

        public const string ThreadName = "thread_name";

        public const string ScheduledTaskRunId = "scheduled_task_run_id";

        public const string AssemblyVersion = "assembly_version";
    }
}
