using System;
using System.Linq;
using Selmevik.Web.Base.Configs;
using System.Configuration;
using Selmevik.ActionTrail.Logging;
using Selmevik.Web.Base.ActionTrail;
using System.Web.Routing;
using System.IO;
using Selmevik.Web.Base.Helpers.General;

namespace Selmevik.Web.Base.Helpers.Extensions
{
    public class MasterPageLocationFetcher
    {
        /// <summary>
        /// Finds the master page for a controller and action, first in the host app's own config
        /// section and then in the plugin's config file. Returns false with an empty location when
        /// controller or action is empty.
        /// </summary>
        public static bool FetchMasterPageLocation(string controller, string action, string area, out string location, string configFilePath, string codeBase)
        {
            if (string.IsNullOrEmpty(controller) || string.IsNullOrEmpty(action))
            {
                location = string.Empty;
                return false;
            }

            // Look for the master page file in the current app's AppConfig section
            if (!PluginLoaderHelper.PopulateMasterPageLocation(AppConfig.Instance.MasterPageLocationsList, controller, action, area, false, out location))
            {
                // The working directory is saved here and restored in the finally block, even when
                // the lookup throws.
                string currentDirectory = Directory.GetCurrentDirectory();

                bool masterPageLocationFound = false;

                try
                {
                    //if started from web then the ConfigurationManager in PluginLoaderHelper.GetConfigFile will throw exception if we don't have custom explodeconfiguration so
                    //we need to set current directory back to orignial after it
                    Configuration pluginConfigFile = PluginLoaderHelper.GetConfigFile(codeBase, PluginSettingsFetcher.GetConfigFilePath(codeBase));

                    // Look for the master page file in the plugin's config file
                    masterPageLocationFound = PluginLoaderHelper.PopulateMasterPageLocation(AppConfig.GetAppConfigSection(pluginConfigFile).MasterPageLocationsList, controller, action, area, true, out location);
                }
                catch (Exception exception)
                {
                    // A failing plugin config is logged and reported as not found, so the caller
                    // falls back instead of seeing an exception.
                    WebBaseLogger.LogWebBaseException(exception);
                }
                finally
                {
                    Directory.SetCurrentDirectory(currentDirectory);
                }

                return masterPageLocationFound;
            }

            return true;
        }
    }
}
