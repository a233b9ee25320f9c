namespace Selmevik.Web.Plugin.ServiceReferences.SelmevikBillingApi
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;

    /// <summary>
    /// The billing API: customer accounts, their subscriptions (packages and other items),
    /// invoices and the billing settings.
    /// </summary>
    [ServiceContract(Namespace = "urn:selmevik:billing-api")]
    public interface ISelmevikBillingApi
    {
        /// <summary>
        /// Stores a new subscription; provision true also provisions it at once.
        /// </summary>
        [OperationContract]
        Subscription CreateSubscription(Subscription subscription, string comment, bool provision);

        [OperationContract]
        Account GetAccountById(Guid id);

        [OperationContract]
        Account GetAccountByName(string name);

        [OperationContract]
        Invoice GetInvoiceById(Guid id);

        [OperationContract]
        Item GetItem(Guid itemId);

        /// <summary>
        /// The account's package subscriptions in one of the states, with the given custom
        /// attribute values (null for any).
        /// </summary>
        [OperationContract]
        Subscription[] GetPackageSubscriptions(Account account, string[] states, Dictionary<string, string> customAttributes);

        /// <summary>
        /// The value of a billing setting, null when unset.
        /// </summary>
        [OperationContract]
        string GetSetting(string name);

        [OperationContract]
        Subscription GetSubscriptionByFriendlyId(string friendlyId, Account account);

        [OperationContract]
        Subscription GetSubscriptionById(Guid id, Account account);

        /// <summary>
        /// All subscriptions of the customer in one of the states (every state for null).
        /// </summary>
        [OperationContract]
        Subscription[] GetSubscriptionsForCustomer(Account account, string[] states);

        [OperationContract]
        Subscription ProvisionSubscription(Subscription subscription);

        [OperationContract]
        void TerminateAccount(Guid accountId, string reason);

        [OperationContract]
        void UpdateSubscription(Subscription subscription);
    }
}
