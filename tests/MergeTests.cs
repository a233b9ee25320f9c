/*
 * Moves services between accounts on the running site through MergeSession, which signs a user in
 * on an account's merge page, keeps the page's anti-forgery token and calls its actions as GETs or
 * Ajax POSTs, returning the raw response text. Results are checked by comparing the JSON or text
 * literally and by listing the source's and target's mergeable services again afterwards. LogFrom
 * records a log file's length before a step and later returns only what was appended, so entries
 * from other tests are not matched. Pay changes billing state directly over HTTP. Two tests call
 * the merge helper and the core service in this process rather than through the site.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Selmevik.Web.Plugin.Accounts.Helpers;
using Selmevik.Web.Plugin.Accounts.Interfaces;
using Selmevik.Web.Plugin.ServiceReferences;
using Selmevik.Web.Plugin.ServiceReferences.CoreAPI;
using Xunit;

namespace Selmevik.Tests
{
    /// <summary>
    /// The Accounts plug-in's merge jobs (003) and the merge hooks of 006 (TestPlugin, which the
    /// site's Accounts settings name) on the running site, over the second reseller's accounts of
    /// the backend stand-in: 2001 gives services to 2002, 2003's credentials get locked out (and
    /// it gives 2002 a database without properties) and 2004 is emptied and terminated. Each test moves services of its own, so the order of the
    /// tests does not matter.
    /// </summary>
    public class MergeTests
    {
        /// <summary>
        /// Form fields naming target account 2002 and its owner's right credentials, placed before
        /// the services field in merge posts.
        /// </summary>
        private const string Target = "account=2002&username=nordnett&password=nordnett-pass";

        [Fact]
        public void MergeMovesServicesWithTheirSubscriptionsToTheTargetAccount()
        {
            var merge = new MergeSession("kystlys", "2001");
            // Taken before the merge, so audit() later returns only the entries the merge writes.
            var audit = LogFrom("audit.log");
            // Paying this invoice beforehand makes the shop domain show False in its first cell
            // below.
            Pay("00000000-0000-0000-1a00-000000020012");

            Assert.Contains("<h1 id=\"MergeAccount\">", merge.Page);
            // The first cell of a row is the service id, a comma, then the unpaid mark.
            Assert.Contains("[\"2001-domain-shop,False\",\"Domain|kystlys-shop.test\",\"DomainRegDomain\",\"False\"]", merge.Get("SearchMergeableServices"));
            Assert.Equal("true", merge.Post("ValidateUser", Target));
            // This action names the target by targetAccount, not account.
            Assert.Contains("[\"2002-1\",\"HOST-BASIC\"]", merge.Post("GetExistingPackages", "targetAccount=2002&username=nordnett&password=nordnett-pass"));
            // CheckContent takes comma-separated service ids. status tells whether the set may be
            // moved, and isContentFound whether any of them has content.
            Assert.Equal("{\"status\":true,\"isContentFound\":true,\"message\":\"\"}", merge.Get("CheckContent?services=2001-web,2001-domain-shop"));

            // In MergeServices' answer, status false with the moved ids echoed marks a completed
            // merge, while a refusal answers status true with a Title.
            Assert.Equal("{\"status\":false,\"Service\":\"2001-web,2001-domain-shop\"}", merge.Post("MergeServices", Target + "&services=2001-web,2001-domain-shop"));

            var source = merge.Get("SearchMergeableServices");
            Assert.DoesNotContain("\"Domain|kystlys.test\"", source);
            Assert.DoesNotContain("\"Domain|kystlys-shop.test\"", source);
            // The target's list is read by its own owner in a separate session.
            var target = new MergeSession("nordnett", "2002").Get("SearchMergeableServices");
            Assert.Contains("\"Domain|kystlys.test\",\"CsLinuxWebsite\"", target);
            // The domain keeps its id and its False unpaid mark on the target.
            Assert.Contains("[\"2001-domain-shop,False\",\"Domain|kystlys-shop.test\",\"DomainRegDomain\"", target);
            var entries = audit();
            // LogFrom turns CRLF into LF, so the entry's fields are matched across \n. Entries
            // carry the target's account id and the acting user, kystlys.
            Assert.Contains("AccountId: 2002\nUsername: kystlys\nShortMessage: Service CsLinuxWebsite is successfully transferred from source account 2001 to target account 2002.", entries);
            Assert.Contains("AccountId: 2002\nUsername: kystlys\nShortMessage: Subscription 2001-2 is successfully updated", entries);
            // The website's certificate goes along, matched on the website's domain.
            Assert.Contains("AccountId: 2002\nUsername: kystlys\nShortMessage: Subscription 2001-3 is successfully updated", entries);
        }

        [Fact]
        public void MergeWritesTheHookEntriesInOrder()
        {
            var merge = new MergeSession("kystlys", "2001");
            var exceptions = LogFrom("exceptions.log");

            Assert.Equal("{\"status\":false,\"Service\":\"2001-database\"}", merge.Post("MergeServices", Target + "&services=2001-database"));

            // Each hook throws an Exception whose message is "<name> fired.", and the site logs
            // it. The multiline regex takes the hook name from each entry that starts a line, in
            // file order.
            var fired = Regex.Matches(exceptions(), @"^Message: System\.Exception: (\w+) fired\.", RegexOptions.Multiline).Cast<Match>().Select(m => m.Groups[1].Value);
            // All six entries appear and the database still moves (checked below), so a throwing
            // hook is logged without stopping the merge. The list fixes the order: pre-merge,
            // around the automation server, around billing, post-merge.
            Assert.Equal(new[] { "PreMergeServices", "PreAutomationServerMerge", "PostAutomationServertMerge", "PreBillingMerge", "PostBillingMerge", "PostMergeServices" }, fired);
            Assert.Contains("\"Name|kystlys_db\",\"CsDatabase\"", new MergeSession("nordnett", "2002").Get("SearchMergeableServices"));
            Assert.DoesNotContain("\"Name|kystlys_db\"", merge.Get("SearchMergeableServices"));
        }

        [Fact]
        public void EmptiedAccountIsTerminated()
        {
            // havn acts as a reseller over 2004 here.
            var merge = new MergeSession("havn", "2004");

            // The autocomplete lists an account as "id|id" while it exists.
            Assert.Contains("2004|2004", merge.Site.Page("Account/SearchSimpleAutocomplete?q=2004"));
            Assert.Equal("false", merge.Get("IsAccountEmpty"));
            // A POST to terminate answers "false" while the account still has services.
            Assert.Equal("false", merge.Post("TerminateAccount", string.Empty));
            // The reseller manages 2002, so no credentials are asked; 2004 has no subscriptions.
            Assert.Equal("{\"status\":false,\"Service\":\"2004-domain\"}", merge.Post("MergeServices", "account=2002&username=&password=&services=2004-domain"));
            // After its only service moved, the account reports empty.
            Assert.Equal("true", merge.Get("IsAccountEmpty"));
            // A plain link to the action leaves the account as it is.
            merge.Get("TerminateAccount");
            Assert.Contains("2004|2004", merge.Site.Page("Account/SearchSimpleAutocomplete?q=2004"));
            // With the account empty, the POST terminates it, and it drops out of the
            // autocomplete.
            Assert.Equal("true", merge.Post("TerminateAccount", string.Empty));
            Assert.DoesNotContain("2004|2004", merge.Site.Page("Account/SearchSimpleAutocomplete?q=2004"));
        }

        [Fact]
        public void WebsiteWhoseMailSupportHasNoMailDomainMoves()
        {
            var merge = new MergeSession("kystlys", "2001");

            // No content is found for this website, and the check still lets it move.
            Assert.Equal("{\"status\":true,\"isContentFound\":false,\"message\":\"\"}", merge.Get("CheckContent?services=2001-web-org"));
            Assert.Equal("{\"status\":false,\"Service\":\"2001-web-org\"}", merge.Post("MergeServices", Target + "&services=2001-web-org"));
            Assert.Contains("\"Domain|kystlys.org\",\"CsLinuxWebsite\"", new MergeSession("nordnett", "2002").Get("SearchMergeableServices"));
        }

        [Fact]
        public void DatabaseWithoutPropertiesMovesIntoTheTargetsPackage()
        {
            var merge = new MergeSession("skjermet", "2003");

            // skjermet's account 2003 gives its database to 2002 with the owner's credentials.
            Assert.Equal("{\"status\":false,\"Service\":\"2003-database\"}", merge.Post("MergeServices", Target + "&services=2003-database"));
            // System.Web started as HcpRequest starts it keeps this assembly's configuration.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(HcpRequest).TypeHandle);
            // Clears any request context left on this thread, so the call below runs outside a
            // request.
            HttpContext.Current = null;
            var databases = SelmevikServiceChannelManager.GetCoreService(false).FindServicesByPath(new[] { new ServiceSearchCriteria { ServiceName = "CsDatabase" } }, null, "2002", null, true);
            // Every CsDatabase of 2002, whichever account it came from, must sit in the
            // 2002-hosting package.
            Assert.All(databases, database => Assert.Equal("2002-hosting", database.packageId));
        }

        [Fact]
        public void TargetNeedsItsOwnersPasswordUnlessTheUserManagesIt()
        {
            var owner = new MergeSession("kystlys", "2001");
            // The target owner's right password is accepted and a wrong one refused.
            Assert.Equal("true", owner.Post("ValidateUser", Target));
            Assert.Equal("false", owner.Post("ValidateUser", "account=2002&username=nordnett&password=wrong"));
            // The right password of another account's user.
            Assert.Equal("false", owner.Post("ValidateUser", "account=2002&username=skjermet&password=skjermet-pass"));

            // havn, signed in on 2001, manages 2002, so empty credentials are accepted for it.
            var reseller = new MergeSession("havn", "2001");
            Assert.Equal("true", reseller.Post("ValidateUser", "account=2002&username=&password="));
            // Only a part of the managed accounts' numbers.
            Assert.Equal("false", reseller.Post("ValidateUser", "account=200&username=&password="));
        }

        [Fact]
        public void TwentiethFailedValidationLocksTheTargetEvenForTheRightPassword()
        {
            var merge = new MergeSession("kystlys", "2001");
            var audit = LogFrom("audit.log");

            // Nineteen wrong passwords, each refused.
            for (var i = 0; i < 19; i++)
            {
                Assert.Equal("false", merge.Post("ValidateUser", "account=2003&username=skjermet&password=wrong"));
            }

            // After 19 failures the right password still succeeds. It does not reset the count, so
            // the next wrong password below is the twentieth failure and locks the target, after
            // which the right password is refused too.
            Assert.Equal("true", merge.Post("ValidateUser", "account=2003&username=skjermet&password=skjermet-pass"));
            Assert.Equal("false", merge.Post("ValidateUser", "account=2003&username=skjermet&password=wrong"));
            Assert.Equal("false", merge.Post("ValidateUser", "account=2003&username=skjermet&password=skjermet-pass"));
            // The audit names the attempt count, the locked target 2003 and the source 2001 that
            // caused it.
            Assert.Contains("AccountId: 2003\nUsername: kystlys\nShortMessage: Too many invalid merge account password attempts (20) on account 2003. Account that is causing this error is 2001.", audit());
        }

        [Fact]
        public void MergeIsRefusedForWrongCredentialsTheSameAccountOrWithoutToken()
        {
            var merge = new MergeSession("kystlys", "2001");

            // A refusal answers status true with a Title, and nothing is moved.
            Assert.StartsWith("{\"status\":true,\"Title\":\"The services were not moved\"", merge.Post("MergeServices", "account=2002&username=nordnett&password=wrong&services=2001-web-net"));
            Assert.StartsWith("{\"status\":true,\"Title\":\"Same account\"", merge.Post("MergeServices", "account=2001&username=kystlys&password=kystlys-pass&services=2001-web-net"));
            // Sent through the bare Site with no token field and no X-Requested-With header.
            var withoutToken = merge.Site.Send(new HttpRequestMessage(HttpMethod.Post, "2001/Account/MergeServices") { Content = new StringContent(Target + "&services=2001-web-net", Encoding.UTF8, "application/x-www-form-urlencoded") });
            // Follow takes the redirects to the generic error page.
            Assert.Equal("/Error/Unknown", merge.Site.Follow(withoutToken).RequestMessage.RequestUri.AbsolutePath);
            // The refused merges leave the service on the source.
            Assert.Contains("\"Domain|kystlys.net\"", merge.Get("SearchMergeableServices"));
        }

        [Fact]
        public void UnpaidMarkFollowsTheInvoiceOfTheServicesSubscription()
        {
            var merge = new MergeSession("kystlys", "2001");

            // Before payment the service's unpaid mark is True, and after Pay it reads False.
            Assert.Contains("[\"2001-domain-paid,True\"", merge.Get("SearchMergeableServices"));
            Pay("00000000-0000-0000-1a00-000000020014");
            Assert.Contains("[\"2001-domain-paid,False\"", merge.Get("SearchMergeableServices"));
        }

        [Fact]
        public void ContentCheckRefusesAnAliasWhoseDomainStaysAndReportsContent()
        {
            var merge = new MergeSession("kystlys", "2001");

            // The alias alone is refused, because its domain would stay behind.
            Assert.StartsWith("{\"status\":false,\"isContentFound\":false,\"message\":\"The services could not be moved", merge.Get("CheckContent?services=2001-web-no"));
            // Moving the alias together with the website of its domain is accepted, and content is
            // found.
            Assert.Equal("{\"status\":true,\"isContentFound\":true,\"message\":\"\"}", merge.Get("CheckContent?services=2001-web-no,2001-web-net"));
            Assert.Equal("{\"status\":true,\"isContentFound\":true,\"message\":\"\"}", merge.Get("CheckContent?services=2001-database-archive"));
            Assert.Equal("{\"status\":true,\"isContentFound\":false,\"message\":\"\"}", merge.Get("CheckContent?services=2001-domain-paid"));
        }

        /// <summary>
        /// The site's hook never stops a merge, so this runs the merge helper in this process, where
        /// the tests' copy of the Accounts settings (Selmevik.Web.Plugin.Accounts.dll.config) names
        /// StoppingHook, against the running backend stand-in.
        /// </summary>
        [Fact]
        public void HookThatStopsBeforeTheAutomationServerLeavesTheServiceOnTheSource()
        {
            // System.Web started as HcpRequest starts it keeps this assembly's configuration.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(HcpRequest).TypeHandle);
            HttpContext.Current = null;
            // Calls is static and lives for the whole test process, so it is cleared before this
            // merge.
            StoppingHook.Calls.Clear();
            var core = SelmevikServiceChannelManager.GetCoreService(false);

            // Arguments as used here: service id, source account, target account and target
            // package.
            MergeAccountHelper.MergeService("2001-domain-held", "2001", "2002", "2002-hosting");

            // Only the first hook ran. Stopping before the automation server skips the rest of the
            // merge, billing hooks included.
            Assert.Equal(new[] { "PreAutomationServerMerge" }, StoppingHook.Calls);
            // The service is still found on the source and not on the target.
            Assert.NotNull(core.GetServiceById("2001-domain-held", "2001"));
            Assert.Null(core.GetServiceById("2001-domain-held", "2002"));
        }

        /// <summary>Pays an invoice in the billing stand-in, where every seeded invoice is unpaid.</summary>
        private static void Pay(string invoiceId)
        {
            using (var backend = new HttpClient())
            {
                // Posts to the billing service at port 8402 and blocks on the result, failing
                // unless it answers 200.
                Assert.Equal(HttpStatusCode.OK, backend.PostAsync("http://127.0.0.1:8402/Invoices/Pay?id=" + invoiceId, new StringContent(string.Empty)).Result.StatusCode);
            }
        }

        /// <summary>The text a log file gets from now on.</summary>
        private static Func<string> LogFrom(string name)
        {
            var path = Path.Combine(Site.Folder, "App_Data/Logs", name);
            // The offset to read from is the current length, or 0 if the file does not exist yet.
            // The file must exist by the time the returned function is called, since FileMode.Open
            // throws otherwise.
            var start = File.Exists(path) ? new FileInfo(path).Length : 0;
            return () =>
            {
                // FileShare.ReadWrite lets the file be read while the site still holds it open for
                // writing.
                using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    stream.Position = start;
                    // CRLF becomes LF, so expected entries are written with \n.
                    return new StreamReader(stream).ReadToEnd().Replace("\r\n", "\n");
                }
            };
        }

        /// <summary>
        /// A user signed in on the merge page of an account, calling its actions as the page's
        /// script does.
        /// </summary>
        private sealed class MergeSession
        {
            /// <summary>
            /// Each session has its own Site and so its own cookie jar, so two users never share a
            /// sign-in.
            /// </summary>
            public readonly Site Site = new Site();

            /// <summary>
            /// The merge page's HTML as it came after sign-in.
            /// </summary>
            public readonly string Page;

            private readonly string account;

            private readonly string token;

            public MergeSession(string user, string account)
            {
                this.account = account;
                // Every user's password is the user name plus "-pass".
                this.Page = this.Site.SignIn(account + "/Account/MergeAccount", user, user + "-pass").Content.ReadAsStringAsync().Result;
                // The token is taken once from the page and reused for every POST of the session.
                this.token = Site.Token(this.Page);
            }

            public string Get(string action)
            {
                // Returns the body text whatever the status.
                return this.Site.Get(this.account + "/Account/" + action).Content.ReadAsStringAsync().Result;
            }

            /// <summary>An Ajax POST of the fields with the page's anti-forgery token.</summary>
            public string Post(string action, string fields)
            {
                // fields must already be form-encoded. The token is escaped and appended as one
                // more field.
                var request = new HttpRequestMessage(HttpMethod.Post, this.account + "/Account/" + action)
                {
                    Content = new StringContent(fields + "&__RequestVerificationToken=" + Uri.EscapeDataString(this.token), Encoding.UTF8, "application/x-www-form-urlencoded")
                };
                request.Headers.Add("X-Requested-With", "XMLHttpRequest");
                return this.Site.Send(request).Content.ReadAsStringAsync().Result;
            }
        }

        /// <summary>A merge hook that stops every service's merge before the automation server.</summary>
        public class StoppingHook : IMergeAccountHooks
        {
            /// <summary>
            /// Static, so the test reads the calls without holding the hook instance the merge
            /// uses.
            /// </summary>
            public static readonly List<string> Calls = new List<string>();

            public void PreAutomationServerMerge(PreAutomationServerMergeArgs args)
            {
                Calls.Add("PreAutomationServerMerge");
                // Setting StopExecution stops this service's merge at this point.
                args.StopExecution = true;
            }

            public void PostAutomationServertMerge(PostAutomationServerMergeArgs args)
            {
                Calls.Add("PostAutomationServertMerge");
            }

            public void PreBillingMerge(PreBillingMergeArgs args)
            {
                Calls.Add("PreBillingMerge");
            }

            public void PostBillingMerge(PostBillingMergeArgs args)
            {
                Calls.Add("PostBillingMerge");
            }
        }
    }
}
