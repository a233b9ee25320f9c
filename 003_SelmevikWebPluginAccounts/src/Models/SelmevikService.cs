/*
 * Gathers the string keys the accounts code uses for service names, property names and uppercase
 * event codes, and holds one shared instance that records a start timestamp. The static field
 * builds the instance eagerly during type initialization, so every caller of Instance gets the
 * same object. UpdateString is set once in the private constructor and cannot be changed from
 * outside. The constants can be read without touching Instance at all, and as C# constants their
 * values are copied into any assembly that uses them, so changing one means rebuilding those
 * callers.
 */
using System;

namespace Selmevik.Web.Plugin.Accounts.Models
{
    public class SelmevikService : Object
    {
        /// <summary>
        /// Built during type initialization, so the timestamp marks when the type was first used in
        /// the process, not when Instance was first read.
        /// </summary>
        private static SelmevikService instance = new SelmevikService();

        /// <summary>
        /// The private setter means only the constructor writes it, so the value stays fixed for
        /// the life of the instance.
        /// </summary>
        public string UpdateString { get; private set; }

        #region Singleton stuff

        public static SelmevikService Instance
        {
            get
            {
                return instance;
            }
        }

        #endregion

        /// <summary>
        /// Private, so the static field holds the only instance and outside code cannot create
        /// another.
        /// </summary>
        private SelmevikService()
        {
            // Local time in a 14-digit sortable form (year, month, day, then 24-hour time), so a
            // time of 14:05:09 ends in "140509".
            UpdateString = DateTime.Now.ToString("yyyyMMddHHmmss");
        }
        public const string PackageGroupId = "PackageGroupId";
        public const string PackageId = "PackageId";
        public const string CsBase = "CsBase";
        public const string CsCloud = "CsCloud";
        /// <summary>
        /// The name and the value differ, so any code that compares strings has to use
        /// "CsLinuxWebsite", not the member name.
        /// </summary>
        public const string LinuxWebsite = "CsLinuxWebsite";

        public const string CsDomainParking = "CsDomainParking";
        public const string CsLinuxBinding = "CsLinuxBinding";
        public const string CsDomainRedirection = "CsDomainRedirection";
        public const string CsHostRedirection = "CsHostRedirection";
        public const string CsParkedHost = "CsParkedHost";
        public const string CsDomainNoWebsite = "CsDomainNoWebsite";
        public const string CsDomainFrameRedirection = "CsDomainFrameRedirection";
        public const string CsHostFrameRedirection = "CsHostFrameRedirection";
        public const string RootFolder = "RootFolder";
        public const string ApacheWebSite = "ApacheWebSite";
        public const string ApacheWebAlias = "ApacheWebAlias";
        public const string ApacheRedirection = "ApacheRedirection";
        public const string ApacheFrameRedirection = "ApacheFrameRedirection";
        public const string FTPAccount = "FTPAccount";
        public const string CsAwstats = "CsAwstats";
        public const string WindowsWebsite = "WindowsWebsite";
        public const string IISApplicationPool = "IISApplicationPool";
        public const string DomainRegDomain = "DomainRegDomain";
        public const string IISWebSite = "IISWebSite";
        /// <summary>
        /// Again the value, "CsLinuxAlias", is not the member name, and only the value is what gets
        /// compared.
        /// </summary>
        public const string LinuxWebsiteAlias = "CsLinuxAlias";
        public const string CsMailSupport = "CsMailSupport";
        public const string DnsZone = "DnsZone";
        public const string DnsZoneRecord = "DnsZoneRecord";
        public const string MailDomain = "MailDomain";
        public const string MailAccount = "MailAccount";
        public const string MailAlias = "MailAlias";
        public const string DomainAlias = "DomainAlias";
        public const string MailForwarding = "MailForwarding";
        /// <summary>
        /// The value is just "Forwarder", without the "Mail" prefix from the member name.
        /// </summary>
        public const string MailForwarder = "Forwarder";
        public const string TargetEmail = "TargetEmail";
        public const string Catchall = "Catchall";
        /// <summary>
        /// These three carry "Cs" or "Ms" prefixes that the member names leave out.
        /// </summary>
        public const string ExchangeMailSupport = "CsExchangeMailSupport";
        public const string ExchangeOrganization = "MsExchangeOrganization";
        public const string ExchangeMailbox = "MsExchangeMailbox";
        public const string Awstats = "Awstats";
        public const string SslRedirect = "SslRedirect";
        public const string Quota = "Quota";
        public const string Security = "Security";
        public const string GlusterFSMailDirectoryQuota = "GlusterFSMailDirectoryQuota";
        public const string GlusterFSWebDirectoryQuota = "GlusterFSWebDirectoryQuota";
        public const string CsDatabase = "CsDatabase";
        public const string CsMySqlDatabase = "CsMySqlDatabase";
        public const string MySQLDatabase = "MySQLDatabase";
        public const string MySQLAccount = "MySQLAccount";
        public const string CsMySqlAccount = "CsMySqlAccount";
        public const string CsMysqlDatabasePrivileges = "CsMysqlDatabasePrivileges";
        public const string PackageInstalled = "PackageInstalled";
        public const string WebPackages = "CsWebPackages";
        /// <summary>
        /// Unlike the keys above, these event codes are uppercase with underscores, and ordinary
        /// string comparison is case-sensitive.
        /// </summary>
        public const string SubscriptionSuspended = "SUBSCRIPTION_SUSPENDED";
        public const string SubscriptionTerminated = "SUBSCRIPTION_TERMINATED";
        public const string SubscriptionUnsuspended = "SUBSCRIPTION_UNSUSPENDED";
        public const string SubscriptionUpdated = "SUBSCRIPTION_UPDATED";
        public const string SubscriptionUpgraded = "SUBSCRIPTION_UPGRADED";
        public const string ServiceCreated = "SERVICE_CREATED";
        public const string ServiceDeleted = "SERVICE_DELETED";
        public const string ServiceMoved = "SERVICE_MOVED";
        public const string ServiceUpdated = "SERVICE_UPDATED";
        public const string ExactResource = "ExactResource";
        /// <summary>
        /// Starts with a lowercase letter, so a case-sensitive match against "ResourceName" will
        /// fail.
        /// </summary>
        public const string ResourceName = "resourceName";
        public const string CsPostgreSQLDatabase = "CsPostgreSQLDatabase";
        public const string PostgreSQLDatabase = "PostgreSQLDatabase";
        public const string PostgreSQLAccount = "PostgreSQLAccount";
        public const string CsPostgreSQLAccount = "CsPostgreSQLAccount";
        public const string CsPostgreSQLDatabasePrivileges = "CsPostgreSQLDatabasePrivileges";
        public const string CsMSSQLDatabase = "CsMSSQLDatabase";
        /// <summary>
        /// The member is written MsSQL but the value is uppercase "MSSQLDatabase", so a
        /// case-sensitive match needs the exact value.
        /// </summary>
        public const string MsSQLDatabase = "MSSQLDatabase";
        public const string MsSQLLogin = "MSSQLLogin";
        public const string CsMSSQLAccount = "CsMSSQLAccount";
        public const string CsMSSQLDatabasePrivileges = "CsMSSQLDatabasePrivileges";
        public const string CsDomainRegList = "CsDomainRegList";
    }
}
