/*
 * Serves the account area of the control panel: the account list and its paged search, a landing
 * page where an account owner sets a password, and a flow that moves services from another account
 * into the current one. List reads the caller's claims and, through three private helpers, decides
 * between the landing page, the list, or the caller's own account. Those helpers share session
 * entries, most importantly a cached provisioning account loaded by GetProvisioningAccount.
 * Landing stores a token in the session, and SetPassword compares the posted token against it, so
 * Landing must run first. The merge actions take the current account from the route and re-check
 * the other account's credentials on each call that reads or changes it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.Mvc;
using System.Web.Mvc.Ajax;
using System.Configuration;
using System.Security.Principal;
using System.Security.Permissions;
using System.Threading;
using System.IdentityModel.Selectors;
using System.ServiceModel;
using System.Linq;
using System.Runtime.Caching;

using Microsoft.IdentityModel.Claims;
using Microsoft.IdentityModel.Web;

using Selmevik.Web.Base;
using Selmevik.Web.Base.Validation;
using Selmevik.Web.Base.ActionFilters;
using Selmevik.Web.Plugin.Accounts.Helpers;
using Selmevik.Web.Plugin.HCP.Provisioning.Helpers;
using Selmevik.Web.Plugin.HCP.Provisioning.ActionFilterAttributes;
using Selmevik.Web.Plugin.HCP.Provisioning.Controllers;
using Selmevik.Web.Plugin.ServiceReferences;
using Selmevik.Web.Plugin.ServiceReferences.CoreAPI;
using Selmevik.Web.Plugin.ServiceReferences.SelmevikBillingApi;
using Selmevik.Web.Plugin.HCP.Billing.Interface;
using SelmevikProvisioningAuthorizeAttribute = Selmevik.Web.Base.Authorization.SelmevikAuthorizationAttribute;
using Selmevik.Web.Plugin.Accounts.Interfaces;
using Selmevik.Web.Plugin.Accounts.Models;

using Account = Selmevik.Web.Plugin.HCP.Billing.Interface.Account;
using Subscription = Selmevik.Web.Plugin.ServiceReferences.SelmevikBillingApi.Subscription;
using GeneralHelper = Selmevik.Web.Plugin.Accounts.Helpers.GeneralHelper;

namespace Selmevik.Web.Plugin.Accounts.Controllers
{
    using ActionTrail = Selmevik.Web.Plugin.HCP.Provisioning.Helpers.ActionTrail; // inside the namespace, so it wins over the namespace Selmevik.ActionTrail
#region Account controller

    /// <summary>
    /// These class-level filters apply to every action: callers need the Customers/Read operation
    /// and the listed claim, the account check is skipped, and the Order values set where these
    /// filters run relative to the per-action filters numbered 3 to 7.
    /// </summary>
    [HCPHandleError(Order = 1)]
    [SelmevikServiceChannelAttribute(Order = 2)]
    [SelmevikProvisioningAuthorize(
        Operation = "Customers/Read",
        SkipAccountCheck = true,
        CheckClaims = new string[] { "http://schemas.selmevik.com/selmevik/2009/04/identity/claims/identityData/allowedAccessControlPanel" }
    )]
    public class AccountController : MainController
    {
        // Entry page of the account area; it picks one of four outcomes: the landing redirect, the
        // Loader view, a Dashboard redirect, or the account list view.
        [HCPInitialization(Order = 3)]
        [Internationalization(Order = 4)]
        [CompressResponse(Order = 5)]
        [ValidateInput(false)]
        [PluginStuffLoader(Order = 7, BreadCrumbItems = true, PartialItems = true, PluginCssJsFiles = true)]
        [SelmevikProvisioningAuthorize(Operation = "Customers/Read", SkipAccountCheck = true)]
        public ActionResult List()
        {
            ActionResult result;
            // Relies on the current principal carrying a ClaimsIdentity; if it does not, the claim
            // lookup on the next line throws.
            ClaimsIdentity identity = Thread.CurrentPrincipal.Identity as ClaimsIdentity;

            // Only the first groups claim is considered, so a user with several group claims is
            // judged by whichever comes first.
            Claim groupClaim = identity.Claims.Where(c => c.ClaimType == @"http://schemas.selmevik.com/selmevik/2009/04/identity/claims/groups").FirstOrDefault();
            // The checks short-circuit from left to right, so the subscription check runs first
            // and the provisioning check runs only when showLandingPage returns false. Example: an
            // AccountOwner with a live package, no landing flag and no provisioned packages gets
            // redirected.
            if (groupClaim != null && groupClaim.Value == "AccountOwner" &&
                this.hasNonTerminatedPackageSubscriptions(identity.Name) &&
                (this.showLandingPage(identity.Name) || !this.isProvisioned(identity.Name)))
            {
                // Sends account owners who still need setup to the Landing action of this
                // controller.
                result = this.RedirectToAction("Landing", new { controller = "Account", action = "Accounts" });
            }
            else
            {
                // Clears any account stored under this key earlier in the session before the list
                // is built.
                Session["currentSessionAccount"] = null;

                int result_count;
                Account account;
                try
                {
                    // Loads the logged user's details and sub-account count together; a failure in
                    // either goes to the catch below.
                    AccountData accountData = new AccountData(this, false);

                    // get currently logged user account data
                    account = accountData.LoggedUserDetails;

                    // get number of sub-accounts that belongs to currently logged user
                    result_count = accountData.LoggedUserNumberOfSubAccounts;
                }
                catch (Exception ex)
                {
                    // The exception is logged and replaced by a bare 500, so no failure details
                    // reach the response.
                    ActionTrail.HostingControlPanelLogger.LogHostingControlPanelException(ex);
                    throw new HttpException(500, string.Empty);
                }

                // No details for the logged user is treated as an unauthorized request.
                if (account == null)
                {
                    throw new HttpException(401, string.Empty);
                }

                // The config value must parse as a boolean ("true" or "false", any case); anything
                // else throws here, outside the try block.
                bool showLoadingScreen = bool.Parse(AccountHelper.FetchShowLoadingScreenFromConfig());

                // With no sub-accounts there is nothing to list, so the user goes straight to
                // their own account, through the Loader view or a direct redirect depending on the
                // setting.
                if (result_count == 0)
                {
                    if (showLoadingScreen)
                    {
                        ViewData["accountID"] = account.Number;
                        result = View("Loader");
                    }
                    else
                        result = RedirectToAction("Index", new { controller = "Dashboard", action = "Dashboard", accountID = account.Number });
                }
                else
                {
                    // When there is a list, the view receives the setting so it can use the
                    // loading screen itself.
                    ViewData["showLoadingScreen"] = showLoadingScreen;
                    result = View();
                }
            }

            return result;
        }

        #region Loader

        // Shows the loading screen for the given account number; besides the class-level filters
        // it adds only the standard Authorize check.
        [CompressResponse(Order = 5)]
        [ValidateInput(false)]
        [PluginStuffLoader(Order = 7, BreadCrumbItems = true, PartialItems = true, PluginCssJsFiles = true)]
        [Authorize]
        public ActionResult Loader(string accountID)
        {
            ViewData["showAccountNumber"] = true;
            ViewData["accountID"] = accountID;

            return View();
        }

        #endregion

        // Data-table endpoint that returns full three-column rows; the paging and sorting values
        // arrive as strings and are parsed in search.
        [SelmevikProvisioningAuthorize(Operation = "Customers/Read", SkipAccountCheck = true)]
        [HCPInitialization(Order = 3)]
        [Internationalization(Order = 4)]
        [CompressResponse(Order = 5)]
        [ValidateInput(false)]
        public ActionResult Search(
            string sSearch,
            string iDisplayStart,
            string iDisplayLength,
            string sEcho,
            string iSortCol_0,
            string sSortDir_0)
        {
            // The autocomplete text is built by search but ignored here.
            string autocompleteOutput;
            return search(sSearch, iDisplayStart, iDisplayLength, sEcho, iSortCol_0, sSortDir_0, false, out autocompleteOutput);
        }

        [SelmevikProvisioningAuthorize(Operation = "Customers/Read", SkipAccountCheck = true)]
        [HCPInitialization(Order = 3)]
        [Internationalization(Order = 4)]
        [CompressResponse(Order = 5)]
        [ValidateInput(false)]
        public ActionResult SearchSimple(
            string sSearch,
            string iDisplayStart,
            string iDisplayLength,
            string sEcho,
            string iSortCol_0,
            string sSortDir_0)
        {
            // Same as Search, but each row is a single link column and the billing call receives
            // false as its last argument.
            string autocompleteOutput;
            return search(sSearch, iDisplayStart, iDisplayLength, sEcho, iSortCol_0, sSortDir_0, true, out autocompleteOutput);
        }

        // Returns plain text for an autocomplete box instead of JSON.
        [SelmevikProvisioningAuthorize(Operation = "Customers/Read", SkipAccountCheck = true)]
        [HCPInitialization(Order = 3)]
        [Internationalization(Order = 4)]
        [CompressResponse(Order = 5)]
        [ValidateInput(false)]
        public string SearchSimpleAutocomplete(string q)
        {
            string autocompleteOutput;
            // Fixed arguments: start 0, length 100 (so page 0), echo "1", sort column 0 (Name),
            // ascending. Only the out text is used; the JSON result is dropped.
            search(q, "0", "100", "1", "0", "asc", true, out autocompleteOutput);
            return autocompleteOutput;
        }

        // Shared search behind the three actions above. It converts the start and length values
        // into a page number, queries manageable accounts, and builds both the JSON rows and the
        // autocomplete text in the same loop.
        private ActionResult search(
            string sSearch,
            string iDisplayStart,
            string iDisplayLength,
            string sEcho,
            string iSortCol_0,
            string sSortDir_0,
            bool simpleOutput,
            out string autocompleteOutput)
        {
            // Set before the try block so the out parameter has a value even when the search
            // throws.
            autocompleteOutput = string.Empty;
#region Search...
             int iTotalRecords; // total number of records
#endregion

            // The default empty reply, returned unchanged when nothing matches or the search fails
            // before any rows are built; sEcho is always echoed back.
            var result = new { sEcho = sEcho, iTotalRecords = 0, iTotalDisplayRecords = 0, aaData = new string[0][] };

#region Search accounts
            try
            {
                BillingService billingService = BillingServiceProvider.Instance.GetBillingService();
                // Only accounts in these two statuses are searched.
                string[] accountStatuses = new[] { "OK", "Unsuspended" };
                // Column "0" sorts by Name, "1" by the main address last name, and any other value
                // passes a single empty sort property.
                string[] sortProperties = iSortCol_0 == "0" ? new string[] { "Name" } : (iSortCol_0 == "1" ? new string[] { "mainAddress.LastName" } : new string[] { string.Empty });

                // The page number comes from integer division: start 20 with length 10 gives page
                // 2, start 25 also gives page 2. A length of "0" throws a divide-by-zero and
                // non-numeric text throws a format error; the catch handles both and returns the
                // default reply.
                IList<Account> accounts = billingService.SearchManagableAccounts(
                    out iTotalRecords,
                    Convert.ToInt32(iDisplayStart) / Convert.ToInt32(iDisplayLength),
                    Convert.ToInt32(iDisplayLength),
                    sSearch,
                    accountStatuses,
                    sortProperties,
                    sSortDir_0,
                    simpleOutput ? false : true);

                // With a total of zero, the default empty reply is kept.
                if (iTotalRecords > 0)
                {
                    // Both totals are set to the full match count, while the row array is sized to
                    // the accounts on this page only; the new object has the same property names
                    // and types, so it can replace the default.
                    result = new { sEcho = sEcho, iTotalRecords = iTotalRecords, iTotalDisplayRecords = iTotalRecords, aaData = new string[accounts.Count][] };

                    int i = 0;

                    foreach (Account a in accounts)
                    {
                        // Each account appends "number|number" plus a newline; accounts A1 and A2
                        // give "A1|A1\nA2|A2\n".
                        autocompleteOutput = string.Format("{0}{1}|{2}\n", autocompleteOutput, a.Number, a.Number);

                        // Simple rows carry the account number in the link's rel attribute and
                        // text, encoded separately for attribute and element content.
                        if (simpleOutput)
                        {
                            result.aaData[i++] = new string[] {				
                                "<a href=\"javascript:{}\" rel=\"" + HttpUtility.HtmlAttributeEncode(a.Number) + "\">" + HttpUtility.HtmlEncode(a.Number) + "</a>"
                            };
                        }
                        else
                        {
                            // Full rows have three columns: number, "company,last name,first name"
                            // from the main address, and the number again.
                            result.aaData[i++] = new string[] {				
                                HttpUtility.HtmlEncode(a.Number),
                                HttpUtility.HtmlEncode( a.Addresses[AccountAddressType.Main].CompanyName + "," +  a.Addresses[AccountAddressType.Main].LastName +"," +  a.Addresses[AccountAddressType.Main].FirstName),
                                HttpUtility.HtmlEncode(a.Number)
                            };
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The reply is returned as it stands at the moment of failure: the default one,
                // or, if the failure came while filling rows, the sized array with only the rows
                // filled so far.
                ActionTrail.HostingControlPanelLogger.LogHostingControlPanelException(ex);
                return Json(result, JsonRequestBehavior.AllowGet);
            }
#endregion

            return Json(result, JsonRequestBehavior.AllowGet);
        }

        // Landing page for owners redirected from List; it issues the token that SetPassword
        // requires.
        [SelmevikProvisioningAuthorize(Operation = "Customers/Read", SkipAccountCheck = true)]
        [HCPInitialization(Order = 3, LoadUserLanguageOnly = true)]
        [Internationalization(Order = 4)]
        [PluginStuffLoader(Order = 7, BreadCrumbItems = false, PartialItems = true, PluginCssJsFiles = true)]
        public ActionResult Landing()
        {
            ClaimsIdentity identity = Thread.CurrentPrincipal.Identity as ClaimsIdentity;
            ViewData["username"] = identity.Name;

            // Two GUID strings give 72 UTF-8 bytes, so the token is a 96-character Base64 string.
            string csrfToken = Convert.ToBase64String(Encoding.UTF8.GetBytes(Guid.NewGuid().ToString() + Guid.NewGuid().ToString()));
            ViewData["csrfToken"] = csrfToken;
            // Kept in the session so SetPassword can compare the posted value; each visit to
            // Landing replaces the previous token.
            Session["csrfToken"] = csrfToken;

            return View();
        }

        // Reports "provisioned" or "notprovisioned" as JSON for the current user.
        [SelmevikProvisioningAuthorize(Operation = "Customers/Read", SkipAccountCheck = true)]
        public ActionResult GetProvisioningStatus()
        {
            string provisioningStatus = "notprovisioned";

            try
            {
                ClaimsIdentity identity = Thread.CurrentPrincipal.Identity as ClaimsIdentity;
                // isProvisioned itself answers true when its service calls fail, so such failures
                // report "provisioned"; only exceptions raised here, such as a missing identity,
                // leave "notprovisioned".
                provisioningStatus = isProvisioned(identity.Name) ? "provisioned" : "notprovisioned";
            }
            catch (Exception ex)
            {
                ActionTrail.HostingControlPanelLogger.LogHostingControlPanelException(ex);
            }

            return Json(new { provisioningstatus = provisioningStatus }, JsonRequestBehavior.AllowGet);
        }

        // Sets the current user's password from the landing page; only POST is accepted and
        // Customers/Write is required.
        [SelmevikProvisioningAuthorize(Operation = "Customers/Write", SkipAccountCheck = true)]
        [AcceptVerbs(HttpVerbs.Post)]
        public ActionResult SetPassword(string password, string csrfToken)
        {
            string setPasswordResult = "failed";

            try
            {
                // The change is made only when the session holds a non-empty token equal to the
                // posted one; a missing session token or a mismatch leaves "failed" without any
                // billing call.
                if (Session["csrfToken"] != null && !String.IsNullOrEmpty(Session["csrfToken"].ToString()) &&
                    Session["csrfToken"].ToString() == csrfToken)
                {
                    ClaimsIdentity identity = Thread.CurrentPrincipal.Identity as ClaimsIdentity;
                    BillingService billingService = BillingServiceProvider.Instance.GetBillingService();
                    // The password is updated before the landing flag is cleared, so if the update
                    // throws, the flag stays and the landing page will still be shown.
                    billingService.UpdatePassword(identity.Name, password, string.Empty);
                    billingService.ClearLandingPageAttribute(identity.Name);
                    // "ok" is reported only after both billing calls return.
                    setPasswordResult = "ok";
                }
            }
            catch (Exception ex)
            {
                ActionTrail.HostingControlPanelLogger.LogHostingControlPanelException(ex);
            }

            return Json(new { setpasswordresult = setPasswordResult }, JsonRequestBehavior.AllowGet);
        }

        // Answers whether the user's provisioning account has package subscriptions that are not
        // terminated. Only a true answer is cached in the session and reused; false is queried
        // again on each call, and any failure answers false, so List does not redirect.
        private bool hasNonTerminatedPackageSubscriptions(string username)
        {
            try
            {
                if (System.Web.HttpContext.Current.Session["HasNonTerminatedPackageSubscriptions"] == null)
                {
                    System.Web.HttpContext.Current.Session.Add("HasNonTerminatedPackageSubscriptions", false);
                }
                var result = (bool)System.Web.HttpContext.Current.Session["HasNonTerminatedPackageSubscriptions"];

                if (System.Web.HttpContext.Current.Session["ProvisioningAccount"] == null)
                {
                    System.Web.HttpContext.Current.Session.Add("ProvisioningAccount", null);
                }

                Account a = AccountController.GetProvisioningAccount(username);
                // A cached true skips the billing call; the query runs only when an account was
                // found and no true answer is stored.
                if (a != null && !result)
                {
                    BillingService billingService = BillingServiceProvider.Instance.GetBillingService(false);
                    // The account Id must parse as a GUID; otherwise the format error is caught
                    // below and false is returned.
                    result = billingService.HasNonTerminatedPackageSubscriptions(new Guid(a.Id));
                    System.Web.HttpContext.Current.Session["HasNonTerminatedPackageSubscriptions"] = result;
                }

                return result;
            }
            catch (FaultException)
            {
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        // Reads the landing flag from a freshly reloaded account on every call, so a flag cleared
        // by SetPassword takes effect at once; the answer is also written to the session.
        private bool showLandingPage(string username)
        {
            try
            {
                if (System.Web.HttpContext.Current.Session["ShowLandingPage"] == null)
                {
                    System.Web.HttpContext.Current.Session.Add("ShowLandingPage", true);
                }

                if (System.Web.HttpContext.Current.Session["ProvisioningAccount"] == null)
                {
                    System.Web.HttpContext.Current.Session.Add("ProvisioningAccount", null);
                }

                // If no account is found and none is cached, reading ShowLandingPage throws a null
                // reference, which the catch turns into false.
                Account a = AccountController.GetProvisioningAccount(username, true);
                var result = a.ShowLandingPage;
                System.Web.HttpContext.Current.Session["ShowLandingPage"] = result;
                return result;
            }
            catch (FaultException)
            {
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        // Decides whether the user's account has provisioned packages, caching only a true answer
        // in the session.
        private bool isProvisioned(string username)
        {
            try
            {
                if (System.Web.HttpContext.Current.Session["IsProvisioned"] == null)
                {
                    System.Web.HttpContext.Current.Session.Add("IsProvisioned", false);
                }
                var result = (bool)System.Web.HttpContext.Current.Session["IsProvisioned"];

                if (System.Web.HttpContext.Current.Session["ProvisioningAccount"] == null)
                {
                    System.Web.HttpContext.Current.Session.Add("ProvisioningAccount", null);
                }

                Account a = AccountController.GetProvisioningAccount(username);
                if (a != null && !result)
                {
                    ICoreApi coreApi = SelmevikServiceChannelManager.GetCoreService(false);
                    ProvisioningPackage[] packages = coreApi.ListPackagesForAccount(a.Number);
                    //we must exclude DomainRegistrationContactPackage from check
                    if (packages != null && packages.Length >= 2 && packages.Any(p => p.Name != "DomainRegistrationContactPackage"))
                    {
                        result = true;
                        System.Web.HttpContext.Current.Session["IsProvisioned"] = result;
                    }
                }

                return result;
            }
            catch (FaultException)
            {
                // Unlike the other helpers, failures answer true here. In List, the redirect then
                // depends only on the landing flag.
                return true;
            }
            catch (Exception)
            {
                return true;
            }
        }

        // Returns the provisioning account for a login, using the session copy unless a reload is
        // forced. Because it reads HttpContext.Current, it only works inside a request that has a
        // session.
        private static Account GetProvisioningAccount(string username, bool forceReload = false)
        {
            Account result = (Account)System.Web.HttpContext.Current.Session["ProvisioningAccount"];

            if (result != null && !forceReload)
            {
                return result;
            }
            else
            {
                BillingService billingService = BillingServiceProvider.Instance.GetBillingService(false);
                Account account = billingService.GetAccountByLogin(username, false);
                // When the lookup finds nothing, the session is left as it was; with forceReload
                // set and an account already cached, the cached account is still returned.
                if (account != null)
                {
                    result = account;
                    System.Web.HttpContext.Current.Session["ProvisioningAccount"] = result;
                }
            }

            return result;
        }

        #region MergeAccount

        // GET page for merging another account's services into the account named in the route.
        [HCPInitialization(Order = 3)]
        [Internationalization(Order = 4)]
        [CompressResponse(Order = 5)]
        [ValidateInput(false)]
        [PluginStuffLoader(Order = 7, BreadCrumbItems = true, PartialItems = true, PluginCssJsFiles = true)]
        [SelmevikProvisioningAuthorize(Operation = "Customers/Write", SkipAccountCheck = true)]
        [AcceptVerbs(HttpVerbs.Get)]
        public ActionResult MergeAccount()
        {
            // The route must carry accountID; without it this line throws.
            ViewData["accountID"] = RouteData.Values["accountID"].ToString();
            ViewData["allowUnpaidInvoiceMerge"] = MergeAccountHelper.FetchPluginParameterFromConfig("allowUnpaidInvoiceMerge");

            BillingService billingService = BillingServiceProvider.Instance.GetBillingService();
            string[] accountStatuses = new[] { "OK", "Unsuspended" };

            int iTotalRecords = 0;
            // Asks for one row only to learn the total count of manageable accounts; the rows
            // themselves are discarded.
            billingService.SearchManagableAccounts(
                out iTotalRecords,
                0,
                1,
                string.Empty,
                accountStatuses,
                new string[] { "Name" },
                "asc",
                false);

            // True when the user manages at least one account in the allowed statuses.
            ViewData["managableAccounts"] = iTotalRecords >= 1 ? true : false;
            ViewData["isMultiPackageEnabled"] = GeneralHelper.IsMultiPackageEnabled();

            string[] validOptions = new string[] { "always", "hide", "show" };
            string optionTransferServicesOnNewPackage = ConfigurationManager.AppSettings["OptionTransferServicesOnNewPackage"] != null ? ConfigurationManager.AppSettings["OptionTransferServicesOnNewPackage"].ToString() : string.Empty;

            // A missing setting, or any value other than the three listed in exactly that case,
            // falls back to "show"; "Hide" becomes "show".
            if (string.IsNullOrEmpty(optionTransferServicesOnNewPackage) || !validOptions.Contains(optionTransferServicesOnNewPackage))
            {
                optionTransferServicesOnNewPackage = "show";
            }
            ViewData["OptionTransferServicesOnNewPackage"] = optionTransferServicesOnNewPackage;

            return View();
        }

        // Data-table endpoint that lists the current account's services that can be merged, one
        // page at a time.
        [SelmevikProvisioningAuthorize(Operation = "Customers/Write", SkipAccountCheck = true)]
        public ActionResult SearchMergeableServices(string iDisplayStart, string iDisplayLength, string sEcho)
        {
            string accountNumber = RouteData.Values["accountID"].ToString();
            // Missing paging values default to start 0 and length 10.
            iDisplayStart = string.IsNullOrEmpty(iDisplayStart) ? "0" : iDisplayStart;
            iDisplayLength = string.IsNullOrEmpty(iDisplayLength) ? "10" : iDisplayLength;

            try
            {
                ICoreApi coreApi = SelmevikServiceChannelManager.GetCoreService();

                long totalCount = 0;
                // Start 30 with length 10 gives page 3.
                int pageno = Convert.ToInt32(iDisplayStart) / Convert.ToInt32(iDisplayLength);
                int pagesize = Convert.ToInt32(iDisplayLength);

                List<MergeableServiceConfig> groupServices = MergeAccountHelper.GetMergeableServices();
                string dbPackageGroupId = PackageSelectHelper.GetSelectedPackageGroupId(RouteData.Values);
                // Returns one page of services for the route account and selected package group,
                // and fills totalCount through ref.
                List<ProvisioningService> displayServices = MergeAccountHelper.GetServicesForDisplay(accountNumber, dbPackageGroupId, groupServices, pageno, pagesize, coreApi, ref totalCount);

                var result = new { sEcho = sEcho, iTotalRecords = 0, iTotalDisplayRecords = 0, aaData = new List<string[]>() };

                if (displayServices == null || !displayServices.Any())
                {
                    return Json(result, JsonRequestBehavior.AllowGet);
                }

                List<string[]> serviceList = new List<string[]>();

                // Subscriptions of the selected package group, used below to look up unpaid
                // invoices for each service.
                Subscription[] activeSubscriptions = SubscriptionHelper.GetSubscriptionsForAccount(accountNumber, "PackageGroupId", dbPackageGroupId, null);

                foreach (ProvisioningService service in displayServices)
                {
                    string serviceName = service.name;
                    string serviceId = service.logicalId;
                    // The first configured entry with the same service name; this can be null and
                    // is passed on as is.
                    var matchingGroupService = groupServices.Where(m => m.ServiceName == service.name).FirstOrDefault();
                    string propertyName = string.Empty;
                    string propertyValue = string.Empty;
                    GeneralHelper.GetMergeableServiceProperty(matchingGroupService, service, out propertyName, out propertyValue, coreApi);

                    string serviceData = string.Format("{0}|{1}", propertyName, propertyValue);
                    string unpaidInvoice = SubscriptionHelper.HasServiceUnpaidInvoice(activeSubscriptions, serviceId, propertyValue).ToString();
                    // Each row holds "serviceId,unpaid", then "propertyName|propertyValue", the
                    // service name, and the unpaid value again, all as strings.
                    serviceList.Add(new string[] { string.Format("{0},{1}", serviceId, unpaidInvoice), serviceData, serviceName, unpaidInvoice });
                }

                // iTotalRecords is the row count on this page and iTotalDisplayRecords is the
                // helper's total: 25 services at page size 10 give 10 and 25.
                result = new { sEcho = sEcho, iTotalRecords = serviceList.Count, iTotalDisplayRecords = (int)totalCount, aaData = serviceList };

                return Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                // Any failure is logged and an empty reply is returned with the echo value.
                ActionTrail.HostingControlPanelLogger.LogHostingControlPanelException(ex);
                var result = new { sEcho = sEcho, iTotalRecords = 0, iTotalDisplayRecords = 0, aaData = new string[0][] };
                return Json(result, JsonRequestBehavior.AllowGet);
            }
        }

        // Checks the credentials of the account whose services are to be merged; the request needs
        // POST and an anti-forgery token.
        [SelmevikProvisioningAuthorize(Operation = "Customers/Read", SkipAccountCheck = true)]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult ValidateUser(string account, string username, string password)
        {
            try
            {
                // The key uses the lowercased account name, so "ABC" and "abc" share the entry
                // "merge_account:abc". A null account throws here and the action answers false.
                string cacheKey = string.Format("merge_account:{0}", account.ToLower());
                CacheItem item = new CacheItem(cacheKey, 0);

                return Json(MergeAccountHelper.ValidateUser(account, username, password, item), JsonRequestBehavior.AllowGet);
            }
            catch (SelmevikServerSideValidationException selmevikException)
            {
                // This exception type is logged as too many attempts, together with the route
                // account and the target account.
                GeneralHelper.LogTooManyAttempts(selmevikException, RouteData.Values["accountID"].ToString(), account);
                return Json(false, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                ActionTrail.HostingControlPanelLogger.LogHostingControlPanelException(ex);
                return Json(false, JsonRequestBehavior.AllowGet);
            }
        }

        // Moves the listed services from the current account into the given account after
        // validating that account's credentials. In these replies, status true carries an error
        // title and message, while status false carries back the submitted services string.
        [SelmevikProvisioningAuthorize(Operation = "Services/Write", SkipAccountCheck = true)]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult MergeServices(string account, string username, string password, string services, string packageData)
        {
            // Read outside the try block, so a missing accountID throws instead of producing a
            // JSON error.
            string accountNumber = RouteData.Values["accountID"].ToString();
            IMergeAccountHookExtra mergeAccountHookExtra = null;
            ICoreApi cApi = null;
            ISelmevikBillingApi bApi = null;
            MergeServicesArgs parameters = null;

            try
            {
                // "a,b" gives ["a","b"]; a null services value throws and ends in the
                // internal-error reply.
                string[] serviceArray = services.Split(new char[] { ',' });

                //check if the user has authenticated
                string cacheKey = string.Format("merge_account:{0}", account.ToLower());
                CacheItem item = new CacheItem(cacheKey, 0);
                // Credentials are validated again here rather than relying on an earlier
                // ValidateUser call.
                if (serviceArray == null ||
                    !serviceArray.Any() ||
                    !MergeAccountHelper.ValidateUser(account, username, password, item))
                {
                    return Json(new { status = true, Title = LocalizationHelpers.LocalResource(this, "MergeAccount", "InternalError"), Message = LocalizationHelpers.LocalResource(this, "MergeAccount", "InternalErrorMessage") }, JsonRequestBehavior.AllowGet);
                }

                //catch of same account merge
                if (accountNumber.ToLower().Equals(account.ToLower()))
                {
                    // Names are compared case-insensitively, so "Acc1" and "acc1" are the same
                    // account.
                    return Json(new { status = true, Title = LocalizationHelpers.LocalResource(this, "MergeAccount", "SameAccountErrTitle"), Message = LocalizationHelpers.LocalResource(this, "MergeAccount", "SameAccountErr") }, JsonRequestBehavior.AllowGet);
                }

                // packageData has the form "option|friendlyId" and is read only when multiple
                // packages are enabled. "existing|P-12" gives option "existing" and id "P-12";
                // "new" gives the option alone; with three or more parts only the option is kept.
                string[] packageSplit = new string[2];
                string packageOption = string.Empty;
                string packageFriendlyId = string.Empty;
                if (GeneralHelper.IsMultiPackageEnabled() && !string.IsNullOrEmpty(packageData))
                {
                    packageSplit = packageData.Split(new char[] { '|' });
                    packageOption = packageSplit[0];
                    if (packageSplit.Length == 2)
                    {
                        packageFriendlyId = packageSplit[1];
                    }
                }

                //get package to bind the service on
                string targetPackageId = SubscriptionHelper.GetPackageToBindServicesOn(accountNumber, account, packageOption, packageFriendlyId,  new Dictionary<string, string>{
                    { "CreatedByMergeAccount", "true" }
                });

                // When the hook is configured, it gets fresh core and billing channels and one
                // argument object that both hook calls share.
                if (GeneralHelper.ShouldUseMergeAccountHookExtra())
                {
                    mergeAccountHookExtra = GeneralHelper.GetMergeAccountHook<Selmevik.Web.Plugin.Accounts.Interfaces.IMergeAccountHookExtra>();

                    cApi = SelmevikServiceChannelManager.GetCoreService(false);
                    bApi = SelmevikServiceChannelManager.GetBilingService(false);

                    parameters = new MergeServicesArgs(accountNumber, account, targetPackageId, serviceArray, cApi, bApi);
                }

                if (mergeAccountHookExtra != null && mergeAccountHookExtra != null)
                {
                    // The pre-merge hook can stop the merge; the reply then has the success shape
                    // even though no service was moved.
                    mergeAccountHookExtra.PreMergeServices(parameters);
                    if (parameters.StopExecution)
                    {
                        return Json(new { status = false, Service = services }, JsonRequestBehavior.AllowGet);
                    }
                }

                //for each service to merge
                foreach (string serviceToMerge in serviceArray)
                {
                    //merge service
                    MergeAccountHelper.MergeService(serviceToMerge, accountNumber, account, targetPackageId);
                }

                // Runs only after every service was merged. If a merge throws partway, the earlier
                // merges remain, this hook is skipped and the error reply is sent.
                if (mergeAccountHookExtra != null && mergeAccountHookExtra != null)
                {
                    mergeAccountHookExtra.PostMergeServices(parameters);
                }
            }
            catch (SelmevikServerSideValidationException selmevikException)
            {
                GeneralHelper.LogTooManyAttempts(selmevikException, accountNumber, account);
                return Json(new { status = true, Title = LocalizationHelpers.LocalResource(this, "MergeAccount", "InternalError"), Message = LocalizationHelpers.LocalResource(this, "MergeAccount", "InternalErrorMessage") }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                ActionTrail.HostingControlPanelLogger.LogHostingControlPanelException(ex);
                return Json(new { status = true, Title = LocalizationHelpers.LocalResource(this, "MergeAccount", "InternalError"), Message = LocalizationHelpers.LocalResource(this, "MergeAccount", "InternalErrorMessage") }, JsonRequestBehavior.AllowGet);
            }

            // Success reply echoing the submitted services string.
            return Json(new { status = false, Service = services }, JsonRequestBehavior.AllowGet);
        }

        // Returns the helper's result for the route account as JSON; any failure answers false.
        [SelmevikProvisioningAuthorize(Operation = "Customers/Read", SkipAccountCheck = true)]
        public ActionResult IsAccountEmpty()
        {
            bool foundNegativeResult = false;

            try
            {
                string account = RouteData.Values["accountID"].ToString();
                foundNegativeResult = MergeAccountHelper.IsAccountEmpty(account);
            }
            catch (Exception ex)
            {
                ActionTrail.HostingControlPanelLogger.LogHostingControlPanelException(ex);
            }

            return Json(foundNegativeResult, JsonRequestBehavior.AllowGet);
        }

        // Terminates the route account, but only when the helper reports it empty; the reply is
        // true only after termination succeeds.
        [SelmevikProvisioningAuthorize(Operation = "Customers/Write", SkipAccountCheck = true)]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult TerminateAccount()
        {
            bool terminateResult = false;

            try
            {
                string account = RouteData.Values["accountID"].ToString();

                if (MergeAccountHelper.IsAccountEmpty(account))
                {
                    var bApi = SelmevikServiceChannelManager.GetBilingService(false);
                    // The account is found by name; if the lookup returns null, the next line
                    // throws and the reply is false.
                    var acc = bApi.GetAccountByName(account);
                    bApi.TerminateAccount(acc.Id, "Account terminated from HCP by user since no remaining services exists.");
                    terminateResult = true;
                }
            }
            catch (Exception ex)
            {
                ActionTrail.HostingControlPanelLogger.LogHostingControlPanelException(ex);
                terminateResult = false;
            }

            return Json(terminateResult, JsonRequestBehavior.AllowGet);
        }

        // Checks whether the services chosen for transfer carry mail, database or web content
        // before a merge.
        [SelmevikProvisioningAuthorize(Operation = "Services/Read", SkipAccountCheck = true)]
        public JsonResult CheckContent(string services)
        {
            object jsonData = new { status = false, isContentFound = false, message = string.Empty };

            try
            {
                ICoreApi coreApi = SelmevikServiceChannelManager.GetCoreService(false);

                string[] serviceArray = services.Split(new char[] { ',' });
                string accountNumber = RouteData.Values["accountID"].ToString();

                bool hasMailAccounts = false;
                bool hasDatabase = false;
                bool hasWebContent = false;
                bool canTransferDomainAlias = false;
                // The helper sets all four flags through ref.
                GeneralHelper.CheckServicesForTransfer(serviceArray, accountNumber, ref hasMailAccounts, ref hasWebContent, ref hasDatabase, ref canTransferDomainAlias, coreApi);

                // If domain aliases cannot be transferred, the check fails with the internal-error
                // message.
                if (!canTransferDomainAlias)
                {
                    jsonData = new { status = false, isContentFound = false, message = LocalizationHelpers.LocalResource(this, "MergeAccount", "InternalErrorMessage") };
                    return Json(jsonData, JsonRequestBehavior.AllowGet);
                }

                bool isContentFound = hasMailAccounts || hasDatabase || hasWebContent || false;
                // status true means the check completed; isContentFound is true when any of the
                // three content flags was set.
                jsonData = new { status = true, isContentFound = isContentFound, message = string.Empty };
            }
            catch (Exception ex)
            {
                ActionTrail.HostingControlPanelLogger.LogHostingControlPanelException(ex);
                jsonData = new { status = false, isContentFound = false, message = LocalizationHelpers.LocalResource(this, "MergeAccount", "InternalErrorMessage") };
            }

            return Json(jsonData, JsonRequestBehavior.AllowGet);
        }

        // Lists the target account's package subscriptions as a data table, after validating that
        // account's credentials.
        [SelmevikProvisioningAuthorize(Operation = "Services/Read", SkipAccountCheck = true)]
        [ValidateAntiForgeryToken]
        public JsonResult GetExistingPackages(string sSearch, string iDisplayStart, string iDisplayLength, string sEcho, string iSortCol_0, string targetAccount, string username, string password)
        {
            iDisplayStart = string.IsNullOrEmpty(iDisplayStart) ? "0" : iDisplayStart;
            // Missing paging values default to start 0 and length 3.
            iDisplayLength = string.IsNullOrEmpty(iDisplayLength) ? "3" : iDisplayLength;

            var result = new { sEcho = sEcho, iTotalRecords = 0, iTotalDisplayRecords = 0, aaData = new string[0][] };
            // An empty target returns the empty reply before any credential or billing call.
            if (string.IsNullOrEmpty(targetAccount))
            {
                return Json(result, JsonRequestBehavior.AllowGet);
            }

            // Parsed outside the try block, so non-numeric values or a length of "0" throw instead
            // of returning JSON.
            int pageno = Convert.ToInt32(iDisplayStart) / Convert.ToInt32(iDisplayLength);
            int pagesize = Convert.ToInt32(iDisplayLength);

            try
            {
                string cacheKey = string.Format("merge_account:{0}", targetAccount.ToLower());
                CacheItem item = new CacheItem(cacheKey, 0);
                if (!MergeAccountHelper.ValidateUser(targetAccount, username, password, item))
                {
                    return Json(result, JsonRequestBehavior.AllowGet);
                }

                ISelmevikBillingApi bApi = SelmevikServiceChannelManager.GetBilingService(false);

                var targetAccountObj = bApi.GetAccountByName(targetAccount);
                string[] accountStatuses = new[] { "OK", "Unsuspended" };

                // All matching subscriptions are fetched and paged in memory: 7 subscriptions with
                // start 3 and length 3 give page 1, which is items 4 to 6.
                List<Subscription> subscriptions = bApi.GetPackageSubscriptions(targetAccountObj, accountStatuses, null).ToList();
                List<Subscription> filteredSubscriptions = subscriptions.Skip(pageno * pagesize).Take(pagesize).ToList();

                // Both totals are the full subscription count, while the rows cover only the
                // current page.
                result = new { sEcho = sEcho, iTotalRecords = subscriptions.Count, iTotalDisplayRecords = subscriptions.Count, aaData = new string[filteredSubscriptions.Count][] };

                for (int counter = 0; counter < filteredSubscriptions.Count; counter++)
                {
                    // Each row has two columns: the subscription's friendly id and its item name.
                    result.aaData[counter] = new string[2];
                    result.aaData[counter][0] = filteredSubscriptions[counter].FriendlyId;
                    result.aaData[counter][1] = filteredSubscriptions[counter].ItemName;
                }
            }
            catch (SelmevikServerSideValidationException selmevikException)
            {
                // Too many attempts are logged against the route account and the target account,
                // and the reply so far is returned.
                GeneralHelper.LogTooManyAttempts(selmevikException, RouteData.Values["accountID"].ToString(), targetAccount);
                return Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                ActionTrail.HostingControlPanelLogger.LogHostingControlPanelException(ex);
            }

            // After a general failure, the reply is either the default one or the sized array
            // filled up to the point of failure.
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        #endregion
    }

#endregion
}
