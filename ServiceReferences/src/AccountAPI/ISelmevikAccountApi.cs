namespace Selmevik.Web.Plugin.ServiceReferences.AccountAPI
{
    using System;
    using System.ServiceModel;

    /// <summary>
    /// The account API: customer accounts with their addresses and custom attributes.
    /// </summary>
    [ServiceContract(Namespace = "urn:selmevik:account-api")]
    public interface ISelmevikAccountApi
    {
        [OperationContract]
        Account GetAccountById(Guid id);

        [OperationContract]
        Account GetAccountByName(string name);

        /// <summary>
        /// The account of a user of the reseller with the given root domain, or null.
        /// </summary>
        [OperationContract]
        Account ResellerGetAccountForUser(string username, string rootDomain);

        /// <summary>
        /// One page (numbered from 0) of the accounts whose parent is the given account, in one of
        /// the states (any state for null), whose name contains search (all for an empty one),
        /// sorted by the given properties ("Name", "mainAddress.LastName"); totalCount is set to
        /// the number of all matches.
        /// </summary>
        [OperationContract]
        Account[] SearchAccounts(out int totalCount, Guid parentAccountId, string search, string[] states, string[] sortProperties, bool sortAscending, int pageNumber, int pageSize);

        [OperationContract]
        void UpdateAccount(Account account);
    }
}
