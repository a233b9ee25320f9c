/*
 * Selects the CSS and JavaScript file entries in the plugin's config file that apply to the
 * current route. Each method resolves the config path from codeBase and filters the configured
 * list by area, controller and action. It then restores the working directory it saved first. A
 * load or filter failure is logged and returns whatever was added before it, normally an empty
 * list.
 */
using Selmevik.Web.Base.Configs;
using Selmevik.Web.Base.Helpers.General;
using System;
using System.Linq;
using System.Web.Routing;
using RouteData = System.Web.Routing.RouteData;

namespace Selmevik.Web.Plugin.HCP.Provisioning.Helpers
{
	public class PluginFilesFetcher
	{
		public static System.Collections.Generic.List<CssFile> FetchCssFileNames(RouteData routeData, string configFilePath, string codeBase)
		{
			var result = new System.Collections.Generic.List<CssFile>();
			var currentDirectory = System.IO.Directory.GetCurrentDirectory();
			var configFile = PluginLoaderHelper.GetConfigFile(codeBase, PluginSettingsFetcher.GetConfigFilePath(codeBase));
			try {
				// An entry is kept when, for each of area, controller and action, its own field is
				// empty, the route lacks that key, or the two are equal (case-sensitive). Example:
				// an entry with Area "Admin", no Controller and Action "Edit" is kept for area
				// Admin and action Edit under any controller, but dropped for action Index.
				result.AddRange(AppConfig.GetAppConfigSection(configFile).CssFileList.Cast<CssFile>().Where(cssFile => (string.IsNullOrEmpty(cssFile.Area) || !routeData.DataTokens.ContainsKey("area") || cssFile.Area == routeData.DataTokens["area"].ToString())
				&& (string.IsNullOrEmpty(cssFile.Controller) || !routeData.Values.ContainsKey("controller") || cssFile.Controller == routeData.Values["controller"].ToString())
				&& (string.IsNullOrEmpty(cssFile.Action) || !routeData.Values.ContainsKey("action") || cssFile.Action == routeData.Values["action"].ToString())));
			}
			catch(Exception ex) {
				ActionTrail.HostingControlPanelLogger.LogHostingControlPanelException(ex);
			}
			System.IO.Directory.SetCurrentDirectory(currentDirectory);
			return result;
		}

		public static System.Collections.Generic.List<JavscriptFile> FetchJavascriptFileNames(RouteData routeData, string configFilePath, string codeBase)
		{
			var result = new System.Collections.Generic.List<JavscriptFile>();
			var currentDirectory = System.IO.Directory.GetCurrentDirectory();
			var configFile = PluginLoaderHelper.GetConfigFile(codeBase, PluginSettingsFetcher.GetConfigFilePath(codeBase));
			try {
				// Same three-part filter as for CSS files, applied to the JavaScript list from the
				// same config section.
				result.AddRange(AppConfig.GetAppConfigSection(configFile).JavascriptFilesList.Cast<JavscriptFile>().Where(javascriptFile => (string.IsNullOrEmpty(javascriptFile.Area) || !routeData.DataTokens.ContainsKey("area") || javascriptFile.Area == routeData.DataTokens["area"].ToString())
				&& (string.IsNullOrEmpty(javascriptFile.Controller) || !routeData.Values.ContainsKey("controller") || javascriptFile.Controller == routeData.Values["controller"].ToString())
				&& (string.IsNullOrEmpty(javascriptFile.Action) || !routeData.Values.ContainsKey("action") || javascriptFile.Action == routeData.Values["action"].ToString())));
			}
			catch(Exception ex) {
				ActionTrail.HostingControlPanelLogger.LogHostingControlPanelException(ex);
			}
			System.IO.Directory.SetCurrentDirectory(currentDirectory);
			return result;
		}
	}
}
