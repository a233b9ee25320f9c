/*
 * Builds the list of partial view items for a page from its controller, action and route area. The
 * lookup first runs against the application-wide config. When that call returns false, it runs
 * again against the plugin's own config file, which is resolved from codeBase. Both public methods
 * follow this same path, and the second also passes a container name through. Failures while
 * loading the plugin config are logged, not thrown, so the caller still gets a list.
 */
using Selmevik.Web.Base.Configs;
using Selmevik.Web.Base.Helpers.General;
using System;
using System.Web.Routing;
using RouteData = System.Web.Routing.RouteData;

namespace Selmevik.Web.Plugin.HCP.Provisioning.Helpers
{
	public class PartialItemsFetcher
	{
		public static object FetchPagePartialItems(string controller, string action, RouteData routeData, string configFilePath, string codeBase)
		{
			var result = new System.Collections.Generic.List<PartialItems>();
			// A missing controller or action returns an empty list, not null, so callers can bind
			// the result without a null check.
			if (string.IsNullOrEmpty(controller) || string.IsNullOrEmpty(action))
			{
				return result;
			}

			// The area comes from the route's DataTokens, not its Values, and a route without an
			// area token is matched with an empty string. A false return sends the lookup on to
			// the plugin's own config file.
			if (!PluginLoaderHelper.PopulatePartialsList(AppConfig.Instance.PartialsList, controller, action, routeData.DataTokens.ContainsKey("area") ? routeData.DataTokens["area"].ToString() : string.Empty, false, result))
			{
				// The working directory is saved before the plugin config is resolved and restored
				// after the try/catch, so it is reset even when the section lookup throws.
				var currentDirectory = System.IO.Directory.GetCurrentDirectory();
				var configFile = PluginLoaderHelper.GetConfigFile(codeBase, PluginSettingsFetcher.GetConfigFilePath(codeBase));
				try
				{
					PluginLoaderHelper.PopulatePartialsList(AppConfig.GetAppConfigSection(configFile).PartialsList, controller, action, routeData.DataTokens.ContainsKey("area") ? routeData.DataTokens["area"].ToString() : string.Empty, true, result);
				}
				catch(Exception ex) {
					ActionTrail.HostingControlPanelLogger.LogHostingControlPanelException(ex);
				}
				System.IO.Directory.SetCurrentDirectory(currentDirectory);
			}

			return result;
		}

		public static object FetchPageContainerPartialItems(string controller, string action, RouteData routeData, string container, string configFilePath, string codeBase)
		{
			var result = new System.Collections.Generic.List<PartialItems>();
			if (string.IsNullOrEmpty(controller) || string.IsNullOrEmpty(action))
			{
				return result;
			}

			// Same two-stage lookup as FetchPagePartialItems, with container passed through to
			// PopulatePartialsList in both stages.
			if (!PluginLoaderHelper.PopulatePartialsList(AppConfig.Instance.PartialsList, controller, action, routeData.DataTokens.ContainsKey("area") ? routeData.DataTokens["area"].ToString() : string.Empty, false, result, container))
			{
				var currentDirectory = System.IO.Directory.GetCurrentDirectory();
				var configFile = PluginLoaderHelper.GetConfigFile(codeBase, PluginSettingsFetcher.GetConfigFilePath(codeBase));
				try {
					PluginLoaderHelper.PopulatePartialsList(AppConfig.GetAppConfigSection(configFile).PartialsList, controller, action, routeData.DataTokens.ContainsKey("area") ? routeData.DataTokens["area"].ToString() : string.Empty, true, result, container);
				}
				catch(Exception ex) {
					ActionTrail.HostingControlPanelLogger.LogHostingControlPanelException(ex);
				}
				System.IO.Directory.SetCurrentDirectory(currentDirectory);
			}
		
			return result;
		}
	}
}
