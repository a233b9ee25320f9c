/*
 * Runs a personal-data confirmation flow for the logged-in hosting account. One GET action shows
 * the account's addresses, domain registration contacts and remaining decline count, and two POST
 * actions record a confirmation or a decline. Each action resolves the logged user through
 * AccountData, answers 401 when there is none, and loads the full account from the account service
 * by the user's Id parsed as a Guid. The counters are stored as strings in the account's
 * CustomAttributes under "LastConfirmation", "ConfirmNum" and "DeclineNum", and the actions change
 * them only when all three keys exist. Confirming, either on page load or by posting, goes through
 * ConfirmPersonalInformation, which resets the decline counter and clears the redirect flags.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;

using Selmevik.Web.Base.ActionFilters;
using Selmevik.Web.Plugin.Accounts.Models;
using Selmevik.Web.Plugin.Confirmation.Helpers;
using Selmevik.Web.Plugin.HCP.Provisioning.ActionFilterAttributes;
using Selmevik.Web.Plugin.HCP.Provisioning.Helpers;
using Selmevik.Web.Plugin.HCP.Provisioning.Helpers.ActionTrail;
using Selmevik.Web.Plugin.HCP.Provisioning.Helpers.AuditLog;
using Selmevik.Web.Plugin.Domains.DomainManager.Core.Helpers;
using Selmevik.Web.Plugin.ServiceReferences;
using Microsoft.Web.Mvc;

using Billing = Selmevik.Web.Plugin.HCP.Billing.Interface;
using AccountAPI = Selmevik.Web.Plugin.ServiceReferences.AccountAPI;
using SelmevikBilling = Selmevik.Web.Plugin.ServiceReferences.SelmevikBillingApi;

namespace Selmevik.Web.Plugin.Accounts.Controllers
{
	/// <summary>
	/// The Order values make HCPInitialization run before the Internationalization filter on every
	/// action.
	/// </summary>
	[Authorize]
	[HCPInitialization(Order = 1)]
	[Selmevik.Web.Base.ActionFilters.Internationalization(Order = 2)]
	[TranslationHelper]
    public class ConfirmationController : Controller
    {
        public ActionResult PersonalInformation()
        {
            DomainManagerHelper domainManagerHelper = new DomainManagerHelper();
            CustomerConfirmationData data = new CustomerConfirmationData();

            Billing.Account loggedAccount = null;

            try
            {
                AccountData accountData = new AccountData(this, false);
                loggedAccount = accountData.LoggedUserDetails;
                if (loggedAccount == null)
                {
                    // The 401 is rethrown unchanged by the HttpException catch below, so it is not
                    // turned into a 500.
                    throw new HttpException(401, string.Empty);
                }

                AccountAPI.ISelmevikAccountApi selmevikAccountApiClient = SelmevikServiceChannelManager.GetAccountService();
                AccountAPI.Account selmevikAccount = selmevikAccountApiClient.GetAccountById(new Guid(loggedAccount.Id));

                // Addresses are added in the fixed order main, billing, shipping, and all three
                // are converted even when billing or shipping is the same record as the main
                // address.
                data.Addresses.Add(ConvertAddress(selmevikAccount.MainAddress));
                data.Addresses.Add(ConvertAddress(selmevikAccount.BillingAddress));
                data.Addresses.Add(ConvertAddress(selmevikAccount.ShippingAddress));

                // Billing and shipping count as separate only when their address Id differs from
                // the main address Id.
                data.HasBilling = selmevikAccount.MainAddressId != selmevikAccount.BillingAddressId ? true : false;
                data.HasShipping = selmevikAccount.MainAddressId != selmevikAccount.ShippingAddressId ? true : false;


                long totalCount;
                // Fetches every contact in one page: start 0, page size int.MaxValue, ascending,
                // with an empty filter. The total count is not used.
                data.DomainRegContacts = domainManagerHelper.FetchDomainRegContactObjects(true, this, true, true, "", new List<string>(), "asc", 0, int.MaxValue, out totalCount);

                SelmevikBilling.ISelmevikBillingApi selmevikBillingApiClient = SelmevikServiceChannelManager.GetBilingService(false);
                // The configuration is looked up by the account's ParentAccountId, so accounts
                // under the same parent share one configuration.
                PersonalInformationConfiguration personalInformationConfiguration = ConfirmationHelper.GetPersonalInformationConfigurationFromCache(selmevikAccount.ParentAccountId, selmevikBillingApiClient);

                data.HideDeclineButton = personalInformationConfiguration.HideDeclineButton;

                ViewData["AccountID"] = loggedAccount.Number;
                // Replaces the "{accountID}" placeholder with the account number, and falls back
                // to an empty string when the application setting is absent.
                ViewData["BillingCustomerPanelAddressURL"] = HttpContext.Application["BillingCustomerPanelAddressURL"] != null ?
                    HttpContext.Application["BillingCustomerPanelAddressURL"].ToString().Replace("{accountID}", loggedAccount.Number) : "";

                // Example: with MaxNumberOfRejections 3 and DeclineNum "1", this gives 2. When
                // DeclineNum is missing, the full maximum is shown.
                ViewData["NumOfDeclineLeft"] = selmevikAccount.CustomAttributes.ContainsKey("DeclineNum") ?
                    personalInformationConfiguration.MaxNumberOfRejections - Convert.ToInt32(selmevikAccount.CustomAttributes["DeclineNum"]) :
                    personalInformationConfiguration.MaxNumberOfRejections;

                ViewData["TerminateAccountWhenDeclineNumReached"] = personalInformationConfiguration.TerminateAccountWhenDeclineNumReached;

				// Here merely viewing the page counts as a confirmation, so decline is hidden.
				// NumOfDeclineLeft was computed before this reset, so the view gets the count from
				// before the reset.
				if (personalInformationConfiguration.ConfirmOnPageLoad)
				{
					data.HideDeclineButton = true;
					this.ConfirmPersonalInformation(selmevikAccountApiClient, selmevikAccount, loggedAccount.Number);
				}
            }
            catch (HttpException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure is logged and surfaced to the client as a generic 500.
                HostingControlPanelLogger.LogHostingControlPanelException(ex);
                throw new HttpException(500, string.Empty);
            }

            return View(data);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Confirm()
        {
            Billing.Account loggedAccount = null;
            try
            {
                AccountData accountData = new AccountData(this, false);
                loggedAccount = accountData.LoggedUserDetails;
                if (loggedAccount == null)
                {
                    throw new HttpException(401, string.Empty);
                }

                AccountAPI.ISelmevikAccountApi selmevikAccountApiClient = SelmevikServiceChannelManager.GetAccountService();
                AccountAPI.Account selmevikAccount = selmevikAccountApiClient.GetAccountById(new Guid(loggedAccount.Id));

                // Does nothing if any of the three counter attributes is missing, and the user is
                // redirected either way.
                this.ConfirmPersonalInformation(selmevikAccountApiClient, selmevikAccount, loggedAccount.Number);
            }
            catch (HttpException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Non-HTTP failures are logged and swallowed, so the user still lands on the
                // control panel redirect below.
                HostingControlPanelLogger.LogHostingControlPanelException(ex);
            }

            return Redirect(HttpContext.Application["HostingControlPanelRawURL"].ToString());
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Decline()
        {
            Billing.Account loggedAccount = null;
            try
            {
                AccountData accountData = new AccountData(this, false);
                loggedAccount = accountData.LoggedUserDetails;
                if (loggedAccount == null)
                {
                    throw new HttpException(401, string.Empty);
                }

                AccountAPI.ISelmevikAccountApi selmevikAccountApiClient = SelmevikServiceChannelManager.GetAccountService();
                AccountAPI.Account selmevikAccount = selmevikAccountApiClient.GetAccountById(new Guid(loggedAccount.Id));

                // The decline is recorded only when all three counters exist. Otherwise nothing is
                // stored or logged, but the user is still signed out.
                if (selmevikAccount.CustomAttributes.ContainsKey("DeclineNum") && selmevikAccount.CustomAttributes.ContainsKey("LastConfirmation") && selmevikAccount.CustomAttributes.ContainsKey("ConfirmNum"))
                {
                    SelmevikBilling.ISelmevikBillingApi selmevikBillingApiClient = SelmevikServiceChannelManager.GetBilingService(false);
                    PersonalInformationConfiguration personalInformationConfiguration = ConfirmationHelper.GetPersonalInformationConfigurationFromCache(selmevikAccount.ParentAccountId, selmevikBillingApiClient);

                    // Example: DeclineNum "2" becomes 3 and is saved before the limit check, so
                    // the new count persists even if the account is then terminated.
                    int declineNum = Convert.ToInt32(selmevikAccount.CustomAttributes["DeclineNum"]) + 1;
                    selmevikAccount.CustomAttributes["DeclineNum"] = declineNum.ToString();
                    selmevikAccountApiClient.UpdateAccount(selmevikAccount);

                    // Equality means the branch fires only on the decline that makes the count
                    // exactly equal to the maximum. With a maximum of 3, it fires when the count
                    // goes from 2 to 3.
                    if (declineNum == personalInformationConfiguration.MaxNumberOfRejections)
                    {
                        if (personalInformationConfiguration.TerminateAccountWhenDeclineNumReached)
                        {
                            selmevikBillingApiClient.TerminateAccount(
                                selmevikAccount.Id,
                                String.Format(
                                    "The customer declined too many times to confirm personal data. The maximum number of rejections ({0}) has been reached",
                                    personalInformationConfiguration.MaxNumberOfRejections)
                            );
                        }
                        else
                        {
                            // When the account is not terminated, reaching the limit starts a new
                            // round the same way a confirmation does. The date is stamped,
                            // ConfirmNum is incremented and DeclineNum goes back to 0, which takes
                            // a second UpdateAccount.
                            selmevikAccount.CustomAttributes["LastConfirmation"] = DateTime.Now.ToShortDateString();
                            int confirmNum = Convert.ToInt32(selmevikAccount.CustomAttributes["ConfirmNum"]) + 1;
                            selmevikAccount.CustomAttributes["ConfirmNum"] = confirmNum.ToString();
                            int resetDeclineNum = 0;
                            selmevikAccount.CustomAttributes["DeclineNum"] = resetDeclineNum.ToString();
                            selmevikAccountApiClient.UpdateAccount(selmevikAccount);
                        }
                    }
                    
                    // The audit entry reports the incremented declineNum, for example 3, even when
                    // the stored value was just reset to 0.
                    HostingControlPanelAuditLogger.Log(
                        "ACCOUNT_DETAILS_UPDATED",
                        String.Format("Declined to confirm personal information. Decline count set to: {0}.", declineNum),
                        loggedAccount.Number,
                        String.Empty,
                        new Dictionary<String, Object>());
                }

                // A decline always ends the session on the success path.
                return RedirectToAction("SignOut", "Home", new { id = "root" });
            }
            catch (HttpException)
            {
                throw;
            }
            catch (Exception ex)
            {
                HostingControlPanelLogger.LogHostingControlPanelException(ex);
            }
            // Reached only after a non-HTTP exception has been logged, so a failed decline sends
            // the user to the control panel instead of signing them out.
            return Redirect(HttpContext.Application["HostingControlPanelRawURL"].ToString());
        }

        /// <summary>
        /// Copies a service address into the billing model. Country is reduced to its Name, the
        /// Guid Id becomes a string, and CompanyNumber is stored as PersonalNumber.
        /// </summary>
        private Billing.AccountAddress ConvertAddress(AccountAPI.AccountAddress selmevikAddress) 
        {
            Billing.AccountAddress address = new Billing.AccountAddress();

            address.Id = selmevikAddress.Id.ToString();
            address.LastName = selmevikAddress.LastName;
            address.FirstName = selmevikAddress.FirstName;
            address.Fax = selmevikAddress.Fax;
            address.Email = selmevikAddress.Email;
            address.Country = selmevikAddress.Country.Name;
            address.CompanyName = selmevikAddress.CompanyName;
            address.City = selmevikAddress.City;
            address.Address2 = selmevikAddress.Address2;
            address.Address = selmevikAddress.Address;
            address.Mobile = selmevikAddress.Mobile;
            address.PersonalNumber = selmevikAddress.CompanyNumber;
            address.Phone = selmevikAddress.Phone;
            address.Zip = selmevikAddress.Zip;
            address.State = selmevikAddress.State;

            return address;
        }


		/// <summary>
		/// Used by both Confirm and the confirm-on-load path of PersonalInformation. The caller
		/// passes the already loaded account, and this method saves it through the same client.
		/// </summary>
		private void ConfirmPersonalInformation(
			AccountAPI.ISelmevikAccountApi selmevikAccountApiClient,
			AccountAPI.Account selmevikAccount,
			String accountNumber)
		{
			if (selmevikAccount.CustomAttributes.ContainsKey("LastConfirmation") && selmevikAccount.CustomAttributes.ContainsKey("DeclineNum") && selmevikAccount.CustomAttributes.ContainsKey("ConfirmNum"))
			{
				// The date is stored as a string in the server's current-culture short date
				// format.
				selmevikAccount.CustomAttributes["LastConfirmation"] = DateTime.Now.ToShortDateString();
				int confirmNum = Convert.ToInt32(selmevikAccount.CustomAttributes["ConfirmNum"]) + 1;
				selmevikAccount.CustomAttributes["ConfirmNum"] = confirmNum.ToString();
				int resetDeclineNum = 0;
				selmevikAccount.CustomAttributes["DeclineNum"] = resetDeclineNum.ToString();
				selmevikAccountApiClient.UpdateAccount(selmevikAccount);
				// Both keys are prefixed with the identity name, so the flags are kept per user
				// within the shared session and cookie domain.
				String redirectSessionKey = HttpContext.User.Identity.Name + "_ShouldRedirect";
				String redirectBillingKey = HttpContext.User.Identity.Name + "_ShouldRedirectBilling";

				// Clearing the session flag and setting the billing cookie to "false" mark the
				// confirmation as done for this user, for this application and for others on the
				// shared cookie domain.
				System.Web.HttpContext.Current.Session[redirectSessionKey] = null;
				HttpCookie shouldRedirectBillingCookie = new HttpCookie(redirectBillingKey, "false");
				// Domain and path come from application state, so the cookie is readable across
				// the shared GUI domain rather than only this site.
				shouldRedirectBillingCookie.Domain = System.Web.HttpContext.Current.Application["sharedSelmevikGuiCookieDomain"].ToString();
				shouldRedirectBillingCookie.Path = System.Web.HttpContext.Current.Application["sharedSelmevikGuiCookiePath"].ToString();
				// The cookie lasts one day, is hidden from scripts, and is sent only over HTTPS.
				shouldRedirectBillingCookie.Expires = DateTime.Now.AddDays(1);
				shouldRedirectBillingCookie.HttpOnly = true;
				shouldRedirectBillingCookie.Secure = true;
				Response.Cookies.Add(shouldRedirectBillingCookie);

				HostingControlPanelAuditLogger.Log(
					"ACCOUNT_DETAILS_UPDATED",
					"Account personal information confirmed.",
					accountNumber,
					String.Empty,
					new Dictionary<String, Object>());
			}
		}
    }
}
