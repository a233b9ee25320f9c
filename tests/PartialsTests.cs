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
    /// (tests/Partials.config).
    /// </summary>
    [Collection(HcpRequest.Collection)]
    public class PartialsTests
    {
        [Fact]
        public void ContainerPartialsOfThePageFollowTheSessionsTheme()
        {
            var request = new HcpRequest("1002/Account/List", initialize: false);
            var file = new ExeConfigurationFileMap { ExeConfigFilename = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Partials.config") };
            var partials = AppConfig.GetAppConfigSection(ConfigurationManager.OpenMappedExeConfiguration(file, ConfigurationUserLevel.None)).PartialsList;

            request.Session["Theme"] = "Light";
            Assert.Equal(new[] { "Landing" }, Actions(partials, "List", "top"));
            request.Session["Theme"] = "Default";
            Assert.Equal(new[] { "Loader" }, Actions(partials, "List", "top"));
            Assert.Equal(new[] { "Loader", "Search" }, Actions(partials, "List", string.Empty));
            Assert.Empty(Actions(partials, "Landing", "top"));
        }

        private static IEnumerable<string> Actions(PartialsList configured, string view, string container)
        {
            var found = new List<PartialItems>();
            PluginLoaderHelper.PopulatePartialsList(configured, "Account", view, "Accounts", false, found, container);
            return found.Select(partial => partial.Action);
        }
    }
}
