using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Microsoft.IdentityModel.Claims;
using Selmevik.Common.ResellerDomainHelper;
using Selmevik.Web.Plugin.ServiceReferences;

namespace Selmevik.Web.Plugin.HCP.Billing.Interface
{
    /// <summary>
    /// The control panel's view of the billing system: accounts (with their addresses, language and
    /// landing-page flag) come from the account API, subscriptions and settings from the billing
    /// API, passwords from the user API. A login is resolved to its account within the reseller of
    /// the signed-in identity.
    /// </summary>
    public class BillingService
    {
        private const string DefaultLanguageAttribute = "DefaultLanguage";

        private const string ShowLandingPageAttribute = "ShowLandingPage";

        private const string CurrencyDecimalPlacesSetting = "CurrencyDecimalPlaces";

        private readonly bool useContextChannel;

        internal BillingService(bool useContextChannel)
        {
            this.useContextChannel = useContextChannel;
        }

        public Account GetAccountByLogin(string login, bool loadBillingDetails)
        {
            var account = GetAccountForUser(login);
            return account != null ? ToAccount(account, loadBillingDetails) : null;
        }

        /// <param name="total">The number of accounts the login's account is the parent of.</param>
        public Account GetAccountByLogin(string login, bool loadBillingDetails, out int total)
        {
            total = 0;
            var account = GetAccountForUser(login);
            if (account == null)
            {
                return null;
            }

            SelmevikServiceChannelManager.GetAccountService().SearchAccounts(out total, account.Id, string.Empty, null, null, true, 0, 1);
            return ToAccount(account, loadBillingDetails);
        }

        public Account GetAccountByNumber(string number, bool loadBillingDetails)
        {
            var account = SelmevikServiceChannelManager.GetAccountService().GetAccountByName(number);
            return account != null ? ToAccount(account, loadBillingDetails) : null;
        }

        /// <summary>
        /// Fills the account's addresses.
        /// </summary>
        public void LoadBillingDetails(Account account)
        {
            SetBillingDetails(account, SelmevikServiceChannelManager.GetAccountService().GetAccountById(new Guid(account.Id)));
        }

        /// <summary>
        /// The decimal places of the reseller's currency: the reseller account's own
        /// "CurrencyDecimalPlaces" attribute, else the billing setting of that name, else 2.
        /// </summary>
        public int GetCurrencyDecimalPlaces(Guid parentAccountId)
        {
            string value = null;
            var parent = SelmevikServiceChannelManager.GetAccountService().GetAccountById(parentAccountId);
            if (parent != null && parent.CustomAttributes != null)
            {
                parent.CustomAttributes.TryGetValue(CurrencyDecimalPlacesSetting, out value);
            }

            if (string.IsNullOrEmpty(value))
            {
                value = this.GetBillingApi().GetSetting(CurrencyDecimalPlacesSetting);
            }

            return string.IsNullOrEmpty(value) ? 2 : int.Parse(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// True when the account has a package subscription in any state but "Terminated".
        /// </summary>
        public bool HasNonTerminatedPackageSubscriptions(Guid accountId)
        {
            var billingApi = this.GetBillingApi();
            var account = billingApi.GetAccountById(accountId);
            if (account == null)
            {
                return false;
            }

            var subscriptions = billingApi.GetSubscriptionsForCustomer(account, null);
            return subscriptions != null && subscriptions.Any(s =>
                string.Equals(s.Type, "Package", StringComparison.OrdinalIgnoreCase) && !string.Equals(s.State, "Terminated", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// One page (numbered from 0) of the accounts of the signed-in user's account whose name
        /// contains search, in one of the states, sorted by sortProperties in sortDirection ("asc"
        /// or "desc").
        /// </summary>
        /// <param name="loadBillingDetails">True to fill the accounts' addresses.</param>
        public IList<Account> SearchManagableAccounts(out int totalRecords, int pageIndex, int pageSize, string search, string[] accountStatuses, string[] sortProperties, string sortDirection, bool loadBillingDetails)
        {
            totalRecords = 0;
            var owner = GetAccountForUser(Thread.CurrentPrincipal.Identity.Name);
            if (owner == null)
            {
                return new List<Account>();
            }

            var accounts = SelmevikServiceChannelManager.GetAccountService().SearchAccounts(
                out totalRecords,
                owner.Id,
                search ?? string.Empty,
                accountStatuses,
                sortProperties,
                !string.Equals(sortDirection, "desc", StringComparison.OrdinalIgnoreCase),
                pageIndex,
                pageSize);

            return (accounts ?? new AccountAPI.Account[0]).Select(a => ToAccount(a, loadBillingDetails)).ToList();
        }

        /// <param name="oldPassword">The current password, or empty to set it without one.</param>
        public void UpdatePassword(string login, string password, string oldPassword)
        {
            SelmevikServiceChannelManager.GetUserService().UpdatePassword(login, password, oldPassword);
        }

        /// <summary>
        /// Removes the login's account's "ShowLandingPage" attribute, so the landing page is no
        /// longer shown.
        /// </summary>
        public void ClearLandingPageAttribute(string login)
        {
            var account = GetAccountForUser(login);
            if (account != null && account.CustomAttributes != null && account.CustomAttributes.Remove(ShowLandingPageAttribute))
            {
                SelmevikServiceChannelManager.GetAccountService().UpdateAccount(account);
            }
        }

        private static AccountAPI.Account GetAccountForUser(string login)
        {
            var rootDomain = ResellerDomainHelper.GetResellerRootDomainFromIdentity(Thread.CurrentPrincipal.Identity as ClaimsIdentity);
            return SelmevikServiceChannelManager.GetAccountService().ResellerGetAccountForUser(login, rootDomain);
        }

        private static Account ToAccount(AccountAPI.Account source, bool loadBillingDetails)
        {
            var attributes = source.CustomAttributes ?? new Dictionary<string, string>();
            string language, showLandingPage;
            attributes.TryGetValue(DefaultLanguageAttribute, out language);
            attributes.TryGetValue(ShowLandingPageAttribute, out showLandingPage);

            var account = new Account
            {
                Id = source.Id.ToString(),
                Number = source.Name,
                ParentAccountId = source.ParentAccountId.ToString(),
                DefaultLanguage = string.IsNullOrEmpty(language) ? null : new Language(language),
                ShowLandingPage = string.Equals(showLandingPage, "true", StringComparison.OrdinalIgnoreCase)
            };

            if (loadBillingDetails)
            {
                SetBillingDetails(account, source);
            }

            return account;
        }

        private static void SetBillingDetails(Account account, AccountAPI.Account source)
        {
            account.Addresses[AccountAddressType.Main] = ToAddress(source.MainAddress);
            account.Addresses[AccountAddressType.Billing] = ToAddress(source.BillingAddress ?? source.MainAddress);
            account.Addresses[AccountAddressType.Shipping] = ToAddress(source.ShippingAddress ?? source.MainAddress);
            account.BillingDetailsSet = true;
        }

        private static AccountAddress ToAddress(AccountAPI.AccountAddress source)
        {
            if (source == null)
            {
                return null;
            }

            return new AccountAddress
            {
                Id = source.Id.ToString(),
                FirstName = source.FirstName,
                LastName = source.LastName,
                CompanyName = source.CompanyName,
                PersonalNumber = source.CompanyNumber,
                Address = source.Address,
                Address2 = source.Address2,
                Zip = source.Zip,
                City = source.City,
                State = source.State,
                Country = source.Country != null ? source.Country.Name : null,
                Email = source.Email,
                Phone = source.Phone,
                Mobile = source.Mobile,
                Fax = source.Fax
            };
        }

        private SelmevikBillingApi.ISelmevikBillingApi GetBillingApi()
        {
            return SelmevikServiceChannelManager.GetBilingService(this.useContextChannel);
        }
    }
}
