/*
 * Hooks the ASP.NET application and session events for the hosting control panel web app, on top
 * of a base handler from the shared web library. Each request passes through BeginRequest (cache
 * headers, a reset path for empty FedAuth cookies, reseller domain rewrite), then
 * AcquireRequestState (which hosting package a multi-package account has selected), then
 * PreRequestHandlerExecute (idle timeout from the SelmevikGui cookie, cookieless session blocking,
 * theme choice, session cleanup by referer). Session_Start sets the first theme and subscribes to
 * token receipt, so that expired federated tokens lead to a sign-out at the identity provider.
 * State moves between these steps through session keys, application-state settings and per-account
 * cookies, many of which are read once and then expired. Application_Error logs each unhandled
 * exception it receives and turns it into a redirect.
 */
using Selmevik.Web.Base.Configs;
using Selmevik.Web.Base.Helpers.General;
using Selmevik.Web.Plugin.HCP.Provisioning.Helpers.ActionTrail;
using Selmevik.Web.Plugin.Validation.ValidationAttributes;
using Microsoft.IdentityModel.Configuration;
using Microsoft.IdentityModel.Protocols.WSFederation;
using Microsoft.IdentityModel.Web.Configuration;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IdentityModel.Tokens;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Selmevik.Common;
using Selmevik.Web.Plugin.HCP.Provisioning.Helpers;

namespace Selmevik.Web.Plugin.HCP.Provisioning
{
	/// <summary>
	/// The event overrides here replace those of GlobalEventsDefaultHandler; only Application_Start
	/// calls its base event, and BeginRequest calls the base RewriteResellerDomainSettings helper.
	/// </summary>
	public class GlobalEventsHandler : Selmevik.Web.Base.Helpers.General.GlobalEventsDefaultHandler
	{
		/// <summary>
		/// Runs for an exception that no request code caught. The current ExecutionContext is
		/// disposed first. The exception is then logged with its message and stack trace, and its
		/// type decides where the browser is redirected.
		/// </summary>
		public override void Application_Error(object sender, EventArgs e)
        {
            if (Selmevik.Common.ExecutionContext.Current != null)
            {
                Selmevik.Common.ExecutionContext.Current.Dispose();
            }

            Exception exc = HttpContext.Current.Server.GetLastError();
            string message = string.Format("Caught Unhandled Selmevik Hosting Control Panel exception: \r\n {0}", exc.Message + "\r\n" + exc.StackTrace);

            Helpers.ActionTrail.HostingControlPanelLogger.LogHostingControlPanelException(exc, message);

            if (exc is HttpException)
            {
                HttpContext.Current.Server.ClearError();

                // HTTP errors have their error state cleared and are mapped by status: 401 goes to
                // Error/NotEnoughPrivileges, 404 to Error/NotFound, and any other code, such as
                // 403 or 500, to Error/Unknown.
                switch (((HttpException)exc).GetHttpCode())
                {
                    case 401:
                        HttpContext.Current.Response.Redirect("~/Error/NotEnoughPrivileges");
                        break;
                    case 404:
                        HttpContext.Current.Response.Redirect("~/Error/NotFound");
                        break;
                    default:
                        HttpContext.Current.Response.Redirect("~/Error/Unknown");
                        break;
                }
            }
            else if (exc is SecurityTokenException)
            {
                // A session token that fails validation is dropped by deleting the cookie
                // handler's cookie and the session token cookie. The browser is then sent back to
                // the URL it asked for, which now arrives with no session token. Unlike the other
                // branches, this one does not clear the server error.
                Microsoft.IdentityModel.Web.FederatedAuthentication.SessionAuthenticationModule.CookieHandler.Delete();
                Microsoft.IdentityModel.Web.FederatedAuthentication.SessionAuthenticationModule.DeleteSessionTokenCookie();

                HttpContext.Current.Response.Redirect(((HttpApplication)sender).Context.Request.Url.ToString());
            }
            else
            {
                // Any other exception type clears the error and lands on Error/Unknown, the same
                // page as an unlisted HTTP status.
                HttpContext.Current.Server.ClearError();
                HttpContext.Current.Response.Redirect("~/Error/Unknown");
            }
        }

		/// <summary>
		/// Algorithm: Check AtomiGui cookie value. If cookie exists and TimeStamp of the cookie + Session timeout
		/// is less then UTC.NOW, logoff user and redirect him on SingOut action, else refresh session cookie and continue
		/// </summary>
		public override void Application_PreRequestHandlerExecute(object sender, EventArgs e)
		{
			try
			{
				// The SelmevikGui cookie value is read as a URL-encoded date in invariant-culture
				// form. The end of this method passes the current UTC time, in that same form, to
				// CreateSelmevikGuiCookie.
				if (HttpContext.Current.Request.Cookies["SelmevikGui"] != null)
				{
					string currentUserGuidMac = HttpContext.Current.Request.Cookies["SelmevikGui"].Value;

					if (HttpContext.Current != null && HttpContext.Current.Session != null && !string.IsNullOrEmpty(currentUserGuidMac))
					{
						DateTime cookieTimeStamp = Convert.ToDateTime(HttpUtility.UrlDecode(currentUserGuidMac), CultureInfo.InvariantCulture);
						DateTime utcNow = DateTime.Now.ToUniversalTime();
						// Expiry example: with Session.Timeout at 20 minutes and a stamp of 10:00
						// UTC, a request at 10:21 UTC is past 10:20 and signs out, while one at
						// 10:19 passes. The check treats the parsed stamp as UTC.
						if (utcNow > cookieTimeStamp.AddMinutes(HttpContext.Current.Session.Timeout))
						{
							// An empty value goes to CreateSelmevikGuiCookie before the redirect
							// to Home/SignOut. A redirect with endResponse false does not end the
							// response, so the return is what skips the stamp refresh, theme and
							// referer steps below.
							SelmevikCookieHelper.CreateSelmevikGuiCookie(string.Empty, HttpContext.Current.Application);
							HttpContext.Current.Response.Redirect("~/Home/SignOut", false);
							return;
						}
					}
				}

			    // ApplyAppPathModifier returns something other than "/" when ASP.NET has put a
			    // session ID into the URL, which is how a cookieless session shows up. Blocking
			    // happens only when the AllowCookielessSessions setting exists and reads "false"
			    // in any letter case. A missing entry makes the null-conditional yield null, and
			    // the request is let through.
			    if ("/" != HttpContext.Current.Response.ApplyAppPathModifier("/") &&
			        AppConfig.Instance.GlobalSettingsList["AllowCookielessSessions"]?.Value.ToLower() == "false")
			    {
			        // Both values start as empty strings. TryGetValue sets them to null when the key
			        // is missing, which Convert.ToString turns into an empty string again. Only
			        // Home/SignOut, where the redirect below goes, is let through.
			        object action = "";
			        object controller = "";
			        if (HttpContext.Current.Request.RequestContext.RouteData != null)
			        {
			            HttpContext.Current.Request.RequestContext.RouteData.Values.TryGetValue("action", out action);
			            HttpContext.Current.Request.RequestContext.RouteData.Values.TryGetValue("controller", out controller);
			        }

			        if (Convert.ToString(controller) != "Home" || Convert.ToString(action) != "SignOut")
			        {
			            // Every other route is logged and redirected to sign-out, and the return
			            // skips the rest of the method.
			            Helpers.ActionTrail.HostingControlPanelLogger.LogHostingControlPanelException(new Exception("Blocked request bacause using cookieless session is not allowed."));
			            HttpContext.Current.Response.Redirect("~/Home/SignOut");
			            return;
			        }
			    }
			}
            catch(FormatException fe)
            {
                // Convert.ToDateTime throws FormatException when the cookie value is not a date.
                // The raw value, or NULL, is logged as a second entry, and the method then carries
                // on.
                HostingControlPanelLogger.LogHostingControlPanelException(fe);
                if (HttpContext.Current.Request.Cookies["SelmevikGui"] != null)
                {
                    string cookieValue = HttpContext.Current.Request.Cookies["SelmevikGui"].Value;
                    HostingControlPanelLogger.LogHostingControlPanelException(
                        new Exception("The given value from the SelmevikGui cookie was: " + (cookieValue ?? "NULL")));
                }
			}
			catch (Exception ex)
			{
                // Any other failure is logged and swallowed, so the steps below still run for this
                // request.
                Helpers.ActionTrail.HostingControlPanelLogger.LogHostingControlPanelException(ex);
			}

			// Reached on every path except the two early returns. The current UTC time is
			// formatted with the invariant culture and passed on as the new stamp, in the form the
			// expiry check above parses.
			DateTime now = DateTime.Now;
			now = now.ToUniversalTime();
			SelmevikCookieHelper.CreateSelmevikGuiCookie(now.ToString(CultureInfo.InvariantCulture), HttpContext.Current.Application);

			// A theme route value wins over a theme request parameter, and only the
			// request-parameter path below checks isLocked. Names match after trimming both sides,
			// while the session stores the configured name untrimmed.
			if (HttpContext.Current.Handler != null && HttpContext.Current.Handler is MvcHandler && ((MvcHandler)HttpContext.Current.Handler).RequestContext.RouteData.Values.Keys.Any(item => item == "theme") )
			{
				string themeName = ((MvcHandler)HttpContext.Current.Handler).RequestContext.RouteData.Values["theme"]
					.ToString()
					.Trim();

				// Any confirms that a match exists before First is called, so First finds an item
				// here. The theme is written only when a session exists.
				if (AppConfig.Instance.ThemesList.Cast<Theme>().Any(theme => theme.Name.Trim() == themeName))
				{
					if (HttpContext.Current.Session != null)
					{
						Theme theme = AppConfig.Instance.ThemesList.Cast<Theme>()
							.Where(t => t.Name.Trim() == themeName)
							.First();

						HttpContext.Current.Session["Theme"] = theme.Name;
						HttpContext.Current.Session["ParentTheme"] = theme.parentTheme;
					}
				}
			}
			else if (HttpContext.Current.Session != null && HttpContext.Current.Request.Params.AllKeys.Any(item => item == "theme"))
			{
				foreach (Theme theme in AppConfig.Instance.ThemesList)
				{
					if (theme.Name.Trim() == HttpContext.Current.Request.Params["theme"].ToString().Trim() && !theme.isLocked)
					{
						HttpContext.Current.Session["Theme"] = theme.Name;
						HttpContext.Current.Session["ParentTheme"] = theme.parentTheme;
						break;
					}
				}
			}

			// The referer must contain HostingControlPanelRawURL or SelmevikIdentityRawURL from
			// application state as a substring. If either setting is missing, or the browser sent
			// no referer, the flag stays false.
			bool urlIsCorect = false;

			if (HttpContext.Current.Request.ServerVariables.AllKeys.Any(item => item == "HTTP_REFERER") && HttpContext.Current.Application["HostingControlPanelRawURL"] != null && HttpContext.Current.Application["SelmevikIdentityRawURL"] != null)
			{
				if (HttpContext.Current.Request.ServerVariables["HTTP_REFERER"].Contains(HttpContext.Current.Application["HostingControlPanelRawURL"].ToString()) || HttpContext.Current.Request.ServerVariables["HTTP_REFERER"].Contains(HttpContext.Current.Application["SelmevikIdentityRawURL"].ToString()))
				{
					urlIsCorect = true;
				}
			}

			if (!urlIsCorect)
			{
				// When the check fails, cached session data is dropped, both meter-stat
				// recalculation flags are set to true and ViewType goes back to "Basic". A request
				// with no referer, such as an address typed by hand, therefore starts from emptied
				// cached keys, while the session itself stays.
				if (HttpContext.Current.Session != null)
				{
					HttpContext.Current.Session["SelmevikServicesFromWebConfig"] = null;
					HttpContext.Current.Session["currentSessionAccount"] = null;
					HttpContext.Current.Session["ProvisioningDescriptionID"] = null;
					HttpContext.Current.Session["MeterStatsRecalculate"] = true;
					HttpContext.Current.Session["MeterStatsNumbersRecalculate"] = true;
					HttpContext.Current.Session["SessionAccountLanguages"] = null;
					HttpContext.Current.Session["GlobalPossibilites"] = null;
					HttpContext.Current.Session["AvailablePackages"] = null;
					HttpContext.Current.Session["ApplicationParametersDict"] = null;
					HttpContext.Current.Session["ApplicationDashboardDict"] = null;
					HttpContext.Current.Session["PopulatedInstallationParams"] = null;
					HttpContext.Current.Session["AccountData"] = null;
					HttpContext.Current.Session["ViewType"] = "Basic";
				}
			}
		}

		/// <summary>
		/// Subscribes to token receipt so expired session tokens trigger a federated sign-out. The
		/// module lives as long as its application instance, so the handler is removed first and
		/// is held once however many sessions start there.
		/// </summary>
		public override void Session_Start(object sender, EventArgs e)
		{
			(HttpContext.Current.ApplicationInstance.Modules["SessionAuthenticationModule"] as Microsoft.IdentityModel.Web.SessionAuthenticationModule).SessionSecurityTokenReceived -= new EventHandler<Microsoft.IdentityModel.Web.SessionSecurityTokenReceivedEventArgs>(this.Global_SessionSecurityTokenReceived);
			(HttpContext.Current.ApplicationInstance.Modules["SessionAuthenticationModule"] as Microsoft.IdentityModel.Web.SessionAuthenticationModule).SessionSecurityTokenReceived += new EventHandler<Microsoft.IdentityModel.Web.SessionSecurityTokenReceivedEventArgs>(this.Global_SessionSecurityTokenReceived);

			// These are the fallback values when no theme qualifies. Otherwise the first theme in
			// configured order that is active and not locked replaces both.
			HttpContext.Current.Session["Theme"] = "Default";
			HttpContext.Current.Session["ParentTheme"] = "Default";

			foreach (Theme theme in AppConfig.Instance.ThemesList)
			{
				if (theme.isActive && !theme.isLocked)
				{
					HttpContext.Current.Session["Theme"] = theme.Name;
					HttpContext.Current.Session["ParentTheme"] = theme.parentTheme;
					break;
				}
			}
		}

		public override void Application_Start(object sender, EventArgs e)
		{
			// The base start runs before the registrations and settings below.
			base.Application_Start(sender, e);

			// Each registration pairs a validation attribute with the adapter type MVC builds for
			// it. Model validation of properties carrying these attributes then goes through the
			// listed validator classes.
			DataAnnotationsModelValidatorProvider.RegisterAdapter(typeof(CustomerValidationAttribute), typeof(CustomerValidationAttribute.CustomerValidator));
			DataAnnotationsModelValidatorProvider.RegisterAdapter(typeof(SelmevikRegularExpressionAttribute), typeof(SelmevikRegularExpressionValidator));
			DataAnnotationsModelValidatorProvider.RegisterAdapter(typeof(SelmevikStringLengthAttribute), typeof(SelmevikStringLengthValidator));
			DataAnnotationsModelValidatorProvider.RegisterAdapter(typeof(SelmevikRequiredAttribute), typeof(SelmevikRequiredValidator));
			DataAnnotationsModelValidatorProvider.RegisterAdapter(typeof(SelmevikPasswordAttribute), typeof(SelmevikPasswordAttribute.SelmevikPasswordValidator));
			DataAnnotationsModelValidatorProvider.RegisterAdapter(typeof(SelmevikRepeatPasswordAttribute), typeof(SelmevikRepeatPasswordAttribute.SelmevikRepeatPasswordValidator));
			DataAnnotationsModelValidatorProvider.RegisterAdapter(typeof(CustomFieldsValidationAttribute), typeof(CustomFieldsValidationAttribute.CustomFieldsValidator));

            // The modal sizes S, M and L are stored in application state as ints. An existing
            // entry is converted from its string form, so "520" becomes 520. An empty string or a
            // missing entry falls back to 300, 450 or 650. A value that is not a whole number
            // makes int.Parse throw FormatException out of Application_Start.
            if (HttpContext.Current.Application["modalS"] != null)
            {
                HttpContext.Current.Application["modalS"] = int.Parse(string.IsNullOrEmpty(HttpContext.Current.Application["modalS"].ToString()) ? "300" : HttpContext.Current.Application["modalS"].ToString());
            }
            else
            {
                HttpContext.Current.Application["modalS"] = int.Parse("300");
            }

            if (HttpContext.Current.Application["modalM"] != null)
            {
                HttpContext.Current.Application["modalM"] = int.Parse(string.IsNullOrEmpty(HttpContext.Current.Application["modalM"].ToString()) ? "450" : HttpContext.Current.Application["modalM"].ToString());
            }
            else
            {
                HttpContext.Current.Application["modalM"] = int.Parse("450");
            }

            if (HttpContext.Current.Application["modalL"] != null)
            {
                HttpContext.Current.Application["modalL"] = int.Parse(string.IsNullOrEmpty(HttpContext.Current.Application["modalL"].ToString()) ? "650" : HttpContext.Current.Application["modalL"].ToString());
            }
            else
            {
                HttpContext.Current.Application["modalL"] = int.Parse("650");
            }
        }

        /// <summary>
        /// Runs at the ASP.NET stage where session state is acquired. Everything below is skipped
        /// unless PackageSelectHelper reports multi-package mode.
        /// </summary>
        public override void Application_AcquireRequestState(object sender, EventArgs e)
        {
            var routeInfo = new RouteInfo(HttpContext.Current.Request.Url, HttpContext.Current.Request.ApplicationPath);
            if (!PackageSelectHelper.IsMultiPackageEnabled())
            {
                return;
            }
            string currentAccount = null;
            // The account comes from the accountID route value. Values containing ".axd" are
            // ignored, and anything after '?' is cut off, so "8812?tab=2" gives "8812". With no
            // account, currentAccount stays null.
            if (routeInfo.RouteData != null && routeInfo.RouteData.Values != null && routeInfo.RouteData.Values.ContainsKey("accountID") && !string.IsNullOrEmpty((string)routeInfo.RouteData.Values["accountID"]) && !routeInfo.RouteData.Values["accountID"].ToString().Contains(".axd"))
            {
                currentAccount = routeInfo.RouteData.Values["accountID"].ToString().Split('?')[0];
            }
            // Moving to a different account from the one the selection was made for clears the
            // stored package and its related keys. This includes checkedHostingPackages, so the
            // lookup branch below runs again for the new account.
            if (currentAccount != null && HttpContext.Current.Session != null && HttpContext.Current.Session["selectedHostingPackage"] != null && HttpContext.Current.Session["selectedHostingPackageAccount"] != null && HttpContext.Current.Session["selectedHostingPackageAccount"].ToString() != currentAccount)
            {
                HttpContext.Current.Session["selectedHostingPackage"] = null;
                HttpContext.Current.Session["selectedHostingPackageId"] = null;
                HttpContext.Current.Session["selectedHostingPackageGroupId"] = null;
                HttpContext.Current.Session["selectedHostingPackageSubscription"] = null;
                HttpContext.Current.Session["checkedHostingPackages"] = null;
            }
            // If the package label field was updated, clear the cache variable.
            if (IsLabelUpdated(currentAccount))
            {
                // IsLabelUpdated also expires its cookie, so one label update clears the cache
                // once.
                PackageSelectHelper.ClearCacheData(currentAccount);
            }
            // This is read before the branches, so the cookie is consumed and expired on every
            // request that carries it, even when the explicit-parameter branch does not use the
            // value.
            var selectedHostingPackage = GetSelectedPackageFromCookie(currentAccount);
            // An explicit selectedHostingPackage parameter wins. When the same key arrives more
            // than once, Params joins the values with commas and only the last is kept, so "P1,P2"
            // becomes "P2". The choice goes to UpdateSelectedPackageFromCookie and into the
            // session, and cached package details and the meter flags are reset.
            if (HttpContext.Current.Request != null && HttpContext.Current.Request.Params != null && HttpContext.Current.Request.Params.AllKeys.Contains("selectedHostingPackage"))
            {
                if (HttpContext.Current.Session != null)
                {
                    HttpContext.Current.Session["selectedHostingPackageAccount"] = currentAccount;
                    var sph = HttpContext.Current.Request.Params["selectedHostingPackage"];
                    if (sph.Contains(','))
                    {
                        sph = sph.Split(',').Last();
                    }
                    UpdateSelectedPackageFromCookie(sph, currentAccount);
                    HttpContext.Current.Session["selectedHostingPackage"] = sph;
                    HttpContext.Current.Session["selectedHostingPackageId"] = null;
                    HttpContext.Current.Session["selectedHostingPackageGroupId"] = null;
                    HttpContext.Current.Session["selectedHostingPackageSubscription"] = null;
                    HttpContext.Current.Session["MeterStatsRecalculate"] = true;
                    HttpContext.Current.Session["MeterStatsNumbersRecalculate"] = true;
                    HttpContext.Current.Session["LastDomainUsed"] = null;
                    HttpContext.Current.Session["GlobalPossibilites"] = null;
                }
            }
            else if (currentAccount != null && HttpContext.Current.Session != null && HttpContext.Current.Session["selectedHostingPackage"] == null && HttpContext.Current.Session["checkedHostingPackages"] == null)
            {
                // This is the first request for an account that has no selection yet. Packages are
                // loaded for the route, and the package number from the cookie is used if one was
                // read, otherwise the first package's number. checkedHostingPackages marks the
                // lookup as done so it is not repeated on every request. An empty or null list
                // leaves the flag unset, so the lookup is tried again next time.
                var hostingPackagesTemp = PackageSelectHelper.GetHostingPackagesForAccount(routeInfo.RouteData);
                if (hostingPackagesTemp != null && hostingPackagesTemp.Count > 0)
                {
                    HttpContext.Current.Session["selectedHostingPackageAccount"] = currentAccount;
                    HttpContext.Current.Session["selectedHostingPackage"] = selectedHostingPackage ?? hostingPackagesTemp.First().PackageNumber;
                    HttpContext.Current.Session["selectedHostingPackageId"] = hostingPackagesTemp.First().PackageId;
                    HttpContext.Current.Session["selectedHostingPackageGroupId"] = null;
                    HttpContext.Current.Session["selectedHostingPackageSubscription"] = null;
                    HttpContext.Current.Session["MeterStatsRecalculate"] = true;
                    HttpContext.Current.Session["MeterStatsNumbersRecalculate"] = true;
                    HttpContext.Current.Session["LastDomainUsed"] = null;
                    HttpContext.Current.Session["GlobalPossibilites"] = null;
                    HttpContext.Current.Session["checkedHostingPackages"] = true;
                };
            }
            else if (selectedHostingPackage != null && HttpContext.Current.Session["selectedHostingPackage"] != null)
            {
                // When a selection already exists in the session, a cookie value just read
                // replaces it.
                HttpContext.Current.Session["selectedHostingPackage"] = selectedHostingPackage;
            }
        }

        /// <summary>
        /// Reads the per-account label cookie once: right after reading, the value is handed to
        /// CreateExpiredCookie. The value is parsed as a bool without regard to case, so "True"
        /// gives true, while "yes", an empty value or a missing cookie gives false.
        /// </summary>
        private bool IsLabelUpdated(string currentAccount)
        {
            var labelCookieName = SelmevikCookieHelper.GetLabelCookieName(currentAccount);
            if (HttpContext.Current.Request.Cookies[labelCookieName] != null && !string.IsNullOrEmpty(HttpContext.Current.Request.Cookies[labelCookieName].Value))
            {
                var cookieValue = HttpContext.Current.Request.Cookies[labelCookieName].Value;
                // Empty the cookie after reading.
                SelmevikCookieHelper.CreateExpiredCookie(labelCookieName, cookieValue, HttpContext.Current.Application);
                var flag = false;
                if (!bool.TryParse(cookieValue, out flag))
                {
                    return false;
                }
                return flag;
            }
            return false;
        }

		/// <summary>
		/// Returns the per-account package cookie value, or null when the cookie is missing or
		/// empty; the empty-string starting value is never returned. A cookie that is found is
		/// passed to CreateExpiredCookie, so each value is used by one request only.
		/// </summary>
		private string GetSelectedPackageFromCookie(string currentAccount)
        {
            string selectedPackageFromCookie = string.Empty;
            var bscpCookeName = SelmevikCookieHelper.GetBcpCookeName(currentAccount);
            if (HttpContext.Current.Request.Cookies[bscpCookeName] != null && !string.IsNullOrEmpty(HttpContext.Current.Request.Cookies[bscpCookeName].Value))
            {
                selectedPackageFromCookie = HttpContext.Current.Request.Cookies[bscpCookeName].Value.ToString();
                // Empty the cookie after reading.
                SelmevikCookieHelper.CreateExpiredCookie(bscpCookeName, selectedPackageFromCookie, HttpContext.Current.Application);
                return selectedPackageFromCookie;
            }
            return null;
        }

		/// <summary>
		/// Removes any cookie of the same name already added to this response, then passes the
		/// package number to CreateAtomiSharedCookie under the per-account name. This way the
		/// response does not carry an earlier entry next to the new one.
		/// </summary>
		private void UpdateSelectedPackageFromCookie(string selectedHostingPackage, string currentAccount)
        {
            var hcpCookieName = SelmevikCookieHelper.GetHcpCookeName(currentAccount);
            if (HttpContext.Current.Response.Cookies[hcpCookieName] != null)
            {
                HttpContext.Current.Response.Cookies.Remove(hcpCookieName);
            }
            SelmevikCookieHelper.CreateAtomiSharedCookie(hcpCookieName, selectedHostingPackage, HttpContext.Current.Application);
        }

		public override void Application_BeginRequest(object sender, EventArgs e)
        {
	        // An empty FedAuth cookie means a broken federated session. The FedAuth, SelmevikGui and
	        // session cookies are expired, then the same URL is requested again without them. The
	        // return skips all header handling for this response.
	        if (HttpContext.Current.Request.Cookies["FedAuth"] != null)
	        {
		        var fedAuthCookie = HttpContext.Current.Request.Cookies["FedAuth"];
		        if (string.IsNullOrEmpty(fedAuthCookie.Value))
		        {
			        SelmevikCookieHelper.CreateExpiredCookie("FedAuth", string.Empty, HttpContext.Current.Application);
			        SelmevikCookieHelper.CreateExpiredCookie("SelmevikGui", string.Empty, HttpContext.Current.Application);

			        // Expire the ASP.NET_SessionId cookie
			        HttpContext.Current.Response.Cookies.Add(new HttpCookie("ASP.NET_SessionId", string.Empty)
			        {
				        Expires = DateTime.Now.AddDays(-10) // Set the expiration date to a time in the past
			        });
			        HttpContext.Current.Request.Cookies["FedAuth"].Expires = DateTime.Now.AddDays(-1);
			        if (HttpContext.Current.Request.Cookies["ASP.NET_SessionId"] != null)
			        {
				        HttpContext.Current.Request.Cookies["ASP.NET_SessionId"].Expires = DateTime.Now.AddDays(-10);
			        }
			        HttpContext.Current.Response.Redirect(HttpContext.Current.Request.RawUrl);
					return;
		        }
	        }

	        // staticCaching is parsed without regard to case. A missing entry or text that is not
	        // a bool leaves it false, which turns off long caching of static files.
	        var routeInfo = new RouteInfo(HttpContext.Current.Request.Url, HttpContext.Current.Request.ApplicationPath);
	        bool allowStaticCacheHeaders = false;
	        if (HttpContext.Current.Application["staticCaching"] != null)
	        {
		        bool.TryParse(HttpContext.Current.Application["staticCaching"].ToString().ToLower(), out allowStaticCacheHeaders);
	        }

	        if (ResponseNeedsCaching(routeInfo))
	        {
		        HttpContext.Current.Response.Headers["Cache-Control"] = "private";
		        HttpContext.Current.Response.Headers["Pragma"] = string.Empty;
		        HttpContext.Current.Response.Expires = 3600;
		        HttpContext.Current.Response.ExpiresAbsolute = DateTime.Now.AddSeconds(3600);
		        HttpContext.Current.Response.Cache.SetCacheability(HttpCacheability.Private);
	        }
	        else
	        {
		        string currentPath = HttpContext.Current.Request.Url.AbsoluteUri;
		        // For CMS client and everyting else that GUI does, always look at the cache.
		        if (allowStaticCacheHeaders && (currentPath.Contains(".png") || currentPath.Contains(".jpg") || currentPath.Contains(".gif") || currentPath.Contains(".eot") || currentPath.Contains(".ttf") || currentPath.Contains(".woff") || currentPath.Contains(".js") || currentPath.Contains(".css") || currentPath.Contains(".svg")))
		        {
			        // Static files are matched by substring anywhere in the absolute URI,
			        // including the query string, so a URI ending in site.css?v=3 qualifies. They
			        // get private caching, with the absolute expiry 31536000 seconds (365 days)
			        // ahead.
			        HttpContext.Current.Response.Headers["Cache-Control"] = "private";
			        HttpContext.Current.Response.Headers["Pragma"] = string.Empty;

			        HttpContext.Current.Response.Expires = 31536000;
			        HttpContext.Current.Response.ExpiresAbsolute = DateTime.Now.AddSeconds(31536000);
			        HttpContext.Current.Response.Cache.SetCacheability(HttpCacheability.Private);
		        }
		        else
		        {
			        // Everything else is marked no-cache and no-store, with an expiry already in
			        // the past, so each page is fetched again.
			        HttpContext.Current.Response.AppendHeader("Pragma", "no-cache");
			        HttpContext.Current.Response.AppendHeader("Cache-Control", "no-cache");
			        HttpContext.Current.Response.Cache.SetCacheability(HttpCacheability.NoCache);
			        HttpContext.Current.Response.Cache.AppendCacheExtension("no-store, must-revalidate");
			        HttpContext.Current.Response.AppendHeader("Expires", "0");

			        HttpContext.Current.Response.CacheControl = "no-cache";
			        HttpContext.Current.Response.Expires = -1;
			        HttpContext.Current.Response.ExpiresAbsolute = new System.DateTime(1900, 1, 1);
			        HttpContext.Current.Response.Cache.SetCacheability(HttpCacheability.NoCache);
		        }
	        }

	        // Reseller domain rewriting runs when the application setting reads "true" in any
	        // letter case.
	        if (HttpContext.Current.Application["ResellerDomainRewriteEnabled"].ToString().ToLowerInvariant() == "true") {
		        base.RewriteResellerDomainSettings();
	        }

	        // With IsSessionMode true, the session authentication module keeps the session token
	        // in its server-side cache, and the cookie carries only a reference to it. This is set
	        // on every request that reaches this point.
	        Microsoft.IdentityModel.Web.FederatedAuthentication.SessionAuthenticationModule.IsSessionMode = true;
        }

		public override void Application_LogOut()
		{
		}

		public override void WSFederationAuthenticationModule_RedirectingToIdentityProvider(object sender, Microsoft.IdentityModel.Web.RedirectingToIdentityProviderEventArgs e)
		{
			// The root domains of the identity provider address and of the current request are
			// both taken by UriHelper.GetRootDomain with argument 1. When they differ, every
			// occurrence of the provider's root domain in Realm is swapped for the request's to
			// form Reply, and the same swap is applied to BaseUri.
			string rootDomain = Selmevik.Web.Base.Helpers.General.UriHelper.GetRootDomain(e.SignInRequestMessage.BaseUri.AbsoluteUri, 1);
			string currentDomain = Selmevik.Web.Base.Helpers.General.UriHelper.GetRootDomain(HttpContext.Current.Request.Url.AbsoluteUri, 1);

			if (currentDomain != rootDomain)
			{
				e.SignInRequestMessage.Reply = e.SignInRequestMessage.Realm.Replace(rootDomain, currentDomain);

				e.SignInRequestMessage.BaseUri = new Uri(e.SignInRequestMessage.BaseUri.AbsoluteUri.Replace(rootDomain, currentDomain));
			}
		}

		/// <summary>
		/// Session_Start subscribes this method to token receipt. The token's ValidTo is compared
		/// with the current UTC time. An expired token has its cookie deleted, and the browser is
		/// sent to a WS-Federation sign-out request built from the issuer and realm in the identity
		/// model configuration.
		/// </summary>
		void Global_SessionSecurityTokenReceived(object sender, Microsoft.IdentityModel.Web.SessionSecurityTokenReceivedEventArgs e)
		{
			Microsoft.IdentityModel.Tokens.SessionSecurityToken token = e.SessionToken;

			if (token.ValidTo < DateTime.UtcNow)
			{
				// if session expires - logoff from both, Hosting Control Panel and Identity
				// Since IdentityProvider has to be stated explicit it can all be stored in default settings.
				Microsoft.IdentityModel.Web.FederatedAuthentication.SessionAuthenticationModule.DeleteSessionTokenCookie();
				SignOutRequestMessage signOutMsg = new SignOutRequestMessage(
					new Uri(MicrosoftIdentityModelSection.DefaultServiceElement.FederatedAuthentication.WSFederation.Issuer),
					MicrosoftIdentityModelSection.DefaultServiceElement.FederatedAuthentication.WSFederation.Realm);
				HttpContext.Current.Response.Redirect(signOutMsg.WriteQueryString());
			}
		}

		/// <summary>
		/// Returns true only for the VPS area, Keypairs controller and the Download or
		/// DownloadRDCShortcut action. The area must be present in the route data tokens, and
		/// action and controller in the route values; if any of them is missing, the result is
		/// false. Names are compared with case, so "keypairs" does not match. The lookup table is
		/// rebuilt on each call.
		/// </summary>
		private static bool ResponseNeedsCaching(RouteInfo routeInfo)
		{
			Dictionary<string, Dictionary<string, List<string>>> cachedActions = new Dictionary<string, Dictionary<string, List<string>>>
			{
				{
					"VPS", new Dictionary<string, List<string>>
					{
						{"Keypairs", new List<string> {"Download", "DownloadRDCShortcut"}}
					}
				}
			};

			object routeAction;
			object routeController;
			object routeArea;

            if (routeInfo.RouteData != null
				&& routeInfo.RouteData.DataTokens.TryGetValue("area", out routeArea)
				&& routeInfo.RouteData.Values.TryGetValue("action", out routeAction)
				&& routeInfo.RouteData.Values.TryGetValue("controller", out routeController)
			)
			{
				foreach (KeyValuePair<string, Dictionary<string, List<string>>> area in cachedActions)
				{
					if (area.Key == routeArea.ToString())
					{
						foreach (KeyValuePair<string, List<string>> controllerPath in area.Value)
						{
							if (controllerPath.Key == routeController.ToString())
							{
								if (controllerPath.Value.Any(itm => itm == routeAction.ToString()))
								{
									return true;
								}
							}
						}
					}
				}
			}

			return false;
		}
	}
}
