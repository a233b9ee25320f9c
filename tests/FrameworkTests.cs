/*
 * The tests reach the site through Site, whose sessions start in the Light theme and keep a theme
 * chosen with ?theme; they check body classes, view markers, redirects, log files, and the css.axd
 * and js.axd links pulled out of page HTML with regular expressions. Get and Send return a
 * redirect unfollowed, and Follow chases it to the final page. The last tests call
 * SettingsCollection, FormRowHelper and LinkHelper directly, without the site.
 */
using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Web.Mvc;
using Selmevik.Web.Base.Minifiers.Settings;
using Xunit;

namespace Selmevik.Tests
{
    /// <summary>
    /// 002's jobs on the running site: routes from configuration, the theme view engine, error
    /// pages, menus, the CSS and JS combining handlers and exception logging.
    /// </summary>
    public class FrameworkTests
    {
        [Fact]
        public void ViewsComeFromTheActiveThemeThenItsParentThenDefault()
        {
            var site = new Site();

            Assert.Contains("<body class=\"theme-Light\">", site.Page("Error/NotFound"));
            // NotFound is drawn by a view marked "light", Unknown by one marked "base";
            // NotEnoughPrivileges is checked only by its heading.
            Assert.Contains("id=\"NotFound\" class=\"light\"", site.Page("Error/NotFound"));
            Assert.Contains("id=\"Unknown\" class=\"base\"", site.Page("Error/Unknown"));
            Assert.Contains("<h1 id=\"NotEnoughPrivileges\">", site.Page("Error/NotEnoughPrivileges"));
        }

        [Fact]
        public void ThemeParameterSwitchesOnlyToAnUnlockedConfiguredTheme()
        {
            var site = new Site();

            // Neither Classic nor the unconfigured name moves the session off Light.
            Assert.Contains("theme-Light", site.Page("Error/Unknown?theme=Classic"));
            Assert.Contains("theme-Light", site.Page("Error/Unknown?theme=Nothing"));
            var page = site.Page("Error/Unknown?theme=Default");
            Assert.Contains("theme-Default", page);
            Assert.Contains("<h1 id=\"Unknown\">", page);
            // The switch sticks: later pages of the session use Default without the parameter.
            Assert.Contains("theme-Default", site.Page("Error/NotFound"));
        }

        [Fact]
        public void UnknownAddressEndsOnTheNotFoundPage()
        {
            var site = new Site();

            var first = site.Get("No/Such/Page");
            Assert.Equal(HttpStatusCode.Found, first.StatusCode);
            var last = site.Follow(first);
            Assert.Equal(HttpStatusCode.OK, last.StatusCode);
            Assert.Equal("/Error/NotFound", last.RequestMessage.RequestUri.AbsolutePath);
        }

        [Fact]
        public void ExceptionEndsOnTheUnknownPageAndIsLogged()
        {
            var site = new Site();
            var marker = Guid.NewGuid().ToString("N");

            // The query has a key holding the marker and the value %3Cscript%3E, "<script>" once
            // decoded, which the test expects to make the request fail.
            var response = site.Follow(site.Get("Error/NotFound?q" + marker + "=%3Cscript%3E"));

            Assert.Equal("/Error/Unknown", response.RequestMessage.RequestUri.AbsolutePath);
            // The failure is logged twice: appended to exceptions.log and written to a file of its
            // own under App_Data/Errors.
            Assert.Contains(marker, File.ReadAllText(Path.Combine(Site.Folder, "App_Data/Logs/exceptions.log")));
            Assert.Contains(Directory.GetFiles(Path.Combine(Site.Folder, "App_Data/Errors")), f => File.ReadAllText(f).Contains(marker));
        }

        [Fact]
        public void MenuItemsFollowTheirThemes()
        {
            var site = new Site();

            var light = site.Page("Error/NotFound");
            Assert.Contains("<a href=\"/Home/SignOut\">Sign out</a>", light);
            // The Help link's target depends on the theme: NotFound under Light, Unknown under
            // Default.
            Assert.Contains("Error/NotFound\">Help</a>", light);
            Assert.DoesNotContain("Error/Unknown\">Help</a>", light);

            var standard = site.Page("Error/NotFound?theme=Default");
            Assert.DoesNotContain("Error/NotFound\">Help</a>", standard);
            Assert.Contains("Error/Unknown\">Help</a>", standard);
        }

        [Fact]
        public void ThemeStylesAreCombinedMinifiedAndCompressed()
        {
            var site = new Site();
            var page = site.Page("Error/NotFound");
            // The first css.axd link on the page; "&amp;" is undone because the link was read from
            // HTML.
            var link = Regex.Match(page, "href=\"(/css.axd[^\"]+)\"").Groups[1].Value.Replace("&amp;", "&");
            Assert.Matches("href=\"/css.axd\\?f=Content%2fprint.css[^\"]*\" media=\"print\"", page);

            var request = new HttpRequestMessage(HttpMethod.Get, link);
            request.Headers.AcceptEncoding.ParseAdd("gzip");
            var response = site.Send(request);

            Assert.Equal("gzip", response.Content.Headers.ContentEncoding.Single());
            Assert.Equal("text/css", response.Content.Headers.ContentType.MediaType);
            // Both rules of the theme's styles arrive in one minified, gzip-compressed body.
            Assert.Equal("body{background-color:#fff;color:#333}#content{margin:1em}", Gunzip(response));
        }

        [Fact]
        public void CombinedStylesAreCachedPerTheme()
        {
            var light = new Site();
            var standard = new Site();
            light.Page("Error/NotFound");
            standard.Page("Error/NotFound?theme=Default");
            // f is "Content/site.css?m=1" percent-encoded; the same link answers with each
            // session's own theme styles, so a result cached for one theme must not serve the
            // other.
            const string Link = "css.axd?f=Content%2fsite.css%3fm%3d1&d=1";

            Assert.Equal("body{background-color:#fff;color:#333}", light.Get(Link).Content.ReadAsStringAsync().Result);
            Assert.Equal("body{font-family:sans-serif;color:#222}", standard.Get(Link).Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void ScriptsAreServedMinifiedThroughTheScriptHandler()
        {
            var site = new Site();
            var link = Regex.Match(site.Page("Error/NotFound"), "src=\"(/js.axd[^\"]+)\"").Groups[1].Value.Replace("&amp;", "&");

            var script = site.Get(link).Content.ReadAsStringAsync().Result;

            Assert.Contains("var selmevik=selmevik||{}", script);
            // No "//" may survive, so line comments must be gone, and any URL with a scheme would
            // fail this check too.
            Assert.DoesNotContain("//", script);
        }

        [Fact]
        public void SettingsGiveTheirValueOrTheDefault()
        {
            var settings = new SettingsCollection(new SettingsList { new SettingsNameValuePair { Name = "CSSCombineHandler.Minify", Value = "false" } });

            Assert.Equal("CSSCombineHandler.Minify", settings.Single().Name);
            // A missing name gives the fallback passed with it, here a string and below an int.
            Assert.Equal("default", settings["CSSCombineHandler.NoSuchSetting", "default"]);
            Assert.Equal(7, new SettingsCollection()["CSSCombineHandler.NoSuchSetting", 7]);
        }

        [Fact]
        public void FormRowAndLinkHelpersKeepWhatTheyAreGiven()
        {
            // FormRow joins text, content and message as given, so "<input />" stays unescaped.
            Assert.Equal("Name<input />Required", FormRowHelper.FormRow(null, new { text = "Name" }, new { content = "<input />" }, new { message = "Required" }));
            Assert.Equal("<a href=\"/Help\">Help</a>", LinkHelper.Link(null, "Help", new { href = "/Help" }));
            // Without an href the link gets "javascript:{}", and a given class is written before
            // it.
            Assert.Equal("<a class=\"more\" href=\"javascript:{}\">More</a>", LinkHelper.Link(null, "More", new { @class = "more" }));
        }

        /// <summary>Settings kept in a list, which enumerates them untyped.</summary>
        private class SettingsList : ArrayList, ISettingsSource
        {
            public ISetting Get(string field)
            {
                // The first setting with that name, or null when none; Cast throws if the list
                // holds anything that is not an ISetting.
                return this.Cast<ISetting>().FirstOrDefault(setting => setting.Name == field);
            }
        }

        private static string Gunzip(HttpResponseMessage response)
        {
            using (var reader = new StreamReader(new GZipStream(response.Content.ReadAsStreamAsync().Result, CompressionMode.Decompress)))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
