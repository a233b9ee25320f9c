/*
 * Builds per-account cookie names and writes cookies into the current HTTP response, using the
 * domain and path stored in application state. The create methods set HttpOnly, Secure and an
 * expiry ten days after local now. The expired variant sets the expiry ten days in the past.
 */
using System;
using System.Web;

namespace Selmevik.Web.Base.Helpers.General
{
    public class SelmevikCookieHelper
    {
        /// <summary>
        /// Each prefix is joined directly to the account, so account "1001" gives
        /// "selectedHostingPackageNumberBCP_1001". A null account yields the bare prefix.
        /// </summary>
        private static string BcpCookiePrefix = "selectedHostingPackageNumberBCP_";
        private static string HcpCookiePrefix = "selectedHostingPackageNumberHCP_";
        private static string LableCookePrefx = "editedLabelForHostingPackage_";

        public static string GetHcpCookeName(string currentAccount)
        {
            return SelmevikCookieHelper.HcpCookiePrefix + currentAccount;
        }

        public static string GetBcpCookeName(string currentAccount)
        {
            return SelmevikCookieHelper.BcpCookiePrefix + currentAccount;
        }

        public static string GetLabelCookieName(string currentAccount)
        {
            return SelmevikCookieHelper.LableCookePrefx + currentAccount;
        }

        public static void CreateSelmevikGuiCookie(string cookieValue, HttpApplicationState applicationState)
        {
            // A null or empty value is written as an empty string; any other value is URL-encoded,
            // so readers must decode it. The domain and path keys are read with ToString directly
            // and are expected to be present in application state.
            HttpCookie cookie = new HttpCookie("SelmevikGui", string.IsNullOrEmpty(cookieValue) ? string.Empty : HttpUtility.UrlEncode(cookieValue))
            {
                Domain = applicationState["sharedSelmevikGuiCookieDomain"].ToString(),
                Path = applicationState["sharedSelmevikGuiCookiePath"].ToString(),
                Expires = System.DateTime.Now.AddDays(10),
                HttpOnly = true,
                Secure = true
            };

            // Secure means the browser returns the cookie only over HTTPS, and HttpOnly keeps it
            // out of reach of page scripts.
            System.Web.HttpContext.Current.Response.Cookies.Add(cookie);
        }

        /// <summary>
        /// Same settings as CreateSelmevikGuiCookie, but with a caller-chosen name.
        /// </summary>
        public static void CreateAtomiSharedCookie(string name, string cookieValue, HttpApplicationState applicationState)
        {
            HttpCookie cookie = new HttpCookie(name, string.IsNullOrEmpty(cookieValue) ? string.Empty : HttpUtility.UrlEncode(cookieValue))
            {
                Domain = applicationState["sharedSelmevikGuiCookieDomain"].ToString(),
                Path = applicationState["sharedSelmevikGuiCookiePath"].ToString(),
                Expires = System.DateTime.Now.AddDays(10),
                HttpOnly = true,
                Secure = true
            };

            System.Web.HttpContext.Current.Response.Cookies.Add(cookie);
        }

        public static void CreateExpiredCookie(string cookieName, string cookieValue, HttpApplicationState applicationState)
        {
            // Unlike the other two methods, this one does nothing when application state or either
            // key is missing.
            if (applicationState != null && applicationState["sharedSelmevikGuiCookieDomain"] != null && applicationState["sharedSelmevikGuiCookiePath"] != null)
            {
                // An expiry in the past tells the browser to delete its cookie with the same name,
                // domain and path. The domain and path must therefore match those used when the
                // cookie was created.
                HttpCookie cookie = new HttpCookie(cookieName, string.IsNullOrEmpty(cookieValue) ? string.Empty : HttpUtility.UrlEncode(cookieValue))
                {
                    Domain = applicationState["sharedSelmevikGuiCookieDomain"].ToString(),
                    Path = applicationState["sharedSelmevikGuiCookiePath"].ToString(),
                    Expires = System.DateTime.Now.AddDays(-10),
                    HttpOnly = true,
                    Secure = true
                };

                System.Web.HttpContext.Current.Response.Cookies.Add(cookie);
            }
        }
    }
}
