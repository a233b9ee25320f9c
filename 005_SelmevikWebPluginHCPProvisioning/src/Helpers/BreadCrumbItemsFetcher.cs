/*
 * Builds the breadcrumb trail for a controller action. It looks first in the host application's
 * configuration and, if that finds nothing, in the plugin's own config file located through the
 * code base. The route's "area" data token, or an empty string when absent, and the route values
 * are passed to each lookup. Items are appended to a single list, which is returned typed as
 * object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web.Routing;
using RouteData = System.Web.Routing.RouteData;
using Selmevik.Web.Base.Configs;
using Selmevik.Web.Base.Helpers.General;
using Selmevik.Web.Plugin.HCP.Provisioning.Helpers.ActionTrail;

namespace Selmevik.Web.Plugin.HCP.Provisioning.Helpers
{
    public class BreadCrumbItemsFetcher
    {
        /// <summary>
        /// Returns an empty list when the controller or action is missing.
        /// </summary>
        public static object FetchPageBreadCrumbItems(string controller, string action, RouteData routeData,
                                                          string configFileName, string codeBase)
        {
            var breadCrumbList = new List<Selmevik.Web.Base.Helpers.General.BreadCrumbItems>();

            if (string.IsNullOrEmpty(controller) || string.IsNullOrEmpty(action))
            {
                return breadCrumbList;
            }


            // The host config lookup is passed false. A false return sends the search on to the
            // plugin config, which is passed true.
            if (!PluginLoaderHelper.PopulateBreadCrumbList(AppConfig.Instance.BreadCrumbList, controller, action,
                                                           routeData.DataTokens.ContainsKey("area") ? routeData.DataTokens["area"].ToString() : string.Empty, false,
                                                           routeData.Values, breadCrumbList))
            {
                // The working directory is saved here and restored afterwards.
                string originalDirectory = Directory.GetCurrentDirectory();
                var configFile = PluginLoaderHelper.GetConfigFile(codeBase,
                                                                  PluginSettingsFetcher.GetConfigFilePath(codeBase));

                // Any exception from the plugin lookup is logged and swallowed, so the caller
                // still gets whatever items were added.
                try
                {
                    PluginLoaderHelper.PopulateBreadCrumbList(AppConfig.GetAppConfigSection(configFile).BreadCrumbList,
                                                              controller, action,
                                                              routeData.DataTokens.ContainsKey("area")
                                                              ? routeData.DataTokens["area"].ToString()
                                                              : string.Empty, true, routeData.Values, breadCrumbList);
                }
                catch (Exception ex)
                {
                    HostingControlPanelLogger.LogHostingControlPanelException(ex);
                }
                Directory.SetCurrentDirectory(originalDirectory);
            }

            return breadCrumbList;
        }
    }
}
