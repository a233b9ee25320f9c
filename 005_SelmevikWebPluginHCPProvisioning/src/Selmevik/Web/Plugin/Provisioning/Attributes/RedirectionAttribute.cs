/*
 * Authorization filter that sends a signed-in user to the Confirmation area's PersonalInformation
 * action when ConfirmationHelper.ShouldRedirect says so. The decision is cached in session per
 * user name, so it is computed once per session. Actions or controllers marked with
 * SkipRedirection are left alone. Any exception raised during the check is logged and swallowed,
 * so the request goes on without a redirect.
 */
using System;
using Selmevik.Web.Plugin.HCP.Provisioning.Helpers.ActionTrail;
using System.Web;
using System.Web.Mvc;
using Selmevik.Web.Plugin.Confirmation.Helpers;
using Selmevik.Web.Plugin.HCP.Billing.Interface;
using Selmevik.Web.Plugin.HCP.Provisioning.Helpers;
using System.Web.Routing;

namespace Selmevik.Web.Plugin.Provisioning.Attributes
{
    public class RedirectionAttribute : AuthorizeAttribute
    {
        public override void OnAuthorization(AuthorizationContext filterContext)
        {
            if (!ConfirmationHelper.VerifyFilterContext(filterContext))
            {
                return;
            }
            // Both the action and its controller are checked, inherited attributes included, so
            // marking either one opts out.
            if (filterContext.ActionDescriptor.IsDefined(typeof(SkipRedirection), true) || filterContext.ActionDescriptor.ControllerDescriptor.IsDefined(typeof(SkipRedirection), true))
            {
                return;
            }
            try
            {
                Account account = null;
                // The key is built from the identity name, e.g. user "bob" gives
                // "bob_ShouldRedirect".
                var sessionKey = filterContext.HttpContext.User.Identity.Name + "_ShouldRedirect";
               
                if (HttpContext.Current.Session[sessionKey] == null)
                {
                    account = GetLoggedUserDetails(filterContext);
                    Guid parentAccountID = new Guid(account.ParentAccountId);
                    Guid userAccountID = new Guid(account.Id);

                    HttpContext.Current.Session[sessionKey] = ConfirmationHelper.ShouldRedirect(filterContext, parentAccountID, userAccountID);
                }

                // The cast expects the cached value to be a bool.
                var shouldRedirect = (bool)HttpContext.Current.Session[sessionKey];

                if (shouldRedirect)
                {
                    // The account is loaded above only on a cache miss, so later requests fetch it
                    // here, and only when a redirect is needed.
                    if (account == null)
                    {
                        account = GetLoggedUserDetails(filterContext);
                    }

                    // The account Number is passed as the "email" route value.
                    filterContext.Result = new RedirectToRouteResult(
                           new RouteValueDictionary {
                        { "action"     , "PersonalInformation"},
                        { "controller", "Confirmation" },
                        { "area" , "Confirmation" },
                        { "email" , account.Number} });
                }
            }
            catch (Exception ex)
            {
                HostingControlPanelLogger.LogHostingControlPanelException(ex);
            }
        }

        /// <summary>
        /// Wraps the current controller in AccountData and returns its LoggedUserDetails; the cast
        /// throws if the controller is not a Controller.
        /// </summary>
        public static Account GetLoggedUserDetails(AuthorizationContext filterContext)
        {
            if (filterContext == null)
            {
                throw new ArgumentNullException("filterContext");
            }

            var accountData = new AccountData((Controller)filterContext.Controller, false);
            var loggedUser = accountData.LoggedUserDetails;

            return loggedUser;
        }
    }

    /// <summary>
    /// Marker attribute checked by RedirectionAttribute on actions and controllers.
    /// </summary>
    public class SkipRedirection : System.Attribute
    {
    }
}
