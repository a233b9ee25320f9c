/*
 * Prepares session state before MVC controller actions run. On each filtered action it loads the
 * configured service definitions into session once, switches the session's current account when
 * the route names a different one, and stores the authenticated user's language and culture.
 * Switching the account means looking it up through the core API and clearing cached values that
 * depend on the account. All of this state lives in session keys, so what one request writes is
 * what the next request's checks find.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Configuration;
using System.Threading;
using System.Xml.Serialization;
using System.IO;
using System.Web;
using System.Web.Mvc;

using Selmevik.Web.Plugin.ServiceReferences;
using Selmevik.Web.Base.Configs;
using Selmevik.Web.Base.Helpers.General;
using Selmevik.Web.Plugin.HCP.Provisioning.Helpers;

namespace Selmevik.Web.Plugin.HCP.Provisioning.ActionFilterAttributes
{
    /// <summary>
    /// Applied as an attribute on controllers or actions. Its work happens in OnActionExecuting, so
    /// the session is ready before the action body runs.
    /// </summary>
    public class HCPInitializationAttribute : ActionFilterAttribute
    {
        /// <summary>
        /// When true, only the language step runs. Service loading, account switching and the
        /// sessionTimeout view value are all skipped.
        /// </summary>
        public bool LoadUserLanguageOnly { get; set; }

        /// <summary>
        /// Runs in this order: service cache, account switch, language. The language step comes
        /// after the account switch, so language lookup sees the account already chosen for this
        /// request.
        /// </summary>
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            // Language-only mode still calls the base filter before returning, so the base
            // behaviour runs on both paths.
            if (LoadUserLanguageOnly)
            {
                LoadUserLanguageIntoSession(filterContext);
                base.OnActionExecuting(filterContext);
                return;
            }

            // Runs first so the service definitions are in session before any later step or the
            // action itself runs.
            LoadSelmevikServicesIntoSession();
            RefreshStatisticsIfNeeded(filterContext);
            LoadUserLanguageIntoSession(filterContext);

            // Exposes the session timeout to the view as ViewData["sessionTimeout"].
            filterContext.Controller.ViewData["sessionTimeout"] = filterContext.HttpContext.Session.Timeout;
            base.OnActionExecuting(filterContext);
        }

        /// <summary>
        /// Builds the service map only when the session key is empty. Later requests in the same
        /// session reuse the stored dictionary and do not read the configuration again.
        /// </summary>
        private void LoadSelmevikServicesIntoSession()
        {
            if (System.Web.HttpContext.Current.Session["SelmevikServicesFromWebConfig"] == null)
            {
                System.Web.HttpContext.Current.Session["SelmevikServicesFromWebConfig"] = fetchSelmevikServicesFromWebConfig();
            }

        }
        /// <summary>
        /// Decides whether the route's accountID differs from the session's current account. If it
        /// does, the method looks the account up, stores it as the current account, and clears
        /// account-dependent session values.
        /// </summary>
        private void RefreshStatisticsIfNeeded(ActionExecutingContext filterContext)
        {
            bool needsToRefresh = false;
            // Starts true only if the session already holds an account. Otherwise it becomes true
            // only after a successful lookup further down.
            bool sessionIsChanged = System.Web.HttpContext.Current.Session["currentSessionAccount"] != null;

            // Need to recalculate statistics if user is clicked on acountList:
            // New AccountID is set in filterContext routing data
            // And is different from the one in session
            if ((filterContext.RouteData.Values.Any(value => (value.Key.ToLower() == "accountid"))) &&
                ((System.Web.HttpContext.Current.Session["currentSessionAccount"] == null)
                    || (System.Web.HttpContext.Current.Session["currentSessionAccount"].ToString() != filterContext.RouteData.Values["accountID"].ToString()))
                )
            {
                // Example: the session holds "A1" and the route carries accountID "B2", so a
                // refresh is wanted. When the route matches the session value, nothing below
                // happens.
                needsToRefresh = true;
            }
            // Also need to set the session account if none is set yet or the route account differs from it
            if (
                    !((System.Web.HttpContext.Current.Session["currentSessionAccount"] != null)
                        && (System.Web.HttpContext.Current.Session["currentSessionAccount"].ToString() != String.Empty))
                 || (
                        (filterContext.RouteData.Values.Any(value => (value.Key.ToLower() == "accountid")))
                        && ((System.Web.HttpContext.Current.Session["currentSessionAccount"] == null)
                            || (System.Web.HttpContext.Current.Session["currentSessionAccount"].ToString() != filterContext.RouteData.Values["accountID"].ToString())
                           )
                    )
               )
            {
                // Reached when the session has no account, or the route account differs from it.
                // Without a non-empty accountID in the route there is nothing to switch to, so the
                // refresh is cancelled.
                if ((filterContext.RouteData.Values.Any(value => (value.Key.ToLower() == "accountid"))) && (!String.IsNullOrEmpty(filterContext.RouteData.Values["accountID"].ToString())))
                {

                    try
                    {
                        Selmevik.Web.Plugin.ServiceReferences.CoreAPI.ICoreApi Core = Selmevik.Web.Plugin.ServiceReferences.SelmevikServiceChannelManager.GetCoreService();
                        // Asks the core API for the account. A null result or an empty AccountId
                        // counts as not found.
                        Selmevik.Web.Plugin.ServiceReferences.CoreAPI.ProvisioningAccount hostingAccountObj = Core.GetAccount(filterContext.RouteData.Values["accountID"].ToString());

                        if ((hostingAccountObj != null) && (!String.IsNullOrEmpty(hostingAccountObj.AccountId)))
                        {
                            if ((filterContext.RouteData.Values["accountID"] != null) && (!(String.IsNullOrEmpty(filterContext.RouteData.Values["accountID"].ToString()))))
                            {
                                // Caches each account's ProvisioningDescription once per session,
                                // keyed by account ID. The dictionary is created lazily on first
                                // use, and an entry already present is left unchanged.
                                if ((System.Web.HttpContext.Current.Session["ProvisioningDescriptionID"] == null) || (((Dictionary<string, string>)System.Web.HttpContext.Current.Session["ProvisioningDescriptionID"]).ContainsKey(filterContext.RouteData.Values["accountID"].ToString()) == false))
                                {
                                    if (System.Web.HttpContext.Current.Session["ProvisioningDescriptionID"] == null)
                                    {
                                        System.Web.HttpContext.Current.Session["ProvisioningDescriptionID"] = new Dictionary<string, string>();
                                    }

                                    ((Dictionary<string, string>)System.Web.HttpContext.Current.Session["ProvisioningDescriptionID"])[filterContext.RouteData.Values["accountID"].ToString()] = hostingAccountObj.ProvisioningDescription;
                                }
                            }

                            // The route account becomes the session's current account only after
                            // the lookup succeeded.
                            System.Web.HttpContext.Current.Session["currentSessionAccount"] = filterContext.RouteData.Values["accountID"].ToString();
                            sessionIsChanged = true;
                        }
                        else
                        {
                            // When the account is not found, the session account and caches stay
                            // as they were.
                            needsToRefresh = false;
                        }
                    }
                    catch (Exception exc)
                    {
                        Helpers.ActionTrail.HostingControlPanelLogger.LogHostingControlPanelException(exc);

                        // A failed lookup is logged and not rethrown, so the action still runs
                        // with the previous session account.
                        needsToRefresh = false;
                    }
                }
                else
                {
                    needsToRefresh = false;
                }
            }

            // needsToRefresh can only still be true here after a successful lookup, and that
            // lookup also sets sessionIsChanged. So in effect the caches are cleared exactly when
            // the account was switched.
            if (needsToRefresh && sessionIsChanged)
            {
                // Session keys holding values computed for the previous account. Setting them to
                // null lets them be rebuilt for the new account.
                List<string> sessionVarsToRecalculate = new List<string>() {
                                "MeterStats",
                                "MeterStatsNumbers",
                                "LastDomainUsed",
                                "AvailablePackages",
                                "ApplicationParametersDict",
                                "ApplicationDashboardDict",
                                "PopulatedInstallationParams",

                                "AccountData"
                                };
                foreach (var sessionVar in sessionVarsToRecalculate)
                {
                    if (System.Web.HttpContext.Current.Session[sessionVar] != null)
                    {
                        System.Web.HttpContext.Current.Session[sessionVar] = null;
                    }
                }
            }
        }
        /// <summary>
        /// Stores the logged-in user's default language as a SelmevikCultureInfo under
        /// SessionAccountLanguages. Every error is logged and swallowed, so a failure never blocks
        /// the action.
        /// </summary>
        private void LoadUserLanguageIntoSession(ActionExecutingContext filterContext)
        {
            try
            {
                // Works only for authenticated users whose session has no usable language entry
                // yet. A value of another type makes the cast throw, and the outer catch logs it.
                if ((filterContext.HttpContext.User.Identity.IsAuthenticated) && ((filterContext.HttpContext.Session == null || filterContext.HttpContext.Session["SessionAccountLanguages"] == null) || ((SelmevikCultureInfo)filterContext.HttpContext.Session["SessionAccountLanguages"] == null)))
                {
                    // The final false argument is passed to AccountData's constructor as given.
                    AccountData accountData = new AccountData(filterContext.RequestContext.HttpContext.Session, filterContext.RouteData, filterContext.RequestContext.HttpContext.User.Identity.Name, false);

                    Selmevik.Web.Plugin.HCP.Billing.Interface.Language loggedUserLanguage = null;
                    try
                    {
                        // An error while reading the user's details is logged, and the language
                        // stays null, so nothing is stored and the lookup is tried again on the
                        // next request.
                        loggedUserLanguage = accountData.LoggedUserDetails.DefaultLanguage;
                    }
                    catch (Exception exc)
                    {
                        Helpers.ActionTrail.HostingControlPanelLogger.LogHostingControlPanelException(exc);
                    }
                    // Nothing is stored when the session is null or no language was found.
                    if (loggedUserLanguage != null && filterContext.HttpContext.Session!=null)
                    {
                        filterContext.HttpContext.Session["SessionAccountLanguages"] = new SelmevikCultureInfo
                        {
                            Language = loggedUserLanguage.IsoName,
                            Culture = loggedUserLanguage.Culture
                        };
                    }
                }
            }
            catch (Exception exc)
            {
                Helpers.ActionTrail.HostingControlPanelLogger.LogHostingControlPanelException(exc);
            }
        }

        /// <summary>
        /// Turns the configured services into one entry per service and provisioning description,
        /// keyed by description ID and service name. Each entry carries the trimmed area,
        /// controller and action, the service name and path, and the properties that apply to that
        /// description.
        /// </summary>
        private Dictionary<SessionSelmevikServiceKey, SessionSelmevikService> fetchSelmevikServicesFromWebConfig()
        {
            Dictionary<SessionSelmevikServiceKey, SessionSelmevikService> retVal = new Dictionary<SessionSelmevikServiceKey, SessionSelmevikService>();
            // Configuration values may carry XML indentation and line breaks, so every value taken
            // from it is trimmed of tabs, spaces, CR and LF.
            char[] trimmingChars = { '\t', ' ', '\r', '\n' };
            foreach (SelmevikService service in SelmevikServicesConfig.Instance.SelmevikServicesList)
            {
                foreach (SelmevikServiceProvisioningDescription descriptionNode in service.SelmevikServiceProvisioningDescriptionList)
                {
                    SessionSelmevikService serviceToAdd = new SessionSelmevikService();
                    serviceToAdd.GlobalAreaName = service.Area.Trim(trimmingChars);
                    serviceToAdd.GlobalActionName = service.Action.Trim(trimmingChars);
                    serviceToAdd.GlobalControllerName = service.Controller.Trim(trimmingChars);
                    // The entry's ServiceName comes from the description node, while the key below
                    // uses the service's own Name.
                    serviceToAdd.ServiceName = descriptionNode.ServiceName.Trim(trimmingChars);
                    serviceToAdd.Path = descriptionNode.Path.Trim(trimmingChars);
                    // Maps each property name to the property name that applies to this
                    // description.
                    Dictionary<string, string> properties = new Dictionary<string, string>();
                    foreach (SelmevikServiceProperty servicePropertyNode in service.SelmevikServicePropertiesList)
                    {
                        foreach (SelmevikServicePropertyProvisioningDescription propertyNode in servicePropertyNode)
                        {
                            // A property entry for this exact description ID, compared
                            // case-insensitively, always wins and overwrites any global value
                            // already added.
                            if (String.Compare(propertyNode.ProvisioningDescriptionID.ToLower(), descriptionNode.ProvisionDescriptionID.ToLower()) == 0)
                            {
                                if (properties.Any(fprop => fprop.Key == servicePropertyNode.Name.Trim(trimmingChars)))
                                {
                                    properties[servicePropertyNode.Name.Trim(trimmingChars)] = propertyNode.PropertyName.Trim(trimmingChars);
                                }
                                else
                                {
                                    properties.Add(servicePropertyNode.Name.Trim(trimmingChars), propertyNode.PropertyName.Trim(trimmingChars));
                                }
                            }
                            else if (String.Compare(propertyNode.ProvisioningDescriptionID, "ProvisioningDescriptionGlobal") == 0)
                            {
                                // A global entry only fills a gap. Example: a property Quota with
                                // a global entry "q_global" and a PD1 entry "q_pd1" yields "q_pd1"
                                // for PD1 and "q_global" for PD2, whatever the order of the
                                // entries.
                                if (!properties.Any(fprop => fprop.Key == servicePropertyNode.Name.Trim(trimmingChars)))
                                {
                                    properties.Add(servicePropertyNode.Name.Trim(trimmingChars), propertyNode.PropertyName.Trim(trimmingChars));
                                }
                            }
                        }
                    }
                    serviceToAdd.ServiceProperties = properties;
                    // Dictionary.Add throws ArgumentException if an equal key is already present.
                    // The equality of SessionSelmevikServiceKey decides what counts as a
                    // duplicate.
                    retVal.Add(new SessionSelmevikServiceKey { ProvisioningDescriptionID = descriptionNode.ProvisionDescriptionID.Trim(trimmingChars), ServiceName = service.Name.Trim(trimmingChars) }, serviceToAdd);
                }
            }

            return retVal;

        }
    }
}
