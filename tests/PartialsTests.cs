/*
 * Tests PluginLoaderHelper in this process. One test reads tests/Partials.config's partials
 * through AppConfig and asks PopulatePartialsList for views of the Account controller while
 * switching the session's Theme. The other builds a temporary folder holding two plug-in folders
 * and checks that GetConfigFile finds the config each plug-in names in its own folder. Both first
 * create an HcpRequest, whose session the first test changes between lookups.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using Selmevik.Web.Base.Configs;
using Selmevik.Web.Base.Helpers.General;
using Xunit;

namespace Selmevik.Tests
{
    /// <summary>
    /// 002's partials: the page's configured partials of a container, by the session's theme
    /// (tests/Partials.config); and a plug-in's own config file.
    /// </summary>
    [Collection(HcpRequest.Collection)]
    public class PartialsTests
    {
        [Fact]
        public void ContainerPartialsOfThePageFollowTheSessionsTheme()
        {
            var request = new HcpRequest("1002/Account/List", initialize: false);
            // Partials.config is read from the test's output folder through a mapped exe
            // configuration.
            var file = new ExeConfigurationFileMap { ExeConfigFilename = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Partials.config") };
            var partials = AppConfig.GetAppConfigSection(ConfigurationManager.OpenMappedExeConfiguration(file, ConfigurationUserLevel.None)).PartialsList;

            // The configured list stays the same and only the session's theme changes between
            // lookups, so each result follows the theme alone.
            request.Session["Theme"] = "Light";
            Assert.Equal(new[] { "Landing" }, Actions(partials, "List", "top"));
            request.Session["Theme"] = "Default";
            Assert.Equal(new[] { "Loader" }, Actions(partials, "List", "top"));
            // An empty container name yields the top partial together with the others, in
            // configured order.
            Assert.Equal(new[] { "Loader", "Search" }, Actions(partials, "List", string.Empty));
            // The Landing view has no partial in the top container.
            Assert.Empty(Actions(partials, "Landing", "top"));
        }

        [Fact]
        public void EachPluginReadsTheConfigFileItNamesBesideItsOwnAssembly()
        {
            new HcpRequest("1002/Account/List", initialize: false);
            // A uniquely named temporary folder keeps runs from colliding.
            var folder = Path.Combine(Path.GetTempPath(), "plugins-" + Guid.NewGuid().ToString("N"));
            var plugins = new[] { "First", "Second" };
            try
            {
                // Each plug-in names its own "Pages.config" beside it.
                foreach (var plugin in plugins)
                {
                    Directory.CreateDirectory(Path.Combine(folder, plugin));
                    // A minimal configuration file is enough for GetConfigFile to open.
                    File.WriteAllText(Path.Combine(folder, plugin, "Pages.config"), "<configuration />");
                }

                // Each plug-in's .dll path is passed as a file URI, and the resolved FilePath must
                // be the config in that same plug-in's folder.
                Assert.Equal(plugins.Select(plugin => Path.Combine(folder, plugin, "Pages.config")), plugins.Select(plugin => PluginLoaderHelper.GetConfigFile(new Uri(Path.Combine(folder, plugin, plugin + ".dll")).AbsoluteUri, "Pages.config").FilePath));
            }
            finally
            {
                // Deleted recursively in finally, so the folder is removed even when the assertion
                // fails.
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Collects the actions of the partials PopulatePartialsList adds for the Account
        /// controller's view in the Accounts plug-in and the given container.
        /// </summary>
        private static IEnumerable<string> Actions(PartialsList configured, string view, string container)
        {
            var found = new List<PartialItems>();
            PluginLoaderHelper.PopulatePartialsList(configured, "Account", view, "Accounts", false, found, container);
            return found.Select(partial => partial.Action);
        }
    }
}
