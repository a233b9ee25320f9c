/*
 * Reads plugin configuration values by name through PluginSettingsFetcher, passing the executing
 * assembly's code base as the second argument, and derives the loading-screen flag from one of
 * these values.
 */
using System;
using System.Reflection;
using Selmevik.Web.Plugin.Accounts.Models;
using Selmevik.Web.Plugin.HCP.Provisioning.Helpers;
using Selmevik.Web.Plugin.ServiceReferences;
using atomium = Selmevik.Web.Plugin.ServiceReferences.SelmevikBillingApi;

namespace Selmevik.Web.Plugin.Accounts.Helpers
{
    public class AccountHelper
    {
        public static string FetchPluginParameterFromConfig(string pluginParameterName)
        {       
            return PluginSettingsFetcher.FetchSetting(pluginParameterName, Assembly.GetExecutingAssembly().CodeBase);
        }

        public static string FetchShowLoadingScreenFromConfig()
        {
            string value = FetchPluginParameterFromConfig("showLoadingScreen");

            // A missing or empty setting yields "false"; any other value is trimmed, so " true "
            // becomes "true".
            return string.IsNullOrEmpty(value) ? "false" : value.Trim();
        }
    }
}
