/*
 * Resolves two billing accounts for a request: the signed-in user's and the one named by the
 * accountID route value. It keeps them in session under "AccountData" so later requests skip the
 * login lookup. The first request queries the billing service. Later requests copy from the cached
 * instance and look up the opened account again only when the route names a different one. It also
 * stores the opened account's currency decimal places once per session under
 * "CurrencyDecimalPlaces".
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.UI.WebControls;
using Selmevik.Web.Plugin.HCP.Billing.Interface;
using Selmevik.Web.Plugin.ServiceReferences.CoreAPI;
using Selmevik.Web.Plugin.ServiceReferences.AccountAPI;

namespace Selmevik.Web.Plugin.HCP.Provisioning.Helpers
{
    [Serializable]
    public class AccountData
    {
        /// <summary>
        /// Defaults to loading billing details along with the account data.
        /// </summary>
        public AccountData(System.Web.Mvc.Controller controller) : this(controller, true) {}

        /// <summary>
        /// Takes the session, route data and authenticated user name from the controller; that name
        /// is the login passed to GetAccountByLogin.
        /// </summary>
        public AccountData(System.Web.Mvc.Controller controller, bool loadBillingAccountDetails) : this(controller.Session,
                controller.RouteData,
                controller.HttpContext.User.Identity.Name, loadBillingAccountDetails) {}

        public AccountData(HttpSessionStateBase sessionBag, RouteData routeData, string username, bool loadBillingAccountDetails)
        {
            // No cached instance: everything is fetched from the billing service and this instance
            // becomes the cache.
            if (sessionBag["AccountData"] == null)
            {
                try
                {
                    int total;
                    // The out value total becomes LoggedUserNumberOfSubAccounts.
                    LoggedUserDetails = BillingServiceProvider.Instance.GetBillingService().GetAccountByLogin(username, loadBillingAccountDetails, out total);
                    LoggedUserNumberOfSubAccounts = total;
                }
                catch (Exception)
                {
                    throw;
                }

                // Route values are cast to string, so a non-string accountID throws here. When
                // accountID equals the user's own Number, the same Account object is reused
                // instead of a second lookup.
                if (routeData.Values.ContainsKey("accountID") && !string.IsNullOrEmpty((string)routeData.Values["accountID"]))
                {
                    OpenedAccountDetails = routeData.Values["accountID"].ToString() == LoggedUserDetails.Number ? LoggedUserDetails : BillingServiceProvider.Instance.GetBillingService().GetAccountByNumber(routeData.Values["accountID"].ToString(), loadBillingAccountDetails);
                }

                if (loadBillingAccountDetails)
                {
                    if (LoggedUserDetails != null)
                    {
                        // Billing details load only when the account reports them as not yet set,
                        // so repeated requests do not reload them.
                        if (!LoggedUserDetails.BillingDetailsSet)
                        {
                            BillingServiceProvider.Instance.GetBillingService().LoadBillingDetails(LoggedUserDetails);
                        }
                    }

                    if (OpenedAccountDetails != null)
                    {
                        if (!OpenedAccountDetails.BillingDetailsSet)
                        {
                            BillingServiceProvider.Instance.GetBillingService().LoadBillingDetails(OpenedAccountDetails);
                        }
                    }
                }

                // Set once per session from the opened account. ParentAccountId must be a Guid
                // string or the Guid constructor throws. Without an opened account the key stays
                // empty and is tried again on the next request.
                if (sessionBag["CurrencyDecimalPlaces"] == null && OpenedAccountDetails != null)
                {
                    sessionBag["CurrencyDecimalPlaces"] = BillingServiceProvider.Instance.GetBillingService().GetCurrencyDecimalPlaces(new Guid(OpenedAccountDetails.ParentAccountId));
                }

                // Stores this instance, so the opened account captured here is reused on later
                // requests for the same account.
                sessionBag["AccountData"] = this;
            }
            else
            {
                // Cached path: the user and the sub-account count come from the earlier instance
                // without a service call.
                AccountData accountData = sessionBag["AccountData"] as AccountData;

                LoggedUserDetails = accountData.LoggedUserDetails;
                LoggedUserNumberOfSubAccounts = accountData.LoggedUserNumberOfSubAccounts;

                // The cached instance may have been created on a page with no accountID or on
                // another account's page; fill the opened account in from the route now but do
                // not write it back.
                if (accountData.OpenedAccountDetails == null || (routeData.Values.ContainsKey("accountID") && !string.IsNullOrEmpty((string)routeData.Values["accountID"]) && routeData.Values["accountID"].ToString() != accountData.OpenedAccountDetails.Number))
                {
                    // Reached with no accountID only when the cached instance had no opened
                    // account, and then OpenedAccountDetails stays null.
                    if (routeData.Values.ContainsKey("accountID") && !string.IsNullOrEmpty((string)routeData.Values["accountID"]))
                    {
                        OpenedAccountDetails = routeData.Values["accountID"].ToString() == LoggedUserDetails.Number ? LoggedUserDetails : BillingServiceProvider.Instance.GetBillingService().GetAccountByNumber(routeData.Values["accountID"].ToString(), loadBillingAccountDetails);
                    }
                }
                else
                {
                    // Same account as the cached one, so its details are reused without a lookup.
                    OpenedAccountDetails = accountData.OpenedAccountDetails;
                }

                // Billing details here load on the cached instance's accounts, and the cached
                // instance, not this one, is written back to session.
                if (loadBillingAccountDetails)
                {
                    if (accountData.LoggedUserDetails != null)
                    {
                        if (!accountData.LoggedUserDetails.BillingDetailsSet)
                        {
                            BillingServiceProvider.Instance.GetBillingService().LoadBillingDetails(accountData.LoggedUserDetails);
                        }
                    }

                    if (accountData.OpenedAccountDetails != null)
                    {
                        if (!accountData.OpenedAccountDetails.BillingDetailsSet)
                        {
                            BillingServiceProvider.Instance.GetBillingService().LoadBillingDetails(accountData.OpenedAccountDetails);
                        }
                    }

                    sessionBag["AccountData"] = accountData;
                }

                if (sessionBag["CurrencyDecimalPlaces"] == null && OpenedAccountDetails != null)
                {
                    sessionBag["CurrencyDecimalPlaces"] = BillingServiceProvider.Instance.GetBillingService().GetCurrencyDecimalPlaces(new Guid(OpenedAccountDetails.ParentAccountId));
                }
            }
        }

        public int LoggedUserNumberOfSubAccounts { get; set; }
        public Selmevik.Web.Plugin.HCP.Billing.Interface.Account LoggedUserDetails { get; set; }
        /// <summary>
        /// Account chosen by the route's accountID; null when the route has none and nothing usable
        /// was cached.
        /// </summary>
        public Selmevik.Web.Plugin.HCP.Billing.Interface.Account OpenedAccountDetails { get; set; }
    }
}
