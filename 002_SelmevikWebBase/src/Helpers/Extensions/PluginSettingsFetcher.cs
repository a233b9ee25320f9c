/*
 * Looks up a named plugin setting in the config file that sits beside a plugin assembly, and
 * builds that file's path from the assembly CodeBase. FetchSetting gets the path from
 * GetConfigFilePath, which uses GetAssemblyFilePath. It loads the config with the working
 * directory saved and restored around the load, then scans the settings of each plugin in turn.
 * When reseller rewriting is on, a value can be rewritten to the request's domain, so both the
 * lookup and the rewrite depend on HttpContext.Current.
 */
using System;
using System.Linq;
using Selmevik.Web.Base.Configs;
using System.Configuration;
using Selmevik.ActionTrail.Logging;
using Selmevik.Web.Base.ActionTrail;
using System.Web;
using Selmevik.Web.Base.Helpers.General;
using System.IO;

namespace Selmevik.Web.Base.Helpers.Extensions
{
    public class PluginSettingsFetcher
    {
        public static string FetchSetting(string settingName, string codeBase)
        {
            // Passing true makes the other overload return the trimmed value as a string, or null
            // when no entry matched.
            var expectedNull = FetchSetting(settingName, codeBase, true);
            return expectedNull != null ? expectedNull.ToString() : null;
        }

        public static object FetchSetting(string settingName, string codeBase, bool returnValueOnly)
        {
            PluginSetting foundPluginSetting = null;

            string currentDirectory = Directory.GetCurrentDirectory();

            try
            {
                //i started from web then the ConfigurationManager in PluginLoaderHelper.GetConfigFile will throw exception if we don't have custom explodeconfiguration so
                //we need to set current condiguration back to orignial after it
                Configuration pluginConfigFile = PluginLoaderHelper.GetConfigFile(codeBase, GetConfigFilePath(codeBase));

                AppConfig appConfig = AppConfig.GetAppConfigSection(pluginConfigFile);

                bool goNext = false;
                // Entries are scanned in config order across plugins. The first entry whose name
                // matches case-insensitively and whose theme is empty or equals the session
                // "Theme" is taken, and goNext then breaks out of both loops. A themed entry
                // listed after a matching generic one is never reached. The session theme is read
                // only for entries that carry a theme.
                foreach (PluginSettingsPlugin pluginSettingsPlugin in appConfig.PluginSettingsList)
                {
                    foreach (PluginSetting pluginSetting in pluginSettingsPlugin)
                    {
                        // When a theme is specified, first look for that theme's matching setting. Then add the generic setting if none was found yet.
                        if (pluginSetting.Name.ToUpper() == settingName.ToUpper())
                        {
                            goNext = true;

                            if (!string.IsNullOrEmpty(pluginSetting.Theme))
                            {
                                if (pluginSetting.Theme.ToLower() != HttpContext.Current.Session["Theme"].ToString().ToLower())
                                {
                                    goNext = false;
                                }
                            }

                            if (goNext)
                            {
                                foundPluginSetting = pluginSetting;
                                break;
                            }
                        }
                    }

                    if (goNext)
                    {
                        break;
                    }
                }
            }
            catch (Exception exception)
            {
                WebBaseLogger.LogWebBaseException(exception);
            }

            Directory.SetCurrentDirectory(currentDirectory);


            // With no match, the else branch returns null whatever returnValueOnly is. With a
            // match and returnValueOnly false, the PluginSetting itself is returned, untrimmed and
            // without the domain rewrite.
            if (foundPluginSetting != null && returnValueOnly)
            {
                string ret = foundPluginSetting.Value.Trim();
                if (foundPluginSetting.UseResellerDomain && HttpContext.Current.Application["ResellerDomainRewriteEnabled"].ToString().ToLowerInvariant() == "true")
                {
                    string currentDomain = UriHelper.GetRootDomain(HttpContext.Current.Request.Url.AbsoluteUri, 1);
                    string requestedDomain = HttpContext.Current.Application["PrimaryResellerDomain"].ToString();

                    if (currentDomain != requestedDomain)
                    {
                        ret = ret.Replace(requestedDomain, currentDomain);
                    }
                }
                return ret;
            }
            else
            {
                return foundPluginSetting;
            }
        }

        public static string GetConfigFilePath(string codeBase)
        {
            // The default path is the assembly path plus ".config". When application state names
            // both a client and an environment, a more specific file is preferred if it exists:
            // the client lower-cased, then the environment lower-cased with underscores and
            // hyphens removed. Example: Plugin.dll with client "Demo" and environment "Pre_Prod"
            // tries Plugin.dll.demo.preprod.config and falls back to Plugin.dll.config.
            string configPath = string.Format("{0}.config", GetAssemblyFilePath(codeBase));

            if (System.Web.HttpContext.Current != null
                && System.Web.HttpContext.Current.Application["SelmevikClient"] != null
                && System.Web.HttpContext.Current.Application["ApplicationEnvironment"] != null)
            {
                string configPathWithClientAndEnvd = string.Format("{0}.{1}.{2}.config", GetAssemblyFilePath(codeBase),
                    System.Web.HttpContext.Current.Application["SelmevikClient"].ToString().ToLower(),
                    System.Web.HttpContext.Current.Application["ApplicationEnvironment"].ToString().ToLower().Replace("_", string.Empty).Replace("-", string.Empty));

                if (File.Exists(configPathWithClientAndEnvd))
                {
                    configPath = configPathWithClientAndEnvd;
                }
            }

            return configPath;
        }

        private static string GetAssemblyFilePath(string codeBase)
        {
            // CodeBase is normally a file URI, whose LocalPath keeps the \\server prefix of a UNC
            // share and gives a drive letter path its local form. Both are unescaped so %20
            // becomes a space.
            UriBuilder uri = new UriBuilder(codeBase);

            // A CodeBase that is not a file URI yields the builder's Path component instead, also
            // unescaped.
            return Uri.UnescapeDataString(uri.Uri.IsFile ? uri.Uri.LocalPath : uri.Path);
        }
    }
}
