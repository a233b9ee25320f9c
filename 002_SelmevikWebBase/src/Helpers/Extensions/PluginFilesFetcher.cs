/*
 * Reads a plugin's own config file, found from its CodeBase, and returns the CSS or JavaScript
 * file entries that apply to the current route. Both methods follow the same steps: remember the
 * process working directory, load the config, filter the file list by area, controller and action,
 * log any failure inside the filter step, and set the working directory back. A failure inside the
 * try returns the list as filled so far instead of throwing.
 */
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
    public class PluginFilesFetcher
    {
        public static List<CssFile> FetchCssFileNames(RouteData routeData, string configFilePath, string codeBase)
        {
            List<CssFile> cssFilesList = new List<Selmevik.Web.Base.Configs.CssFile>();

            // The config load below can change the working directory, so the value is captured
            // here and set back after the try.
            string currentDirectory = Directory.GetCurrentDirectory();

            //i started from web then the ConfigurationManager in PluginLoaderHelper.GetConfigFile will throw exception if we don't have custom explodeconfiguration so
            //we need to set current directory back to orignial after it
            Configuration pluginConfigFile = PluginLoaderHelper.GetConfigFile(codeBase, PluginSettingsFetcher.GetConfigFilePath(codeBase));
            
            try
            {
                // Each of the three route parts filters only when both the entry and the route
                // have it. A blank entry field, or a route without that key, lets the entry
                // through. Area is read from DataTokens, and controller and action from Values.
                // The comparison is case-sensitive. Example: an entry with Controller "Home" and
                // no Area or Action is kept for Home/Index and Home/About but dropped for
                // Account/Login.
                cssFilesList.AddRange(AppConfig.GetAppConfigSection(pluginConfigFile).CssFileList.Cast<CssFile>().Where(cssFile =>
                {
                    return (string.IsNullOrEmpty(cssFile.Area) || !routeData.DataTokens.ContainsKey("area") ||
                        cssFile.Area == routeData.DataTokens["area"].ToString()) && (string.IsNullOrEmpty(cssFile.Controller) || !routeData.Values.ContainsKey("controller") ||
                        cssFile.Controller == routeData.Values["controller"].ToString()) && (string.IsNullOrEmpty(cssFile.Action) || !routeData.Values.ContainsKey("action") ||
                        cssFile.Action == routeData.Values["action"].ToString());
                }));
            }
            catch (Exception exception)
            {
                WebBaseLogger.LogWebBaseException(exception);
            }

            Directory.SetCurrentDirectory(currentDirectory);

            return cssFilesList;
        }

        public static List<JavscriptFile> FetchJavascriptFileNames(RouteData routeData, string configFilePath, string codeBase)
        {
            var javascriptFilesList = new List<JavscriptFile>();

            string currentDirectory = Directory.GetCurrentDirectory();

            //i started from web then the ConfigurationManager in PluginLoaderHelper.GetConfigFile will throw exception if we don't have custom explodeconfiguration so
            //we need to set current directory back to orignial after it
            Configuration pluginConfigFile = PluginLoaderHelper.GetConfigFile(codeBase, PluginSettingsFetcher.GetConfigFilePath(codeBase));
           
            try
            {
                // Same three-part filter as for CSS files, applied to the JavascriptFilesList
                // section.
                javascriptFilesList.AddRange(AppConfig.GetAppConfigSection(pluginConfigFile).JavascriptFilesList.Cast<JavscriptFile>().Where(javascriptFile =>
                {
                    return (string.IsNullOrEmpty(javascriptFile.Area) || !routeData.DataTokens.ContainsKey("area") ||
                        javascriptFile.Area == routeData.DataTokens["area"].ToString()) && (string.IsNullOrEmpty(javascriptFile.Controller) || !routeData.Values.ContainsKey("controller") ||
                        javascriptFile.Controller == routeData.Values["controller"].ToString()) && (string.IsNullOrEmpty(javascriptFile.Action) || !routeData.Values.ContainsKey("action") ||
                        javascriptFile.Action == routeData.Values["action"].ToString());
                }));
            }
            catch (Exception exception)
            {
                WebBaseLogger.LogWebBaseException(exception);
            }

            // Runs after the catch, so the directory is restored both after a successful filter
            // and after a logged failure.
            Directory.SetCurrentDirectory(currentDirectory);

            return javascriptFilesList;
        }
    }
}
