/*
 * Each test signs in through Site with a return address, then reads pages and posts forms in that
 * session, judging by the final request path and by fragments of HTML or JSON. Sign-in answers are
 * read after their redirects, so the path shows where a user was sent, while Send hands back a
 * redirect unfollowed. Posts need tokens taken from an earlier page of the same session: Post
 * sends Ajax-style forms, Submit sends the anti-forgery field. A new Site gives a second, separate
 * sign-in.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using Xunit;

namespace Selmevik.Tests
{
    /// <summary>
    /// The Accounts plug-in's (003) pages on the running site: the account list and its search, the
    /// loading screen, the owner's landing page, the personal-information confirmation and the
    /// plug-in's breadcrumbs and master page. The owners of the third reseller (3001-3003) are
    /// these tests' own: the tests change their state.
    /// </summary>
    public class AccountsTests
    {
        [Fact]
        public void ResellerListsAndSearchesItsAccounts()
        {
            var site = new Site();
            // The reseller stays on the list itself; owners asking for the same address end
            // elsewhere, as later tests show.
            var page = site.SignIn("Account/List", "reseller", "reseller-pass");

            Assert.Equal("/Account/List", page.RequestMessage.RequestUri.AbsolutePath);
            Assert.Contains("<h1 id=\"AccountList\">", page.Content.ReadAsStringAsync().Result);
            // Rows from 0, ten per page, no search, ascending on column 0; each row is the account
            // number, the company and contact names joined by commas, and the number again.
            Assert.Contains("[\"1002\",\"Fjord Web AS,Fjord,Frida\",\"1002\"]", site.Page("Account/Search?sEcho=1&iDisplayStart=0&iDisplayLength=10&sSearch=&iSortCol_0=0&sSortDir_0=asc"));
            // The row markup travels inside JSON, so its attribute quotes appear
            // backslash-escaped.
            Assert.Contains("rel=\\\"1003\\\"", site.Page("Account/SearchSimple?sEcho=1&iDisplayStart=0&iDisplayLength=10&sSearch=1003"));
            // Plain text, one line per account whose number starts with "100", each the number
            // twice around '|' and ended by "\n".
            Assert.Equal("1001|1001\n1002|1002\n1003|1003\n", site.Page("Account/SearchSimpleAutocomplete?q=100"));
        }

        [Fact]
        public void LoaderPreparesTheAccountBeforeItsDashboard()
        {
            var site = new Site();
            // The account in the path prefix (1003) is the one loaded, and the page echoes it.
            var page = site.SignIn("1003/Account/Loader", "havbris", "havbris-pass").Content.ReadAsStringAsync().Result;

            Assert.Contains("<span id=\"accountNumber\">1003</span>", page);
            // An empty Ajax post to the loader's Index is enough; the answer is the bare text
            // "true".
            Assert.Equal("true", Post(site, "1003/Loader/Index", new Dictionary<string, string>()));
        }

        [Fact]
        public void OwnerLeavesTheLandingPageOnceThePasswordIsSet()
        {
            var site = new Site();
            var landing = site.SignIn("Account/List", "nyhavn", "nyhavn-pass");

            // This owner asked for the list but was sent to the landing page.
            Assert.Equal("/Account/Landing", landing.RequestMessage.RequestUri.AbsolutePath);
            Assert.Contains("Welcome, nyhavn", landing.Content.ReadAsStringAsync().Result);
            Assert.Equal("{\"provisioningstatus\":\"provisioned\"}", site.Page("Account/GetProvisioningStatus"));
            // The token must come from this session's landing page; a changed or missing one gets
            // "failed", as SetPasswordNeedsTheTokenOfTheLandingPage shows.
            var form = new Dictionary<string, string> { { "password", "nyhavn-new" }, { "csrfToken", Site.Fields(landing)["csrfToken"] } };
            Assert.Equal("{\"setpasswordresult\":\"ok\"}", Post(site, "Account/SetPassword", form));
            // With the password set, the same session now reaches the loader instead of the
            // landing page.
            Assert.Contains("<h1 id=\"Loader\">", site.Page("Account/List"));
            // A fresh session signing in with the new password stays on the list, so the change
            // was stored.
            Assert.Equal("/Account/List", new Site().SignIn("Account/List", "nyhavn", "nyhavn-new").RequestMessage.RequestUri.AbsolutePath);
        }

        [Fact]
        public void OwnerConfirmsPersonalInformationAndIsNoLongerAsked()
        {
            var site = new Site();
            var page = site.SignIn("Account/List", "sjogarden", "sjogarden-pass");
            var text = page.Content.ReadAsStringAsync().Result;

            // This owner is stopped at the confirmation page before the list.
            Assert.Equal("/Confirmation", page.RequestMessage.RequestUri.AbsolutePath);
            Assert.Contains("<h2>Main address</h2>", text);
            Assert.Contains("<dd>Per Pakke</dd>", text);
            Assert.DoesNotContain("<h2>Billing address</h2>", text);
            Assert.Contains("2 declines left", text);
            // Confirming answers with a redirect to the site root, read here unfollowed.
            var confirmed = Submit(site, text, "Confirmation/Confirm");
            Assert.Equal(Site.Address, confirmed.Headers.Location);
            Assert.Contains("<h1 id=\"Loader\">", site.Page("Account/List"));
            // After confirming, the page offers 3 declines, one more than the 2 shown before.
            Assert.Contains("3 declines left", site.Page("Confirmation/PersonalInformation"));
        }

        [Fact]
        public void PluginBreadcrumbsAndMasterPageDecorateItsPages()
        {
            var site = new Site();
            var list = site.SignIn("Account/List", "reseller", "reseller-pass").Content.ReadAsStringAsync().Result;
            var loader = site.Page("1003/Account/Loader");

            Assert.Contains("<ul class=\"menu\" id=\"mainMenu\">", list);
            Assert.Contains("<li class=\"active\"><a href=\"/\">Accounts</a></li>", list);
            // On the loader the Accounts crumb loses its active class, left empty, and the Loading
            // crumb, linking back with accountID=1003, becomes active.
            Assert.Contains("<li class=\"\"><a href=\"/\">Accounts</a></li>", loader);
            Assert.Contains("<li class=\"active\"><a href=\"/Account/Loader?accountID=1003\">Loading</a></li>", loader);
            // An owner's landing page keeps the main menu but shows no breadcrumbs.
            var landing = new Site().SignIn("Account/List", "olsen", "olsen-pass").Content.ReadAsStringAsync().Result;
            Assert.Contains("<ul class=\"menu\" id=\"mainMenu\">", landing);
            Assert.DoesNotContain("class=\"breadcrumbs\"", landing);
        }

        [Fact]
        public void SearchPagesSortsAndFiltersTheSubAccounts()
        {
            var site = new Site();
            site.SignIn("Account/List", "reseller", "reseller-pass");
            // {0} is the echo, {1} the first row, {2} the search text, {3} the sort direction;
            // pages hold 2 rows.
            const string Search = "Account/Search?sEcho={0}&iDisplayStart={1}&iDisplayLength=2&sSearch={2}&iSortCol_0=0&sSortDir_0={3}";

            Assert.Equal(
                "{\"sEcho\":\"1\",\"iTotalRecords\":3,\"iTotalDisplayRecords\":3,\"aaData\":[[\"1001\",\"Olsen Bakeri,Olsen,Ola\",\"1001\"],[\"1002\",\"Fjord Web AS,Fjord,Frida\",\"1002\"]]}",
                site.Page(string.Format(Search, 1, 0, "", "asc")));
            // With 3 accounts and pages of 2, start 2 leaves only 1003; the echo comes back as a
            // string.
            Assert.Equal(
                "{\"sEcho\":\"2\",\"iTotalRecords\":3,\"iTotalDisplayRecords\":3,\"aaData\":[[\"1003\",\"Havbris Design,Havbris,Hans\",\"1003\"]]}",
                site.Page(string.Format(Search, 2, 2, "", "asc")));
            // Sorted descending, the same start lands on the lowest number, 1001.
            Assert.Contains("\"aaData\":[[\"1001\"", site.Page(string.Format(Search, 3, 2, "", "desc")));
            // Searching "1002" brings iTotalRecords itself down to 1, not only the displayed
            // count.
            Assert.Contains("\"iTotalRecords\":1,", site.Page(string.Format(Search, 4, 0, "1002", "asc")));
        }

        [Fact]
        public void OwnerLandsWhileItsPackagesAreNotProvisioned()
        {
            var owner = new Site();
            Assert.Equal("/Account/Landing", owner.SignIn("Account/List", "olsen", "olsen-pass").RequestMessage.RequestUri.AbsolutePath);
            // Unprovisioned packages keep this owner on the landing page; the provisioned owner
            // below goes straight to the list.
            Assert.Equal("{\"provisioningstatus\":\"notprovisioned\"}", owner.Page("Account/GetProvisioningStatus"));

            var provisioned = new Site().SignIn("Account/List", "havbris", "havbris-pass");
            Assert.Equal("/Account/List", provisioned.RequestMessage.RequestUri.AbsolutePath);
            Assert.Contains("<h1 id=\"Loader\">", provisioned.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void SetPasswordNeedsTheTokenOfTheLandingPage()
        {
            var site = new Site();
            var landing = site.SignIn("Account/List", "olsen", "olsen-pass");
            var token = Site.Fields(landing)["csrfToken"];

            // A token with one extra character fails just like a missing one.
            Assert.Equal("{\"setpasswordresult\":\"failed\"}", Post(site, "Account/SetPassword", new Dictionary<string, string> { { "password", "x" }, { "csrfToken", token + "x" } }));
            Assert.Equal("{\"setpasswordresult\":\"failed\"}", Post(site, "Account/SetPassword", new Dictionary<string, string> { { "password", "x" } }));
            // The old password still signs in, so neither failed post changed it.
            Assert.Equal(HttpStatusCode.OK, new Site().SignIn("Account/List", "olsen", "olsen-pass").StatusCode);
        }

        [Fact]
        public void DeclinesStartOverOnceTheLimitIsReached()
        {
            var site = new Site();
            Assert.Contains("2 declines left", site.SignIn("Confirmation/PersonalInformation", "varde", "varde-pass").Content.ReadAsStringAsync().Result);
            // A plain link to the action counts no decline.
            site.Get("Confirmation/Decline");
            var page = site.Page("Confirmation/PersonalInformation");
            Assert.Contains("2 declines left", page);

            // From 2, one decline leaves 1; the next reaches the limit and the count starts over
            // at 3.
            foreach (var left in new[] { 1, 3 })
            {
                // Each round posts the token of the page just read, which is reloaded after every
                // decline.
                Submit(site, page, "Confirmation/Decline");
                page = site.Page("Confirmation/PersonalInformation");
                Assert.Contains(left + " declines left", page);
            }
        }

        /// <summary>
        /// Posts the confirmation form of the page to the action, as its buttons do, with the
        /// page's anti-forgery token.
        /// </summary>
        private static HttpResponseMessage Submit(Site site, string page, string action)
        {
            // Only the anti-forgery field is sent, with the value Site.Token reads from the page;
            // the answer is returned as it is.
            return site.Send(new HttpRequestMessage(HttpMethod.Post, action) { Content = new FormUrlEncodedContent(new Dictionary<string, string> { { "__RequestVerificationToken", Site.Token(page) } }) });
        }

        /// <summary>
        /// Posts a form as the pages' scripts do (an Ajax request) and returns the answer.
        /// </summary>
        private static string Post(Site site, string path, Dictionary<string, string> form)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, path) { Content = new FormUrlEncodedContent(form) };
            // This header marks the request as Ajax, as the pages' scripts send it.
            request.Headers.Add("X-Requested-With", "XMLHttpRequest");
            return site.Send(request).Content.ReadAsStringAsync().Result;
        }
    }
}
