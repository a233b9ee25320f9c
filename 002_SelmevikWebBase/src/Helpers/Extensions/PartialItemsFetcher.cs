using System;
using System.Collections.Generic;
using System.Linq;
using Selmevik.Web.Base.Configs;
using System.Configuration;
using Selmevik.ActionTrail.Logging;
using Selmevik.Web.Base.ActionTrail;
using System.Web.Routing;
using RouteData = System.Web.Routing.RouteData;
using Selmevik.Web.Base.Helpers.General;
using System.IO;

namespace Selmevik.Web.Base.Helpers.Extensions
{
    public class PartialItemsFetcher
    {
        /// <summary>
        /// Returns a List&lt;PartialItems&gt; typed as object. It is empty when controller or
        /// action is empty, or when neither config lists partials for the route.
        /// </summary>
        public static object FetchPagePartialItems(string controller, string action, RouteData routeData, string configFilePath, string codeBase)
        {
            List<PartialItems> partialItemsList = new List<PartialItems>();

            if (string.IsNullOrEmpty(controller) || string.IsNullOrEmpty(action))
            {
                return partialItemsList;
            }
            else
            {
                // Look for the partials in the current app's AppConfig section
                if (!PluginLoaderHelper.PopulatePartialsList(AppConfig.Instance.PartialsList, controller, action, routeData.DataTokens.ContainsKey("area") ? routeData.DataTokens["area"].ToString() : string.Empty, false, partialItemsList, null))
                {
                    // The working directory is saved and restored after the try, but only when no
                    // exception escapes the catch.
                    string currentDirectory = Directory.GetCurrentDirectory();

                    //i started from web then the ConfigurationManager in PluginLoaderHelper.GetConfigFile will throw exception if we don't have custom explodeconfiguration so
                    //we need to set current directory back to orignial after it
                    Configuration pluginConfigFile = PluginLoaderHelper.GetConfigFile(codeBase, PluginSettingsFetcher.GetConfigFilePath(codeBase));

                    try
                    {
                        // Look for the partials in the plugin's config file
                        PluginLoaderHelper.PopulatePartialsList(AppConfig.GetAppConfigSection(pluginConfigFile).PartialsList, controller, action,
                            routeData.DataTokens.ContainsKey("area") ? routeData.DataTokens["area"].ToString() : string.Empty, true, partialItemsList, null);
                    }
                    catch (Exception exception)
                    {
                        WebBaseLogger.LogWebBaseException(exception);
                    }

                    Directory.SetCurrentDirectory(currentDirectory);
                }

                return partialItemsList;
            }
        }

        /// <summary>
        /// Same as FetchPagePartialItems, but only partials for the named container are kept, with
        /// the container passed through to PopulatePartialsList.
        /// </summary>
        public static object FetchPageContainerPartialItems(string controller, string action, RouteData routeData, string container, string configFilePath, string codeBase)
        {
            List<PartialItems> partialItemsList = new List<PartialItems>();

            if (string.IsNullOrEmpty(controller) || string.IsNullOrEmpty(action))
            {
                return partialItemsList;
            }
            else
            {
                // Look for the partials in the current app's AppConfig section
                if (!PluginLoaderHelper.PopulatePartialsList(AppConfig.Instance.PartialsList, controller, action,
                    routeData.DataTokens.ContainsKey("area") ? routeData.DataTokens["area"].ToString() : string.Empty, false, partialItemsList, container))
                {
                    string currentDirectory = Directory.GetCurrentDirectory();

                    //i started from web then the ConfigurationManager in PluginLoaderHelper.GetConfigFile will throw exception if we don't have custom explodeconfiguration so
                    //we need to set current directory back to orignial after it
                    Configuration pluginConfigFile = PluginLoaderHelper.GetConfigFile(codeBase, PluginSettingsFetcher.GetConfigFilePath(codeBase));

                    try
                    {
                        // Look for the partials in the plugin's config file
                        PluginLoaderHelper.PopulatePartialsList(AppConfig.GetAppConfigSection(pluginConfigFile).PartialsList, controller, action,
                            routeData.DataTokens.ContainsKey("area") ? routeData.DataTokens["area"].ToString() : string.Empty, true, partialItemsList, container);
                    }
                    catch (Exception exception)
                    {
                        WebBaseLogger.LogWebBaseException(exception);
                    }

                    Directory.SetCurrentDirectory(currentDirectory);
                }

                return partialItemsList;
            }
        }
    }
}
