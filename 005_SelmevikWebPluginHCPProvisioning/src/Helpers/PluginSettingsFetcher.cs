/*
 * Reads plugin settings from a config file beside the plugin assembly, choosing a client- and
 * environment-specific variant when that file exists. Each lookup resolves the path through
 * GetConfigFilePath and loads the app config section. The working directory is saved before the
 * load and restored after it. Failures are logged and swallowed, so callers get null or an empty
 * list. A single-setting lookup also applies a per-theme filter from the session and can swap the
 * primary reseller domain for the current request's domain.
 */
using Selmevik.Web.Base.Configs;
using Selmevik.Web.Base.Helpers.General;
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Web;

namespace Selmevik.Web.Plugin.HCP.Provisioning.Helpers
{
	public class PluginSettingsFetcher
	{
		/// <summary>
		/// Returns the processed value as a string, or null when no setting matched or loading
		/// failed.
		/// </summary>
		public static string FetchSetting(string settingName, string codeBase)
                {
                        object result = FetchSetting(settingName, codeBase, true);
                        return result != null ? result.ToString() : null;
                }

                /// <summary>
                /// With returnValueOnly false, the matching PluginSetting itself is returned,
                /// without trimming or domain rewriting.
                /// </summary>
                public static object FetchSetting(string settingName, string codeBase, bool returnValueOnly) 
                {
                        PluginSetting resultPluginSetting = null;
                        var currentDirectory = System.IO.Directory.GetCurrentDirectory();
                    
                        try
		{
			var configFile = PluginLoaderHelper.GetConfigFile(codeBase, PluginSettingsFetcher.GetConfigFilePath(codeBase));
			var appConfigSection =
				AppConfig.GetAppConfigSection(configFile);

			var settingFound = false;
			foreach (PluginSettingsPlugin pluginSettings in appConfigSection.PluginSettingsList)
			{
				foreach (PluginSetting setting in pluginSettings)
				{
					// Names compare case-insensitively. A setting with a Theme counts only when it
					// equals the session's Theme, ignoring case; otherwise the search goes on. A
					// themed entry and a generic one can therefore share a name, and the first
					// that fits wins.
					if (setting.Name.ToUpper() == settingName.ToUpper())
					{
						settingFound = true;
						if (!string.IsNullOrEmpty(setting.Theme))
						{
							if (setting.Theme.ToLower() != HttpContext.Current.Session["Theme"].ToString().ToLower())
							{
								settingFound = false;
							}
						}
						if (settingFound)
						{
							resultPluginSetting = setting;
							break;
						}
					}
				}

				// The inner break only leaves one plugin's settings, so this stops the outer loop
				// too and keeps the first match.
				if (settingFound) { break; }
			}
                        }
                        catch(Exception ex) {
                            ActionTrail.HostingControlPanelLogger.LogHostingControlPanelException(ex);
                        }
                        System.IO.Directory.SetCurrentDirectory(currentDirectory);

                        if (resultPluginSetting != null && returnValueOnly) {
                                string value = resultPluginSetting.Value.Trim();
                                // Example: with PrimaryResellerDomain "D1" and a request whose
                                // root domain is "D2", a value "panel.D1/login" becomes
                                // "panel.D2/login". When the two domains are equal, the value is
                                // left as it is.
                                if (resultPluginSetting.UseResellerDomain && HttpContext.Current.Application["ResellerDomainRewriteEnabled"].ToString().ToLowerInvariant() == "true")
                                {
                                        string current = UriHelper.GetRootDomain(HttpContext.Current.Request.Url.AbsoluteUri, 1);
                                        string original = HttpContext.Current.Application["PrimaryResellerDomain"].ToString();
                                        if (current != original)
                                        {
                                                value = value.Replace(original, current);
                                        }
                                }
                                return value;
                        }

                        return resultPluginSetting;
                }

                /// <summary>
                /// Takes the first settings group whose PluginName equals pluginName exactly
                /// (case-sensitive) and returns all its settings. An unknown name or a load failure
                /// gives an empty list.
                /// </summary>
                public static System.Collections.Generic.List<PluginSetting> FetchPluginSettingsList(string pluginName, string codeBase)
                {
                        System.Collections.Generic.List<PluginSetting> resultSettingsList = new System.Collections.Generic.List<PluginSetting>();
                        var currentDirectory = System.IO.Directory.GetCurrentDirectory();

                        try
		{
			var configFile = PluginLoaderHelper.GetConfigFile(codeBase, PluginSettingsFetcher.GetConfigFilePath(codeBase));
			var appConfigSection =
				AppConfig.GetAppConfigSection(configFile);

			var pluginSettings = appConfigSection.PluginSettingsList.Cast<PluginSettingsPlugin>().ToList().Find(
				p => p.PluginName == pluginName);
			if (pluginSettings != null) 
			                    
			    resultSettingsList.AddRange(pluginSettings.Cast<PluginSetting>());
		}
                        catch(Exception ex) {
                            ActionTrail.HostingControlPanelLogger.LogHostingControlPanelException(ex);
                        }
                        System.IO.Directory.SetCurrentDirectory(currentDirectory);

                        return resultSettingsList;
                }

		public static string GetConfigFilePath(string codeBase)
		{
			// The default is the assembly path with ".config" appended.
			var configFilePath = string.Format("{0}.config", GetAssemblyFilePath(codeBase));

			// Without an HTTP context, or when either application value is missing, only the
			// default path is used.
			if (HttpContext.Current != null &&
				HttpContext.Current.Application["SelmevikClient"] != null &&
				HttpContext.Current.Application["ApplicationEnvironment"] != null)
			{
				// Example: assembly C:\bin\Plugin.dll, client "Alpha" and environment "Pre_Prod"
				// give C:\bin\Plugin.dll.alpha.preprod.config. That path is used only if the file
				// exists; otherwise C:\bin\Plugin.dll.config is kept.
				var clientConfigFilePath =
					string.Format("{0}.{1}.{2}.config", GetAssemblyFilePath(codeBase),
					HttpContext.Current.Application["SelmevikClient"].ToString().ToLower(),
					HttpContext.Current.Application["ApplicationEnvironment"].ToString().ToLower().Replace("_", string.Empty).Replace("-", string.Empty));

				if (File.Exists(clientConfigFilePath))
				{
					configFilePath = clientConfigFilePath;
				}
			}

			return configFilePath;
		}

		private static string GetAssemblyFilePath(string codeBase)
		{
			// A codeBase with a host, such as a network share, becomes a path through
			// Uri.LocalPath; otherwise the URI's path is taken directly. Percent escapes such as
			// %20 are decoded in both cases.
			var codeBaseUri = new UriBuilder(codeBase);
			return Uri.UnescapeDataString(!string.IsNullOrEmpty(codeBaseUri.Host)
				? codeBaseUri.Uri.LocalPath
				: codeBaseUri.Path);
		}
	}
}
