/*
 * Finds the master page location for a controller, action and area. It looks first in the host
 * application's configuration and then in the plugin's own config file located through the code
 * base. The working directory is restored after the plugin lookup.
 */
using System;
using System.IO;
using Selmevik.Web.Base.Configs;
using Selmevik.Web.Base.Helpers.General;
using Selmevik.Web.Plugin.HCP.Provisioning.Helpers.ActionTrail;

namespace Selmevik.Web.Plugin.HCP.Provisioning.Helpers
{
    public class MasterPageLocationFetcher
    {
        public static bool FetchMasterPageLocation(string controller, string action, string area, out string location, string configFilePath, string codeBase)
        {
            // A missing controller or action yields an empty location and false, with no lookup.
            if (string.IsNullOrEmpty(controller) || string.IsNullOrEmpty(action))
            {
                location = string.Empty;
                return false;
            }

            location = null;

            // A true return here means the host configuration had a match, and location holds it.
            if (!PluginLoaderHelper.PopulateMasterPageLocation(AppConfig.Instance.MasterPageLocationsList, controller, action, area, false, out location))
            {
                string originalDirectory = Directory.GetCurrentDirectory();
                var configFile = PluginLoaderHelper.GetConfigFile(codeBase, PluginSettingsFetcher.GetConfigFilePath(codeBase));
                
                bool resultFound = false;

                try
                {
                    // An exception here is logged and the method returns false. The finally block
                    // puts the working directory back either way.
                    resultFound = PluginLoaderHelper.PopulateMasterPageLocation(AppConfig.GetAppConfigSection(configFile).MasterPageLocationsList, controller, action, area, true, out location);
                }
                catch (Exception ex)
                {
                    HostingControlPanelLogger.LogHostingControlPanelException(ex);
                }
                finally
                {
                    Directory.SetCurrentDirectory(originalDirectory);
                }

                return resultFound;
            }
            else
            {
                return true;
            }
        }
    }
}
