/*
 * String codes for audited actions. Each code is the upper-case, underscore-joined form of its
 * constant name; for example, InvoiceReminderSent is "INVOICE_REMINDER_SENT". Being const, each
 * value is copied into any assembly that uses it at compile time, so changing a string here
 * reaches callers only after they are rebuilt. Ordinary string comparison is case-sensitive, so
 * callers must match the upper-case text exactly.
 */
namespace Selmevik.ActionTrail.Base
{
    public class AuditActionTypes
    {
        /// <summary>
        /// Account lifecycle codes. Termination and reactivation are recorded as requests, with
        /// codes distinct from the status change itself.
        /// </summary>
        public const string AccountCreated = "ACCOUNT_CREATED";

        public const string AccountUpdated = "ACCOUNT_UPDATED";

        public const string AccountStatusChanged = "ACCOUNT_STATUS_CHANGED";

        public const string AccountTerminationRequested = "ACCOUNT_TERMINATION_REQUESTED";

        public const string AccountReactivationRequested = "ACCOUNT_REACTIVATION_REQUESTED";

        /// <summary>
        /// The account details pair has codes of its own, separate from AccountCreated and
        /// AccountUpdated.
        /// </summary>
        public const string AccountDetailsCreated = "ACCOUNT_DETAILS_CREATED";

        public const string AccountDetailsUpdated = "ACCOUNT_DETAILS_UPDATED";

        /// <summary>
        /// Campaign codes cover create, delete and update only.
        /// </summary>
        public const string CampaignCreated = "CAMPAIGN_CREATED";

        public const string CampaignDeleted = "CAMPAIGN_DELETED";

        public const string CampaignUpdated = "CAMPAIGN_UPDATED";

        /// <summary>
        /// Credit invoices have their own codes, separate from InvoiceCredited further down.
        /// </summary>
        public const string CreditInvoiceCreated = "CREDIT_INVOICE_CREATED";

        public const string CreditInvoiceUpdated = "CREDIT_INVOICE_UPDATED";

        /// <summary>
        /// Order codes. OrderProcessed is a code distinct from OrderUpdated.
        /// </summary>
        public const string OrderCreated = "ORDER_CREATED";

        public const string OrderUpdated = "ORDER_UPDATED";

        public const string OrderProcessed = "ORDER_PROCESSED";

        /// <summary>
        /// Invoice codes run from creation and update through crediting, deletion, payment and
        /// reminders.
        /// </summary>
        public const string InvoiceCreated = "INVOICE_CREATED";

        public const string InvoiceUpdated = "INVOICE_UPDATED";

        public const string InvoiceCredited = "INVOICE_CREDITED";

        public const string InvoiceDeleted = "INVOICE_DELETED";

        public const string InvoicePaid = "INVOICE_PAID";

        public const string InvoiceReminderSent = "INVOICE_REMINDER_SENT";

        /// <summary>
        /// Sign-in and sign-out codes, with no object kind in their values.
        /// </summary>
        public const string LogIn = "LOG_IN";

        public const string LogOut = "LOG_OUT";

        /// <summary>
        /// A generic code whose value names no object kind.
        /// </summary>
        public const string OperationCalled = "OPERATION_CALLED";

        public const string PaymentFileUploaded = "PAYMENT_FILE_UPLOADED";

        public const string ProductCreated = "PRODUCT_CREATED";

        public const string ProductUpdated = "PRODUCT_UPDATED";

        /// <summary>
        /// Provisioning account codes, separate from the account codes above.
        /// </summary>
        public const string ProvisioningAccountCreated = "PROVISIONING_ACCOUNT_CREATED";

        public const string ProvisioningAccountUpdated = "PROVISIONING_ACCOUNT_UPDATED";

        public const string ProvisioningAccountDeleted = "PROVISIONING_ACCOUNT_DELETED";

        /// <summary>
        /// Besides create, update and delete, packages also have enable and disable codes.
        /// </summary>
        public const string PackageCreated = "PACKAGE_CREATED";

        public const string PackageUpdated = "PACKAGE_UPDATED";

        public const string PackageDeleted = "PACKAGE_DELETED";

        public const string PackageDisabled = "PACKAGE_DISABLED";

        public const string PackageEnabled = "PACKAGE_ENABLED";

        /// <summary>
        /// Package extensions have create, update and delete codes of their own, apart from the
        /// package codes.
        /// </summary>
        public const string PackageExtensionCreated = "PACKAGE_EXTENSION_CREATED";

        public const string PackageExtensionUpdated = "PACKAGE_EXTENSION_UPDATED";

        public const string PackageExtensionDeleted = "PACKAGE_EXTENSION_DELETED";

        /// <summary>
        /// Plugin codes cover enabling, disabling and configuration changes, with no create or
        /// delete.
        /// </summary>
        public const string PluginDisabled = "PLUGIN_DISABLED";

        public const string PluginEnabled = "PLUGIN_ENABLED";

        public const string PluginConfigurationUpdated = "PLUGIN_CONFIGURATION_UPDATED";

        /// <summary>
        /// Service codes treat moving a service and changing its parent as separate actions.
        /// </summary>
        public const string ServiceCreated = "SERVICE_CREATED";

        public const string ServiceUpdated = "SERVICE_UPDATED";

        public const string ServiceDeleted = "SERVICE_DELETED";

        public const string ServiceMoved = "SERVICE_MOVED";

        public const string ParentServiceChanged = "PARENT_SERVICE_CHANGED";

        /// <summary>
        /// Scheduled task codes: started and paused sit beside the create, update and delete trio.
        /// </summary>
        public const string ScheduledTaskCreated = "SCHEDULED_TASK_CREATED";

        public const string ScheduledTaskUpdated = "SCHEDULED_TASK_UPDATED";

        public const string ScheduledTaskDeleted = "SCHEDULED_TASK_DELETED";

        public const string ScheduledTaskStarted = "SCHEDULED_TASK_STARTED";

        public const string ScheduledTaskPaused = "SCHEDULED_TASK_PAUSED";

        /// <summary>
        /// Subscription codes cover creation, update, renewal, upgrade, downgrade, suspension, its
        /// reverse and termination.
        /// </summary>
        public const string SubscriptionCreated = "SUBSCRIPTION_CREATED";

        public const string SubscriptionDowngraded = "SUBSCRIPTION_DOWNGRADED";

        public const string SubscriptionRenewed = "SUBSCRIPTION_RENEWED";

        public const string SubscriptionSuspended = "SUBSCRIPTION_SUSPENDED";

        public const string SubscriptionTerminated = "SUBSCRIPTION_TERMINATED";

        public const string SubscriptionUnsuspended = "SUBSCRIPTION_UNSUSPENDED";

        public const string SubscriptionUpdated = "SUBSCRIPTION_UPDATED";

        public const string SubscriptionUpgraded = "SUBSCRIPTION_UPGRADED";

        /// <summary>
        /// Tax profile codes cover create, delete and update.
        /// </summary>
        public const string TaxProfileCreated = "TAX_PROFILE_CREATED";

        public const string TaxProfileDeleted = "TAX_PROFILE_DELETED";

        public const string TaxProfileUpdated = "TAX_PROFILE_UPDATED";

        public const string UserCreated = "USER_CREATED";

        public const string UserUpdated = "USER_UPDATED";

        public const string UserDeleted = "USER_DELETED";

        /// <summary>
        /// VPS codes add the power actions start, stop and reboot to create, update and delete.
        /// </summary>
        public const string VpsCreated = "VPS_CREATED";

        public const string VpsUpdated = "VPS_UPDATED";

        public const string VpsDeleted = "VPS_DELETED";

        public const string VpsStarted = "VPS_STARTED";

        public const string VpsStopped = "VPS_STOPPED";

        public const string VpsRebooted = "VPS_REBOOTED";

        #region Security

        /// <summary>
        /// The only code in the Security region.
        /// </summary>
        public const string SecurityCsrf = "SECURITY_CSRF";

        #endregion

        #region Reseller

        /// <summary>
        /// Reseller region: databases, default email, DNS records, domain contacts, email accounts
        /// and forwards, FTP accounts and websites.
        /// </summary>
        public const string DatabaseCreated = "DATABASE_CREATED";

        public const string DatabaseDeleted = "DATABASE_DELETED";

        public const string DatabaseUpdated = "DATABASE_UPDATED";

        /// <summary>
        /// Default email has only created and deleted codes, and domain contacts only created and
        /// updated.
        /// </summary>
        public const string DefaultEmailCreated = "DEFAULT_EMAIL_CREATED";

        public const string DefaultEmailDeleted = "DEFAULT_EMAIL_DELETED";

        public const string DnsRecordCreated = "DNS_RECORD_CREATED";

        public const string DnsRecordDeleted = "DNS_RECORD_DELETED";

        public const string DnsRecordUpdated = "DNS_RECORD_UPDATED";

        public const string DomainContactCreated = "DOMAIN_CONTACT_CREATED";

        public const string DomainContactUpdated = "DOMAIN_CONTACT_UPDATED";

        public const string EmailAccountCreated = "EMAIL_ACCOUNT_CREATED";

        public const string EmailAccountDeleted = "EMAIL_ACCOUNT_DELETED";

        public const string EmailAccountUpdated = "EMAIL_ACCOUNT_UPDATED";

        public const string EmailForwardCreated = "EMAIL_FORWARD_CREATED";

        public const string EmailForwardDeleted = "EMAIL_FORWARD_DELETED";

        public const string EmailForwardUpdated = "EMAIL_FORWARD_UPDATED";

        public const string FtpAccountCreated = "FTP_ACCOUNT_CREATED";

        public const string FtpAccountDeleted = "FTP_ACCOUNT_DELETED";

        public const string FtpAccountUpdated = "FTP_ACCOUNT_UPDATED";

        public const string WebsiteCreated = "WEBSITE_CREATED";

        public const string WebsiteDeleted = "WEBSITE_DELETED";

        public const string WebsiteUpdated = "WEBSITE_UPDATED";

        #endregion
    }
}
