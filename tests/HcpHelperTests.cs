/*
 * Xunit tests that run the HCP plug-in helpers inside a System.Web request built in this process
 * by HcpRequest, then check the session, the application state, the route values and the objects
 * returned. Each test builds one or more HcpRequest objects. The constructor sets
 * HttpContext.Current, so the static helpers called afterwards act on the latest request. Passing
 * an earlier request's SessionState into a new HcpRequest shows what one request leaves in the
 * session for the next. The application state, HttpRuntime.Cache and the route table are shared by
 * the whole process, so the HcpRequestCollection definition stops the collection from running in
 * parallel.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.SessionState;
using Microsoft.IdentityModel.Web;
using Selmevik.Web.Base.Helpers.General;
using Selmevik.Web.Plugin.HCP.Common;
using Selmevik.Web.Plugin.HCP.Provisioning;
using Selmevik.Web.Plugin.HCP.Provisioning.ActionFilterAttributes;
using Selmevik.Web.Plugin.HCP.Provisioning.Helpers;
using Selmevik.Web.Plugin.ServiceReferences;
using Selmevik.Web.Plugin.ServiceReferences.CoreAPI;
using Xunit;

namespace Selmevik.Tests
{
    /// <summary>
    /// The HCP plug-ins' (005, 004) work that needs a request of the site's but shows nothing over
    /// HTTP: the helpers that other HCP plug-ins call, HCPInitialization's session state and the
    /// global handler's package selection and session reset, run in this process inside a request
    /// to an HCP page (HcpRequest), against the running backend stand-in.
    /// </summary>
    [Collection(HcpRequest.Collection)]
    public class HcpHelperTests
    {
        [Fact]
        public void InitializationLoadsTheServiceMapTheAccountAndTheLanguage()
        {
            // initialize defaults to true, so HCPInitialization runs in this constructor and fills
            // the session keys that are read below.
            var request = new HcpRequest("1003/Account/List", user: "havbris");

            // The lookup uses a freshly built key, so it relies on SessionSelmevikServiceKey
            // comparing by its two fields, description ID and configured service name, and not by
            // reference.
            var map = (Dictionary<SessionSelmevikServiceKey, SessionSelmevikService>)request.Session["SelmevikServicesFromWebConfig"];
            var rootFolder = map[new SessionSelmevikServiceKey { ProvisioningDescriptionID = "ProvisioningDescriptionGlobal", ServiceName = "RootFolder Simple Service" }];
            Assert.Equal("RootFolder", rootFolder.ServiceName);
            Assert.Equal("FolderPath", rootFolder.ServiceProperties["FolderPath"]);
            // currentSessionAccount holds the accountID segment of the route, which is 1003 here.
            Assert.Equal("1003", request.Session["currentSessionAccount"]);
            // ProvisioningDescriptionID is a dictionary keyed by account number, so one session
            // can hold the descriptions of several accounts.
            Assert.Equal("ProvisioningDescriptionGlobal", ((Dictionary<string, string>)request.Session["ProvisioningDescriptionID"])["1003"]);
            var language = (SelmevikCultureInfo)request.Session["SessionAccountLanguages"];
            // SelmevikCultureInfo keeps language and culture apart; joining them with a hyphen
            // gives the expected de-DE.
            Assert.Equal("de-DE", language.Language + "-" + language.Culture);
            // The expected 20 is the same timeout that HcpRequest passes to its new session
            // container.
            Assert.Equal(20, request.Controller.ViewData["sessionTimeout"]);
        }

        [Fact]
        public void OpenedAccountIsTheOneOfTheRoute()
        {
            // initialize: false leaves HCPInitialization out, so AccountData starts from a new
            // session with nothing in it.
            var first = new HcpRequest("1002/Account/List", user: "reseller", initialize: false);
            Assert.Equal("1002", new AccountData(first.Controller, false).OpenedAccountDetails.Number);

            // The same session on another account's page, with the first account's data cached.
            var other = new HcpRequest("1003/Account/List", user: "reseller", session: first.SessionState, initialize: false);
            // Reusing first.SessionState carries whatever AccountData cached for 1002 into this
            // request, and the assertion expects the route's 1003 to win over that cache.
            Assert.Equal("1003", new AccountData(other.Controller, false).OpenedAccountDetails.Number);
        }

        [Fact]
        public void ServiceNameMapsToTheCoreServiceOfTheAccountsDescription()
        {
            var request = new HcpRequest("1002/Account/List", user: "fjord");

            // The account's provisioning description ID is fetched first and then passed to
            // FetchServiceData. FetchServiceData takes the configured service name, followed by
            // the area, controller and action.
            var description = SelmevikServicesManager.FetchProvisioningDescriptionID("1002");
            var database = SelmevikServicesManager.FetchServiceData("MySQL Database Complex Service", description, "Accounts", "Account", "List");

            Assert.Equal("CsMySqlDatabase", database.ServiceName);
            Assert.Equal("CsBase/CsDatabase/", database.Path);
            // An unknown configured name does not throw; it yields an object whose ServiceName is
            // null.
            Assert.Null(SelmevikServicesManager.FetchServiceData("No Such Service", description).ServiceName);
            // Both entries point at the same service, so FillServiceNames is expected to collapse
            // the duplicate names into a single CsMySqlDatabase.
            var template = new TemplateServices { TemplateDictionary = new Dictionary<string, SelmevikServices> { { "a", database }, { "b", database } } };
            template.FillServiceNames();
            Assert.Equal(new[] { "CsMySqlDatabase" }, template.ServiceName);
            // Core failures, here an account Core does not know, come out as 401.
            Assert.Equal(401, Assert.Throws<HttpException>(() => SelmevikServicesManager.FetchProvisioningDescriptionID("9999")).GetHttpCode());
        }

        [Fact]
        public void ServiceNameMapsInAnyLetterCase()
        {
            // Only the HttpContext.Current set by the constructor is needed here, so the request
            // object is not kept.
            new HcpRequest("1002/Account/List", user: "fjord");

            // The configured name differs from the map's entry only in letter case, and the lookup
            // is still expected to find it.
            Assert.Equal("CsMySqlDatabase", SelmevikServicesManager.FetchServiceData("MySQL database complex service", "ProvisioningDescriptionGlobal").ServiceName);
        }

        [Fact]
        public void CommonServiceProviderReadsTheServiceOfTheCurrentRoute()
        {
            new HcpRequest("1002/Account/List", user: "fjord");

            // This provider gets only the configured name. Description, area, controller and
            // action come from the current request's route, unlike the explicit arguments that
            // SelmevikServicesManager takes.
            var rootFolder = ServiceProvider.SelmevikServiceDataProvider.FetchServiceData("RootFolder Simple Service");

            Assert.Equal("RootFolder", rootFolder.ServiceName);
            Assert.Equal("CsBase/CsLinuxWebsite/", rootFolder.Path);
            // The indexer returns a service property by name and throws ArgumentException for a
            // property the service lacks, as the next line checks with Size.
            Assert.Equal("FolderPath", rootFolder["FolderPath"]);
            Assert.Throws<ArgumentException>(() => rootFolder["Size"]);
            var route = ServiceProvider.RouteService;
            // 1002 comes from the path's accountID segment, Accounts from the area data token
            // added in HcpRequest's static constructor, and Account and List from the path.
            Assert.Equal("1002 Accounts Account List", string.Join(" ", route.GetAccountId(), route.GetAreaName(), route.GetControllerName(), route.GetActionName()));
            // A name the map lacks gives an empty service, as the manager's empty answer.
            var unknown = ServiceProvider.SelmevikServiceDataProvider.FetchServiceData("No Such Service");
            Assert.Null(unknown.ServiceName);
            Assert.Throws<ArgumentException>(() => unknown["Name"]);
        }

        [Fact]
        public void AddingPossibilityOfATemplateComesFromTheAccountsLimits()
        {
            var request = new HcpRequest("1002/Account/List", user: "fjord");

            // Each template gets a possibility with isPossible and maxCount, worked out from the
            // limits of account 1002's packages.
            var website = PackageLimiter.CheckGlobalAddingPossibilities("Website", request.Route.Values);

            Assert.True(website.isPossible);
            Assert.Equal(5, website.maxCount);
            // The ForAdding variant takes the same route values and is expected to give the
            // MySQLDatabase limit of 3.
            Assert.Equal(3, PackageLimiter.CheckGlobalAddingPossibilitiesForAdding("MySQLDatabase", request.Route.Values).maxCount);
            // Every template of ServiceTemplates is kept for the account; no package limits CsAwstats.
            var cached = (List<GlobalPossibility>)request.Session["GlobalPossibilites"];
            // The cached names are upper case. They are sorted before the comparison, so the order
            // in which the session list keeps them does not matter.
            Assert.Equal(new[] { "CSDATABASE", "EMAILACCOUNT", "MYSQLDATABASE", "STATISTICS", "WEBSITE" }, cached.Select(p => p.ServiceName).OrderBy(n => n));
            Assert.False(cached.Single(p => p.ServiceName == "STATISTICS").isPossible);
        }

        [Fact]
        public void SelectedOrParentPackageLimitsTheAdding()
        {
            var request = new HcpRequest("1002/Account/List", user: "fjord");
            // Putting a package ID in the session before the calls switches which package's limits
            // apply, and 1002-domains is expected to have no website slot.
            request.Session["selectedHostingPackageId"] = "1002-domains";

            Assert.False(PackageLimiter.CheckGlobalAddingPossibilities("Website", request.Route.Values).isPossible);
            Assert.False(PackageLimiter.CheckGlobalAddingPossibilitiesForAdding("Website", request.Route.Values).isPossible);
            // The single CsBase service of account 1002 is the parent whose child slots
            // PackageLimiter checks below.
            var baseService = ProvisioningServicesFetcher.FindServicesByServiceNamesWrapper("1002", new[] { "CsBase" }).Single();
            // CheckEmptySlots is expected to find a free slot for a CsLinuxWebsite child under
            // this parent and none for DomainRegDomain.
            Assert.True(new PackageLimiter(baseService, "CsLinuxWebsite", "1002").CheckEmptySlots());
            Assert.False(new PackageLimiter(baseService, "DomainRegDomain", "1002").CheckEmptySlots());
        }

        [Fact]
        public void EmptyAccountOfTheRouteLeavesTheSessionsAccount()
        {
            new HcpRequest("1002/Account/List", user: "fjord");
            // With an empty accountID in the given route values, the limiter falls back to the
            // session's account, 1002. Initialization stored that account, so the results match
            // those for the full route in the earlier test.
            var route = new RouteValueDictionary { { "accountID", "" }, { "controller", "Account" }, { "action", "List" } };

            Assert.Equal(5, PackageLimiter.CheckGlobalAddingPossibilities("Website", route).maxCount);
            Assert.Equal(3, PackageLimiter.CheckGlobalAddingPossibilitiesForAdding("MySQLDatabase", route).maxCount);
        }

        [Fact]
        public void LimitationsBecomeCachedPossibilitiesPerTemplate()
        {
            // initialize: false leaves GlobalPossibilites unset, so the list read through cached
            // comes only from the two Fill calls below.
            var request = new HcpRequest("1002/Account/List", user: "fjord", initialize: false);
            var templates = new List<TemplateServices>
            {
                new TemplateServices { Identifier = "WEB", ServiceName = new List<string> { "CsLinuxWebsite" } },
                new TemplateServices { Identifier = "MAIL", ServiceName = new List<string> { "MailAccount" } },
                new TemplateServices { Identifier = "DNS", ServiceName = new List<string> { "DnsZone" } },
                new TemplateServices { Identifier = "FTP", ServiceName = new List<string> { "FtpAccount" } }
            };
            // cached reads the session list on every call, so it sees what the later Fill call
            // left, not a copy taken at this line.
            Func<string, GlobalPossibility> cached = name => ((List<GlobalPossibility>)request.Session["GlobalPossibilites"]).Single(p => p.ServiceName == name);

            // WEB, MAIL and DNS each get a limitation entry here. FtpAccount gets none, and
            // dnszone is written in lower case and has no Limitations array.
            PackageLimiter.FillGlobalAddingPossibilities("1002", new[]
            {
                Limits("CsLinuxWebsite", 100, 32667),
                Limits("MailAccount", 20, 0),
                new LimitationByService { ServiceName = "dnszone" }
            }, templates);
            // This repeats MailAccount for the same account with a max of 0. The expected 20
            // afterwards shows the second call did not overwrite MAIL's cached entry.
            PackageLimiter.FillGlobalAddingPossibilities("1002", new[] { Limits("MailAccount", 0) }, templates);

            // CsLinuxWebsite carries two limitations, and the test expects -1 rather than either
            // of the two counts.
            Assert.Equal(-1, cached("WEB").maxCount);
            Assert.Equal(20, cached("MAIL").maxCount);
            Assert.True(cached("MAIL").isPossible);
            // DNS, whose limitation entry carries no Limitations array, is expected to come out as
            // -1 as well.
            Assert.Equal(-1, cached("DNS").maxCount);
            // FTP has no limitation entry at all, and the test expects it not to be possible.
            Assert.False(cached("FTP").isPossible);
        }

        [Fact]
        public void ServicesOfTheSelectedPackageAreFoundByTheirConfiguredNames()
        {
            var request = new HcpRequest("1002/Account/List", user: "fjord");
            const string Website = "WebSite Litespeed Complex Service";

            // The result is keyed by the requested configured names. Each value lists the matching
            // services of the selected package, here the single service 1002-web.
            Assert.Equal("1002-web", PackageLimiter.FetchAvailableServicesBasedOnProvisioningDescriptionName(new[] { Website }, request.Route)[Website].Single().logicalId);
            request.Session["selectedHostingPackageId"] = "1002-domains";
            // After 1002-domains is selected, the key is still present but its list is empty.
            Assert.Empty(PackageLimiter.FetchAvailableServicesBasedOnProvisioningDescriptionName(new[] { Website }, request.Route)[Website]);
        }

        [Fact]
        public void HostingPackagesOfAnAccountComeFromItsPackageSubscriptions()
        {
            var request = new HcpRequest("1002/Account/List", user: "fjord", initialize: false);

            // The constructor clears the application state, so IsMultiPackageEnabled is absent.
            // Multi-package is then off, and no packages are listed for the account.
            Assert.False(PackageSelectHelper.IsMultiPackageEnabled());
            Assert.Empty(PackageSelectHelper.GetHostingPackagesForAccount("1002"));
            // Setting the flag in the application state is enough for the next call to list the
            // account's package subscriptions.
            request.Context.Application["IsMultiPackageEnabled"] = true;
            var package = PackageSelectHelper.GetHostingPackagesForAccount("1002").Single();

            Assert.Equal("1 1002-hosting fjordweb.test 1_1002", string.Join(" ", package.PackageNumber, package.PackageId, package.PackageName, package.FTPAccountName));
            // The session holds the package number as a string, and GetSelectedPackageId maps
            // number 1 to its package ID, 1002-hosting.
            request.Session["selectedHostingPackage"] = "1";
            Assert.Equal("1002-hosting", PackageSelectHelper.GetSelectedPackageId());
            // Reading the group ID also stores it in the session under
            // selectedHostingPackageGroupId, as the next assertion checks.
            Assert.Equal("6a1c0000-0000-0000-0000-000000001002", PackageSelectHelper.GetSelectedPackageGroupId(request.Route.Values));
            Assert.Equal("6a1c0000-0000-0000-0000-000000001002", request.Session["selectedHostingPackageGroupId"]);
        }

        [Fact]
        public void PackageWithoutAPackageIdIsListed()
        {
            // Account 1001's one package subscription has a PackageNumber but no PackageId.
            var request = new HcpRequest("1001/Account/List", user: "olsen", initialize: false);
            request.Context.Application["IsMultiPackageEnabled"] = true;

            var package = PackageSelectHelper.GetHostingPackagesForAccount("1001").Single();

            // PackageNumber and PackageName still come through although PackageId is null.
            Assert.Equal("1 Olsen hosting", package.PackageNumber + " " + package.PackageName);
            Assert.Null(package.PackageId);
            // Client and environment pick the plug-in's per-client settings, as in the quota test
            // below. With those settings, account 1001 and package 1001-hosting are expected not
            // to use the empty quota path.
            request.Context.Application["SelmevikClient"] = "tests";
            request.Context.Application["ApplicationEnvironment"] = "Quo_ta";
            Assert.False(StorageQuotaHelper.UseEmptyQuotaPath("1001", "1001-hosting"));
        }

        [Fact]
        public void EachRequestKeepsTheSelectedPackageOfItsAccount()
        {
            var first = new HcpRequest("1002/Account/List", user: "fjord", initialize: false);
            first.Context.Application["IsMultiPackageEnabled"] = true;
            // The handler is called with a null sender, so it has to take the request from
            // HttpContext.Current, which is the request just built.
            new GlobalEventsHandler().Application_AcquireRequestState(null, EventArgs.Empty);

            // No package was chosen, so the handler is expected to pick package 1 of account 1002
            // and store both its number and its ID.
            Assert.Equal("1", first.Session["selectedHostingPackage"]);
            Assert.Equal("1002-hosting", first.Session["selectedHostingPackageId"]);

            // This is a second request in the same session, now on account 1003's page.
            var other = new HcpRequest("1003/Account/List", user: "fjord", session: first.SessionState, initialize: false);
            other.Context.Application["IsMultiPackageEnabled"] = true;
            new GlobalEventsHandler().Application_AcquireRequestState(null, EventArgs.Empty);

            // selectedHostingPackageAccount records which account the selection belongs to. The
            // selected ID moves to 1003-hosting when the route's account changes.
            Assert.Equal("1003", other.Session["selectedHostingPackageAccount"]);
            Assert.Equal("1003-hosting", PackageSelectHelper.GetSelectedPackageId());
        }

        [Fact]
        public void ParameterOrCookieNamesThePackage()
        {
            // The query names packages 3,1 and the session starts with 1002-domains. The handler
            // is expected to settle on package 1 and replace the preset ID.
            var chosen = new HcpRequest("1002/Account/List", "selectedHostingPackage=3,1", "fjord", initialize: false);
            chosen.Context.Application["IsMultiPackageEnabled"] = true;
            chosen.Session["selectedHostingPackageId"] = "1002-domains";
            new GlobalEventsHandler().Application_AcquireRequestState(null, EventArgs.Empty);

            Assert.Equal("1", chosen.Session["selectedHostingPackage"]);
            Assert.Equal("1002-hosting", PackageSelectHelper.GetSelectedPackageId());
            // The choice is written back to a response cookie whose name carries HCP and the
            // account number.
            Assert.Equal("1", chosen.Context.Response.Cookies["selectedHostingPackageNumberHCP_1002"].Value);

            // This request has only a cookie whose name carries BCP in place of HCP, and its value
            // 7 is expected to reach the session.
            var fromCookie = new HcpRequest("1002/Account/List", user: "fjord", cookies: "selectedHostingPackageNumberBCP_1002=7", initialize: false);
            fromCookie.Context.Application["IsMultiPackageEnabled"] = true;
            new GlobalEventsHandler().Application_AcquireRequestState(null, EventArgs.Empty);

            Assert.Equal("7", fromCookie.Session["selectedHostingPackage"]);
            // The handler answers with the same cookie already expired, which a browser treats as
            // deleting it.
            Assert.True(fromCookie.Context.Response.Cookies["selectedHostingPackageNumberBCP_1002"].Expires < DateTime.Now);
        }

        [Fact]
        public void SessionCachesSurviveOnlyRequestsComingFromTheSites()
        {
            // The referrer uses the host and port that HcpRequest reports as its server name and
            // local port.
            var fromSite = new HcpRequest("1002/Account/List", user: "fjord", referrer: "http://127.0.0.1:8400/Account/List");
            // This runs after initialization, so the account, service map and languages are
            // already in the session.
            new GlobalEventsHandler().Application_PreRequestHandlerExecute(null, EventArgs.Empty);

            Assert.Equal("1002", fromSite.Session["currentSessionAccount"]);
            Assert.NotNull(fromSite.Session["SelmevikServicesFromWebConfig"]);
            Assert.NotNull(fromSite.Session["SessionAccountLanguages"]);

            // This request shares the session but has a foreign referrer. The handler is expected
            // to drop the three cached keys and set ViewType to Basic.
            var fromElsewhere = new HcpRequest("1002/Account/List", user: "fjord", referrer: "http://elsewhere.test/", session: fromSite.SessionState, initialize: false);
            new GlobalEventsHandler().Application_PreRequestHandlerExecute(null, EventArgs.Empty);

            Assert.Null(fromElsewhere.Session["currentSessionAccount"]);
            Assert.Null(fromElsewhere.Session["SelmevikServicesFromWebConfig"]);
            Assert.Null(fromElsewhere.Session["SessionAccountLanguages"]);
            Assert.Equal("Basic", fromElsewhere.Session["ViewType"]);
        }

        [Fact]
        public void AddressIsRoutedWithoutItsQuery()
        {
            new HcpRequest("1002/Account/List", user: "fjord", initialize: false);

            // RouteInfo routes an absolute URI, and the query x=1 must not end up in the action
            // segment, which has to stay List.
            Assert.Equal("List", new RouteInfo(new Uri("http://127.0.0.1:8400/1002/Account/List?x=1"), "/").RouteData.Values["action"]);
        }

        [Fact]
        public void EachSessionStartLeavesOneTokenHandlerOnTheModule()
        {
            var request = new HcpRequest("1002/Account/List", user: "fjord", initialize: false);
            var module = new SessionAuthenticationModule();
            // Session_Start reaches the module through the context's application instance, so a
            // new HttpApplication is set on the context.
            request.Context.ApplicationInstance = new HttpApplication();
            // HttpModuleCollection.AddModule is not public, so it is invoked by reflection to
            // register the module under its name.
            typeof(HttpModuleCollection).GetMethod("AddModule", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(request.Context.ApplicationInstance.Modules, new object[] { "SessionAuthenticationModule", module });
            var handler = new GlobalEventsHandler();

            // Calling Session_Start twice checks that the second call does not subscribe a second
            // handler.
            handler.Session_Start(null, EventArgs.Empty);
            handler.Session_Start(null, EventArgs.Empty);

            // The event's backing field is read by reflection so that its subscribers can be
            // counted.
            var received = (Delegate)typeof(SessionAuthenticationModule).GetField("SessionSecurityTokenReceived", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(module);
            Assert.Single(received.GetInvocationList());
        }

        [Fact]
        public void QuotaServiceOfTheAccountTellsWhetherTheQuotaIsEnforced()
        {
            var request = new HcpRequest("1002/Account/List", user: "fjord");

            // Without client settings in the application state, the quota service is found, but
            // quota is reported as neither enforced nor enabled.
            Assert.Equal("1002-quota", StorageQuotaHelper.FetchQuotaService(request.Route).logicalId);
            Assert.False(StorageQuotaHelper.IsQuotaEnforced(request.Route));
            Assert.False(StorageQuotaHelper.IsStorageQuotaEnabled());
        }

        [Fact]
        public void PackageQuotaRulesFollowTheArticleNumbersInTheClientsSettings()
        {
            var request = new HcpRequest("1002/Account/List", user: "fjord");
            // The plug-in's settings for client "tests" in environment "quota" are in its
            // <dll>.tests.quota.config beside it.
            request.Context.Application["SelmevikClient"] = "tests";
            request.Context.Application["ApplicationEnvironment"] = "Quo_ta";

            // With these settings, storage quota is enabled and package 1002-hosting uses the
            // empty quota path.
            Assert.True(StorageQuotaHelper.IsStorageQuotaEnabled());
            Assert.True(StorageQuotaHelper.UseEmptyQuotaPath("1002", "1002-hosting"));
            // Before multi-package is on and a package is selected, the package is not treated as
            // unlimited; after both, it is.
            Assert.False(StorageQuotaHelper.IsPackageUnlimited(request.Route));
            request.Context.Application["IsMultiPackageEnabled"] = true;
            request.Session["selectedHostingPackageId"] = "1002-hosting";
            Assert.True(StorageQuotaHelper.IsPackageUnlimited(request.Route));
        }

        [Fact]
        public void ServicesAreFetchedPageByPage()
        {
            var request = new HcpRequest("1002/Account/List", user: "fjord");
            // A page size of 1 makes the wrappers fetch in pages of a single service each.
            request.Context.Application["MaxNumberOfServicePerRequest"] = "1";
            var records = new[] { new ServiceSearchCriteria { ServiceName = "DnsRecord", ServicePath = "CsLinuxWebsite/DnsZone/" } };
            // The direct Core call gives the reference list of every DnsRecord under the path,
            // fetched in one go.
            var all = SelmevikServiceChannelManager.GetCoreService().FindServicesByPath(records, null, "1002", null, true).Select(s => s.logicalId).ToList();

            Assert.True(all.Count > 1);
            // The paged wrapper must return the same IDs in the same order.
            Assert.Equal(all, ProvisioningServicesFetcher.FindServicesByPathWrapper(records, null, "1002", null, true).Select(s => s.logicalId));
            // Looked up by name, the order may differ, so both sides are sorted before they are
            // compared.
            Assert.Equal(all.OrderBy(id => id), ProvisioningServicesFetcher.FindServicesByServiceNamesWrapper("1002", new[] { "DnsRecord" }).Select(s => s.logicalId).OrderBy(id => id));
        }

        [Fact]
        public void ParentIsFoundUpTheServiceTreeByItsConfiguredName()
        {
            new HcpRequest("1002/Account/List", user: "fjord");
            // The first DnsRecord of account 1002 is where the upward search starts.
            var record = ProvisioningServicesFetcher.FindServicesByPathWrapper(new[] { new ServiceSearchCriteria { ServiceName = "DnsRecord" } }, null, "1002", null, true).First();

            // The search goes up the parents until one maps to the configured name, and it is
            // expected to find the 1002-web website.
            var website = ProvisioningServicesFetcher.GetParentForServiceByParentsSelmevikServiceName(record, "WebSite Litespeed Complex Service", "ProvisioningDescriptionGlobal", "Accounts", "Account", "List");

            Assert.Equal("1002-web", website.logicalId);
            // CheckIfIsParent confirms that the found website is an ancestor of the record, with
            // its remaining arguments left null.
            Assert.True(ProvisioningServicesFetcher.CheckIfIsParent(record, website, null, null, null, null));
            // A known configured name with no matching ancestor gives null.
            Assert.Null(ProvisioningServicesFetcher.GetParentForServiceByParentsSelmevikServiceName(record, "MySQL Database Complex Service", "ProvisioningDescriptionGlobal", "Accounts", "Account", "List", false));
            // An unknown configured name throws a plain Exception whose message names the service.
            var unknown = Assert.Throws<Exception>(() => ProvisioningServicesFetcher.GetParentForServiceByParentsSelmevikServiceName(record, "No Such Service", "ProvisioningDescriptionGlobal", "Accounts", "Account", "List", false));
            Assert.Contains("No Such Service", unknown.Message);
        }

        [Fact]
        public void FolderTreeListsTheChildrenOfTheOpenedFolder()
        {
            var request = new HcpRequest("1002/Account/List", user: "fjord");

            // dir pairs a server path and a display path with an asterisk, and each rel attribute
            // in the output uses the same form for the child.
            var html = Folders(request, "/home/1002/fjordweb.test/public_html*root/public_html/", null);

            // index.html is expected as a file with class ext_html, and images as a collapsed
            // directory.
            Assert.Equal(
                "<ul class=\"jqueryFileTree\" style=\"display: none;\">\n" +
                "\t<li class=\"file ext_html\"><a href=\"#\" rel=\"/home/1002/fjordweb.test/public_html/index.html*root/public_html/index.html/\">index.html</a></li>\n" +
                "\t<li class=\"directory collapsed\"><a href=\"#\" rel=\"/home/1002/fjordweb.test/public_html/images*root/public_html/images/\">images</a></li>\n" +
                "</ul>",
                html);
            // The account root folder is the server path up to and including the site folder.
            Assert.Equal("/home/1002/fjordweb.test", FileManager.GetAccountRootFolderPath(request.Route));
        }

        [Fact]
        public void FolderTreeReopensTheSavedChoiceFromTheRoot()
        {
            var request = new HcpRequest("1002/Account/List", user: "fjord");

            // Starting from the root with a saved choice, the tree opens each folder on the path
            // to that choice and shows it in bold.
            var html = Folders(request, "/", "root/public_html/index.html/");

            Assert.StartsWith("<ul class=\"jqueryFileTree\" style=\"display: none;\">\n\t<li class=\"directory expanded\" style=\"position: static;\"><a href=\"#\" rel=\"1002-rootfolder*root/\">fjordweb.test</a>", html);
            Assert.Contains("<li class=\"directory expanded\" style=\"position: static;\"><a href=\"#\" rel=\"/home/1002/fjordweb.test/public_html*root/public_html/\">public_html</a>", html);
            Assert.Contains("<a href=\"#\" style=\"font-weight:bold\" rel=\"/home/1002/fjordweb.test/public_html/index.html*root/public_html/index.html/\">index.html</a>", html);
            Assert.Contains("<li class=\"directory collapsed\"><a href=\"#\" rel=\"/home/1002/fjordweb.test/logs*root/logs/\">logs</a>", html);
            // When the saved choice is root itself, only the root entry is shown, collapsed and in
            // bold.
            Assert.Equal(
                "<ul class=\"jqueryFileTree\" style=\"display: none;\">\n\t<li class=\"directory collapsed\"><a href=\"#\" style=\"font-weight:bold\" rel=\"1002-rootfolder*root/\">fjordweb.test</a></li>\n</ul>",
                Folders(request, "/", "root"));
        }

        [Fact]
        public void FolderTreeHidesFilesByPatternOrAltogether()
        {
            var request = new HcpRequest("1002/Account/List", user: "fjord");
            const string PublicHtml = "/home/1002/fjordweb.test/public_html*root/public_html/";

            // Forbidden patterns match the whole file name with * as a wildcard. *.html and
            // index.* hide index.html, while index.htm, *.php and readme.* do not.
            Assert.DoesNotContain("index.html", Folders(request, PublicHtml, null, true, new List<string> { "*.html" }));
            Assert.Contains("index.html", Folders(request, PublicHtml, null, true, new List<string> { "index.htm", "*.php", "readme.*" }));
            Assert.DoesNotContain("index.html", Folders(request, PublicHtml, null, true, new List<string> { "index.*" }));
            // With displayFiles false, files are hidden whatever the pattern list holds, while
            // folders still show.
            var folders = Folders(request, PublicHtml, null, false, null);
            Assert.DoesNotContain("index.html", folders);
            Assert.Contains(">images</a>", folders);
        }

        [Fact]
        public void RequestHistoryShowsTheUserAndErrorsOfEachRequest()
        {
            new HcpRequest("1002/Account/List", user: "fjord");

            // Requests are queried by time range, account and a list of status names, and exactly
            // one failed request is expected.
            var failed = ProvisioningRequestManager.GetRequests(new DateTime(2026, 1, 1), new DateTime(2026, 2, 1), "1002", new List<string> { "Failed" }).Single();

            Assert.Equal("fjord", failed.Username);
            Assert.Equal(new[] { "The mail server mail01 did not answer." }, failed.Errors);
            Assert.Equal(new DateTime(2026, 1, 10, 10, 0, 0), failed.Time);
            Assert.Equal("1002 Failed 00000000-0000-0000-7000-000000001002", string.Join(" ", failed.AccountId, failed.Status, failed.Id));
        }

        [Fact]
        public void RandomValuesHaveTheirShapes()
        {
            // With 10, the password is two lower-case letters, four digits and four upper-case
            // letters. With 3, it is only the letters and digits, so the argument does not give
            // the total length.
            Assert.Matches("^[a-z]{2}[0-9]{4}[A-Z]{4}$", RandomHelper.GeneratePassword(10));
            Assert.Matches("^[a-z]{2}[0-9]{4}$", RandomHelper.GeneratePassword(3));
            // 200 draws with bounds 5 and 8 all fall between 5 and 7, so the upper bound is
            // exclusive.
            Assert.All(Enumerable.Range(0, 200).Select(i => RandomHelper.RandomNumber(5, 8)), n => Assert.InRange(n, 5, 7));
            // Each of the four dot-separated octets parses as an integer between 0 and 254.
            Assert.All(RandomHelper.GenerateIPAddress().Split('.').Select(int.Parse), octet => Assert.InRange(octet, 0, 254));
        }

        /// <summary>
        /// Builds one Limitation per given count, so Limits("MailAccount", 20, 0) yields two
        /// limitations with MaxCount 20 and 0, and Limits("MailAccount") yields an empty array.
        /// </summary>
        private static LimitationByService Limits(string serviceName, params int[] maxCounts)
        {
            return new LimitationByService { ServiceName = serviceName, Limitations = maxCounts.Select(max => new Limitation { MaxCount = max }).ToArray() };
        }

        /// <summary>
        /// Fixes the root folder service 1002-rootfolder (passed twice) and the display name
        /// fjordweb.test, leaves the other arguments null or false, and varies only the folder, the
        /// saved choice, file display and the forbidden patterns.
        /// </summary>
        private static string Folders(HcpRequest request, string dir, string oldFolder, bool displayFiles = true, List<string> forbidden = null)
        {
            return FileManager.FolderList(dir, null, null, oldFolder, "1002-rootfolder", "1002-rootfolder", false, "fjordweb.test", request.Route, displayFiles, forbidden);
        }
    }

    /// <summary>
    /// A request to an HCP page made in this process as the site hands it to the plug-ins:
    /// HttpContext.Current with a session, the route of the page (the Accounts plug-in's routes),
    /// the signed-in user, the application settings of web.config, and HCPInitialization run as on
    /// the HCP controllers. Backend calls go to the running stand-in.
    /// </summary>
    internal sealed class HcpRequest : SimpleWorkerRequest
    {
        /// <summary>The tests that use these requests run alone, for System.Web's process-wide state.</summary>
        public const string Collection = "HCP requests in this process";

        /// <summary>
        /// Known request headers keyed by System.Web's header index. GetKnownRequestHeader serves
        /// these before asking the base class.
        /// </summary>
        private readonly Dictionary<int, string> headers = new Dictionary<int, string>();

        /// <summary>
        /// Runs once per process before the first HcpRequest, so the route is added to the shared
        /// route table only once.
        /// </summary>
        static HcpRequest()
        {
            // System.Web reads its own settings as in a site rooted at this folder. Its first
            // context makes it the process's configuration system, which outside a site finds no
            // sections of this assembly's configuration: an application's one is put back.
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
            // The application's virtual root is /, so a page path such as 1002/Account/List
            // resolves from there.
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            new HttpContext(new HttpRequest(string.Empty, "http://127.0.0.1:8400/", string.Empty), new HttpResponse(TextWriter.Null));
            // ClientConfigurationSystem is internal, so an instance is created by reflection and
            // stored in ConfigurationManager's private configSystem field.
            var applicationConfiguration = typeof(ConfigurationManager).Assembly.GetType("System.Configuration.ClientConfigurationSystem");
            typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Activator.CreateInstance(applicationConfiguration, true));
            // A single route, {accountID}/{controller}/{action}, whose data tokens carry area
            // Accounts.
            RouteTable.Routes.Add(new Route("{accountID}/{controller}/{action}", null, null, new RouteValueDictionary { { "area", "Accounts" } }, new MvcRouteHandler()));
        }

        /// <param name="path">The page, e.g. "1002/Account/List".</param>
        /// <param name="user">The signed-in user; none for an anonymous request.</param>
        /// <param name="cookies">The Cookie header.</param>
        /// <param name="session">The session of an earlier request; a new one without.</param>
        /// <param name="initialize">False to leave out HCPInitialization.</param>
        public HcpRequest(string path, string query = "", string user = null, string cookies = null, string referrer = null, HttpSessionStateContainer session = null, bool initialize = true)
            : base(path, query, new StringWriter())
        {
            // Cookies and referrer go into headers before the context is built, because
            // HttpContext reads request headers from this worker request.
            if (cookies != null)
            {
                this.headers[HeaderCookie] = cookies;
            }

            if (referrer != null)
            {
                this.headers[HeaderReferer] = referrer;
            }

            // Static helpers read HttpContext.Current, so each new HcpRequest replaces the request
            // they act on.
            this.Context = new HttpContext(this);
            HttpContext.Current = this.Context;
            // A new in-process session has a fresh ID, a timeout of 20 and cookie mode. A given
            // session is reused as it is, so its items carry over.
            this.SessionState = session ?? new HttpSessionStateContainer(Guid.NewGuid().ToString("N"), new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false);
            SessionStateUtility.AddHttpSessionStateToContext(this.Context, this.SessionState);
            this.Route = RouteTable.Routes.GetRouteData(new HttpContextWrapper(this.Context));
            // Request.RequestContext is set through reflection so that code reading it gets this
            // route.
            typeof(HttpRequest).GetProperty("RequestContext").SetValue(this.Context.Request, new RequestContext(new HttpContextWrapper(this.Context), this.Route));

            var application = this.Context.Application;
            // Clearing the application state stops flags set by one test, such as
            // IsMultiPackageEnabled, from reaching the next request.
            application.Clear();
            application["MaxNumberOfServicePerRequest"] = "100";
            application["ResellerDomainRewriteEnabled"] = "false";
            application["sharedSelmevikGuiCookieDomain"] = "127.0.0.1";
            application["sharedSelmevikGuiCookiePath"] = "/";
            application["HostingControlPanelRawURL"] = "http://127.0.0.1:8400/";
            application["SelmevikIdentityRawURL"] = "http://127.0.0.1:8402/";
            // Empties HttpRuntime.Cache, which is shared by the process, so results cached during
            // an earlier request are not reused.
            HttpRuntime.Cache.Cast<System.Collections.DictionaryEntry>().ToList().ForEach(entry => HttpRuntime.Cache.Remove((string)entry.Key));

            // With no user, the identity has an empty name. The principal is set on both the
            // context and the thread.
            IPrincipal principal = new GenericPrincipal(new GenericIdentity(user ?? string.Empty), new string[0]);
            this.Context.User = principal;
            Thread.CurrentPrincipal = principal;

            // A bare controller with this route's context gives HCPInitialization a
            // ControllerContext and ViewData to write to.
            var controller = new PageController();
            controller.ControllerContext = new ControllerContext(new HttpContextWrapper(this.Context), this.Route, controller);
            this.Controller = controller;
            if (initialize)
            {
                // HCPInitialization is an action filter, so it is run directly through
                // OnActionExecuting with a descriptor for PageController.Page and no action
                // parameters.
                var action = new ReflectedActionDescriptor(typeof(PageController).GetMethod("Page"), "Page", new ReflectedControllerDescriptor(typeof(PageController)));
                new HCPInitializationAttribute().OnActionExecuting(new ActionExecutingContext(controller.ControllerContext, action, new Dictionary<string, object>()));
            }
        }

        public HttpContext Context { get; }

        public HttpSessionStateContainer SessionState { get; }

        public HttpSessionState Session => this.Context.Session;

        public RouteData Route { get; }

        /// <summary>A controller of the page, on which HCPInitialization ran.</summary>
        public Controller Controller { get; }

        /// <summary>
        /// Server name and port match the URLs in the application settings and the referrer test.
        /// </summary>
        public override string GetServerName() => "127.0.0.1";

        public override int GetLocalPort() => 8400;

        /// <summary>
        /// Returns a header set by the constructor, or otherwise whatever SimpleWorkerRequest gives
        /// for that index.
        /// </summary>
        public override string GetKnownRequestHeader(int index)
        {
            string value;
            return this.headers.TryGetValue(index, out value) ? value : base.GetKnownRequestHeader(index);
        }

        /// <summary>
        /// Exists only so that a controller and an action descriptor can be built; Page returns
        /// null.
        /// </summary>
        private class PageController : Controller
        {
            public ActionResult Page() => null;
        }
    }

    /// <summary>
    /// Registers the Collection name with xunit and turns off parallel runs. Test classes join the
    /// collection through that name.
    /// </summary>
    [CollectionDefinition(HcpRequest.Collection, DisableParallelization = true)]
    public class HcpRequestCollection
    {
    }
}
