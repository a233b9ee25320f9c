/*
 * Runs the translation editor two ways: against a live copy of the site, and directly against
 * resource files. The first test copies the site into a temp folder and edits that copy's
 * web.config and a derived nginx.conf so the copy runs on ports 8410/8411. It then starts a
 * FastCGI Mono server and nginx, reads a page, posts a translation to ResourceUpdate.axd and looks
 * for it in App_Data. Its finally block stops both processes before it deletes the copy. The
 * second test builds a neutral and a German MenuRender.resx and loads them through
 * TranslationDocument.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using Selmevik.Web.Base.MultilanguageEditor;
using Xunit;

namespace Selmevik.Tests
{
    /// <summary>
    /// 002's translation editor, on a copy of the site with translationOn, served beside the site
    /// at 127.0.0.1:8410: a page's resource strings are marked for the editor, and the
    /// translations the editor posts to its handler are saved into App_Data.
    /// </summary>
    public class TranslationEditorTests
    {
        [Fact]
        public void PageStringsAreMarkedAndPostedTranslationsSavedIntoAppData()
        {
            // A fresh GUID per run keeps parallel or leftover runs from sharing a folder.
            var folder = Path.Combine(Path.GetTempPath(), "translating-site-" + Guid.NewGuid().ToString("N"));
            // Waiting for cp to exit means the copy is complete before its web.config is read and
            // rewritten.
            Run("cp", "-r " + Site.Folder + " " + folder).WaitForExit();
            var config = Path.Combine(folder, "web.config");
            // Both replacements match exact text, so a web.config that lacks translationOn="false"
            // keeps its own setting in the copy.
            File.WriteAllText(config, File.ReadAllText(config).Replace("translationOn=\"false\"", "translationOn=\"true\"").Replace("127.0.0.1:8400", "127.0.0.1:8410"));
            // The run folder's nginx.conf is rewritten so its paths point into the copy, and its
            // ports 8400/8401 become 8410/8411, clear of the running site.
            File.WriteAllText(Path.Combine(folder, "nginx.conf"), File.ReadAllText(Path.Combine(Site.Folder, "../run/nginx.conf"))
                .Replace(Path.GetFullPath(Path.Combine(Site.Folder, "../run")), folder).Replace(Site.Folder, folder)
                .Replace("127.0.0.1:8400", "127.0.0.1:8410").Replace("127.0.0.1:8401", "127.0.0.1:8411"));
            // The server keeps running, so it is not awaited; it listens on 8411, the port the
            // rewritten nginx.conf now uses in place of 8401.
            var server = Run("fastcgi-mono-server4", "/applications=/:" + folder + " /socket=tcp:127.0.0.1:8411");
            Run("nginx", "-c " + folder + "/nginx.conf").WaitForExit();
            try
            {
                var site = new Site(new Uri("http://127.0.0.1:8410/"));
                // The copy compiles on its first request, so the page is read through FirstPage's
                // retries.
                var page = FirstPage(site, "Error/NotFound");
                Assert.Contains(">_0000. Sign out</a>", page);

                // One German translation of the SignOut key in the global MenuRender resources,
                // sent as JSON in the form field "translations".
                const string Posted = "[{\"AssignedNumber\":1,\"LanguageCode\":\"de\",\"Path\":\"App_GlobalResources/MenuRender\",\"TranslationKey\":\"SignOut\",\"TranslationValue\":\"Abmelden\",\"DefaultValue\":\"Sign out\"}]";
                var saved = site.Send(new HttpRequestMessage(HttpMethod.Post, "ResourceUpdate.axd") { Content = new FormUrlEncodedContent(new Dictionary<string, string> { { "translations", Posted } }) });
                Assert.Equal("OK", saved.Content.ReadAsStringAsync().Result);
                // Any App_Data file matching Translations*.resx passes if it holds the posted
                // value.
                Assert.Contains(Directory.GetFiles(Path.Combine(folder, "App_Data"), "Translations*.resx"), file => File.ReadAllText(file).Contains("<value>Abmelden</value>"));
            }
            finally
            {
                // Stopping with the same -c file signals this nginx instance; the folder is
                // deleted only after both processes have ended.
                Run("nginx", "-c " + folder + "/nginx.conf -s stop").WaitForExit();
                server.Kill();
                server.WaitForExit();
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void LanguageFileJoinsItsEntriesWhateverTheCaseOfItsLanguage()
        {
            var folder = Path.Combine(Path.GetTempPath(), "resources-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "App_GlobalResources"));
            var neutral = File.ReadAllText(Path.Combine(Site.Folder, "App_GlobalResources/MenuRender.resx"));
            File.WriteAllText(Path.Combine(folder, "App_GlobalResources/MenuRender.resx"), neutral);
            // The German file is the neutral one with only the Sign out value replaced.
            File.WriteAllText(Path.Combine(folder, "App_GlobalResources/MenuRender.de.resx"), neutral.Replace(">Sign out<", ">Abmelden<"));
            try
            {
                var document = new TranslationDocument { Path = Path.Combine(folder, "Translations.resx") };
                // "DE" is upper-case while the file is named .de.resx, so the test only passes if
                // the language code is matched without regard to case.
                document.GenerateTranslationDocument(folder, new[] { "DE" });

                // Single throws if the loaded translations hold no SignOut entry or more than one.
                var signOut = document.LoadFromResxFiles().Translations.Single(translation => translation.TranslationKey == "SignOut");
                Assert.Equal("Abmelden", signOut.TranslationValue);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>The page once the new site answers it (its first request compiles it).</summary>
        private static string FirstPage(Site site, string path)
        {
            for (var second = 0; ; second++)
            {
                try
                {
                    var response = site.Get(path);
                    // After 120 tries the body is returned even for a failing status, so the
                    // caller's assertion reports the failure.
                    if (response.IsSuccessStatusCode || second == 120)
                    {
                        return response.Content.ReadAsStringAsync().Result;
                    }
                }
                catch (AggregateException) when (second < 120)
                {
                }

                // One-second pauses give the site about two minutes to start.
                Thread.Sleep(1000);
            }
        }

        private static Process Run(string program, string arguments)
        {
            // UseShellExecute must be false for output redirection; the arguments string is split
            // by the process start, not by a shell.
            return Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true });
        }
    }
}
