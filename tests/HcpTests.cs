/*
 * Drives the HCP request pipeline of the running site over HTTP through Site, shaping Host, Cookie
 * and X-Forwarded-For headers and reading back status, Location, Set-Cookie and the site's audit
 * log. One test instead runs InternationalizationAttribute in this process on an HcpRequest's
 * context, with a session value set by hand, and restores the thread's cultures afterwards. The
 * Collection attribute places the class in HcpRequest's xUnit collection, so its tests do not run
 * in parallel with other classes of that collection. Each request uses a fresh Site, so no cookie
 * from another request is sent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Web;
using System.Web.Mvc;
using Selmevik.Web.Base.ActionFilters;
using Selmevik.Web.Base.Helpers.General;
using Xunit;

namespace Selmevik.Tests
{
    /// <summary>
    /// The HCP plug-in's (005) request pipeline on the running site: its global event handler
    /// (cache headers, broken sign-in cookie, idle sign-out, sign-in on a reseller's domain) and
    /// the filters of the HCP controllers (language from billing, CSRF audit).
    /// </summary>
    [Collection(HcpRequest.Collection)]
    public class HcpTests
    {
        [Fact]
        public void PagesAreSentUncacheable()
        {
            // A fresh Site carries no cookies, so this is the plain pipeline with no sign-in.
            var response = new Site().Get("Error/NotFound");

            Assert.True(response.Headers.CacheControl.NoCache);
            Assert.True(response.Headers.CacheControl.NoStore);
            Assert.Contains("no-cache", response.Headers.Pragma.Select(p => p.Name));
            // System.Net.Http files Expires under the content headers, so it is read from
            // Content.Headers and not from response.Headers.
            Assert.Contains("0", response.Content.Headers.GetValues("Expires"));
        }

        [Fact]
        public void EmptySignInCookieIsExpiredAndTheAddressAskedAgain()
        {
            // FedAuth is sent with an empty value.
            var response = Send("Error/NotFound?x=1", "FedAuth=");

            Assert.Equal(HttpStatusCode.Found, response.StatusCode);
            // The redirect goes back to the same path and query, so the browser asks again once
            // the cookies below are gone.
            Assert.Equal("/Error/NotFound?x=1", response.Headers.Location.OriginalString);
            // Each Set-Cookie is split at "expires=" and its date up to the next ';' is parsed, so
            // every Set-Cookie of this response must carry an expires attribute or the indexing
            // throws. An expiry before now marks a cookie being deleted.
            var expired = response.Headers.GetValues("Set-Cookie").Where(c => DateTime.Parse(c.Split(new[] { "expires=" }, StringSplitOptions.None)[1].Split(';')[0]) < DateTime.UtcNow);
            // Exactly these three cookies are deleted, compared as a sorted sequence, so an extra
            // or missing deletion fails.
            Assert.Equal(new[] { "ASP.NET_SessionId", "FedAuth", "SelmevikGui" }, expired.Select(c => c.Split('=')[0]).OrderBy(n => n));
        }

        [Fact]
        public void IdleSessionIsSignedOutThroughTheSharedCookie()
        {
            // The shared cookie holds the time of the last request; sessions time out after 20 minutes.
            var idle = Send("Error/NotFound", "SelmevikGui=" + Stamp(DateTime.UtcNow.AddMinutes(-21)));

            // At 21 minutes idle, past the limit, the user is sent to sign-out and the shared
            // cookie is emptied.
            Assert.Equal("/Home/SignOut", idle.Headers.Location.OriginalString);
            Assert.StartsWith("SelmevikGui=;", idle.Headers.GetValues("Set-Cookie").Single(c => c.StartsWith("SelmevikGui=")));

            // At 19 minutes idle the request goes through.
            var active = Send("Error/NotFound", "SelmevikGui=" + Stamp(DateTime.UtcNow.AddMinutes(-19)));

            Assert.Equal(HttpStatusCode.OK, active.StatusCode);
            // The value is the text between "SelmevikGui=" and the first ';'.
            var refreshed = active.Headers.GetValues("Set-Cookie").Single(c => c.StartsWith("SelmevikGui=")).Split(';')[0].Substring("SelmevikGui=".Length);
            // The value is URL-decoded and parsed in the invariant culture. It must lie within a
            // minute of now, which shows the cookie was rewritten with this request's time and not
            // left at 19 minutes ago.
            Assert.InRange(DateTime.Parse(WebUtility.UrlDecode(refreshed), CultureInfo.InvariantCulture), DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddMinutes(1));
        }

        [Fact]
        public void SignInIsAskedOnTheDomainTheSiteIsCalledOn()
        {
            var request = new HttpRequestMessage(HttpMethod.Get, "Account/List");
            request.Headers.Host = "127.0.0.2:8400";

            var issuer = new Site().Send(request).Headers.Location;

            // The issuer sits on the called host at port 8402, and GetLeftPart drops the query
            // before comparing.
            Assert.Equal("http://127.0.0.2:8402/SignIn", issuer.GetLeftPart(UriPartial.Path));
            Assert.Contains("wreply=" + WebUtility.UrlEncode("http://127.0.0.2:8400/"), issuer.Query);
            Assert.Contains("wtrealm=" + WebUtility.UrlEncode("http://127.0.0.1:8400/"), issuer.Query);
        }

        [Fact]
        public void PagesAreInTheLanguageOfTheSignedInAccount()
        {
            // Havbris's account 1003 has German as its language in billing; the site's default is en-US.
            var page = new Site().SignIn("1003/Account/MergeAccount", "havbris", "havbris-pass");

            // The culture shows in the lang attribute of the rendered html element.
            Assert.Contains("<html lang=\"de-DE\">", page.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void SessionLanguageAppliesOverADefaultLanguageWithoutRegion()
        {
            // The default language of this process's appConfig (tests/App.config) is "de", without a region.
            var request = new HcpRequest("1003/Account/List", initialize: false);
            // The filter reads Language and Culture from this session key. "de" and "CH" combine
            // to the name asserted below.
            request.Session["SessionAccountLanguages"] = new SelmevikCultureInfo { Language = "de", Culture = "CH" };
            // The filter sets the thread's cultures, and xUnit reuses threads, so both are saved
            // here and put back in finally.
            var culture = Thread.CurrentThread.CurrentCulture;
            var uiCulture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                // The context holds only the HttpContext wrapped around HcpRequest's context.
                new InternationalizationAttribute().OnActionExecuting(new ActionExecutingContext { HttpContext = new HttpContextWrapper(request.Context) });

                Assert.Equal("de-CH", Thread.CurrentThread.CurrentUICulture.Name);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = uiCulture;
            }
        }

        [Fact]
        public void PostWithoutTheFormTokenIsAuditedAsCsrf()
        {
            var site = new Site();
            // Signing in first lets the POST pass authentication and reach the anti-forgery check.
            site.SignIn("Account/Search?sEcho=1", "reseller", "reseller-pass");
            // The random marker makes the logged URL unique, so the match below finds this run's
            // entry and not an older one.
            var marker = Guid.NewGuid().ToString("N");

            // The form carries no __RequestVerificationToken field.
            var request = new HttpRequestMessage(HttpMethod.Post, "Account/ValidateUser?m=" + marker) { Content = new FormUrlEncodedContent(new[] { new KeyValuePair<string, string>("account", "1003") }) };
            // The client's own proxy names the client's address in its network.
            request.Headers.Add("X-Forwarded-For", "10.0.0.7");
            var response = site.Send(request);

            // The refused POST is redirected to the generic error page.
            Assert.Equal("/Error/Unknown", response.Headers.Location.OriginalString);
            var audit = File.ReadAllText(Path.Combine(Site.Folder, "App_Data/Logs/audit.log"));
            Assert.Contains("CSRF attempt prevented on url: http://127.0.0.1:8400/Account/ValidateUser?m=" + marker + "\nObjectId: \nIpAddress: 127.0.0.1\n", audit);
        }

        /// <summary>
        /// Sends a GET with the given text as its Cookie header on a fresh Site.
        /// </summary>
        private static HttpResponseMessage Send(string path, string cookie)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, path);
            request.Headers.Add("Cookie", cookie);
            return new Site().Send(request);
        }

        /// <summary>A time as the shared cookie holds it.</summary>
        private static string Stamp(DateTime utc)
        {
            // The invariant culture gives month-first, 24-hour text. UrlEncode escapes its space,
            // slashes and colons so the value fits a cookie, and the idle test decodes the
            // refreshed value the same way.
            return WebUtility.UrlEncode(utc.ToString(CultureInfo.InvariantCulture));
        }
    }
}
