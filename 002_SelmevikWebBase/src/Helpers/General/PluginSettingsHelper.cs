/*
 * Holds the General-namespace copy of the plugin setting lookup, the breadcrumb item type and a
 * few small types. PluginSettingsHelper.FetchSetting gets the plugin's config path through
 * GetConfigFilePath and GetAssemblyFilePath. It loads the file with the working directory saved
 * and restored, scans the plugin settings and may rewrite the value to the request's domain.
 * Classes marked Obsolete with true as the second argument cause a compile error wherever they are
 * referenced. ConfigurationSettings reads the host's own "BASE" plugin settings using a theme the
 * caller supplies, not the session theme.
 */
using System;
using System.Linq;
using Selmevik.Web.Base.Configs;
using System.Configuration;
using Selmevik.ActionTrail.Logging;
using Selmevik.Web.Base.ActionTrail;
using System.Web;
using System.IO;

namespace Selmevik.Web.Base.Helpers.General
{
    public class PluginSettingsHelper
    {
        public static string FetchSetting(string settingName, string codeBase)
        {
            // true here makes the result the trimmed value string, or null.
            var expectedNull = FetchSetting(settingName, codeBase, true);
            return expectedNull != null ? expectedNull.ToString() : null;
        }

        /// <summary>
        /// Matches setting names case-insensitively across all plugins. The first entry whose theme
        /// is empty or equals the session "Theme" wins. The working directory is saved and
        /// restored around the lookup.
        /// </summary>
        public static object FetchSetting(string settingName, string codeBase, bool returnValueOnly)
        {
            PluginSetting foundPluginSetting = null;

            string currentDirectory = Directory.GetCurrentDirectory();

            try
            {
                //if started from web then the ConfigurationManager in PluginLoaderHelper.GetConfigFile will throw exception if we don't have custom explodeconfiguration so
                //we need to set current directory back to orignial after it
                Configuration pluginConfigFile = PluginLoaderHelper.GetConfigFile(codeBase, PluginSettingsHelper.GetConfigFilePath(codeBase));

                AppConfig appConfig = AppConfig.GetAppConfigSection(pluginConfigFile);

                // A name match sets moveNext, and an entry whose theme differs from the session
                // theme clears it again. If moveNext is still true after the inner loop, the outer
                // loop stops too, so a match in an earlier plugin ends the search before later
                // plugins are read.
                bool moveNext = false;
                foreach (PluginSettingsPlugin pluginSettingsPlugin in appConfig.PluginSettingsList)
                {
                    foreach (PluginSetting pluginSetting in pluginSettingsPlugin)
                    {
                        // When a theme is specified, first look for that theme's matching setting. Then add the generic setting if none was found yet.
                        if (pluginSetting.Name.ToUpper() == settingName.ToUpper())
                        {
                            moveNext = true;

                            if (!string.IsNullOrEmpty(pluginSetting.Theme))
                            {
                                if (pluginSetting.Theme.ToLower() != HttpContext.Current.Session["Theme"].ToString().ToLower())
                                {
                                    moveNext = false;
                                }
                            }

                            if (moveNext)
                            {
                                foundPluginSetting = pluginSetting;
                                break;
                            }
                        }
                    }

                    if (moveNext)
                    {
                        break;
                    }
                }
            }
            catch (Exception exception)
            {
                WebBaseLogger.LogWebBaseException(exception);
            }

            // Placed after the catch, so it runs both after a successful scan and after a logged
            // failure inside the try.
            Directory.SetCurrentDirectory(currentDirectory);

            // Without a match, the else branch returns null. With returnValueOnly false, the
            // PluginSetting object is returned as stored, without trimming or the domain rewrite.
            if (foundPluginSetting != null && returnValueOnly)
            {
                string ret = foundPluginSetting.Value.Trim();
                if (foundPluginSetting.UseResellerDomain && HttpContext.Current.Application["ResellerDomainRewriteEnabled"].ToString().ToLowerInvariant() == "true")
                {
                    string currentDomain = UriHelper.GetRootDomain( HttpContext.Current.Request.Url.AbsoluteUri, 1);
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
            // Example: for Plugin.dll, client "Demo" and environment "Pre-Prod", the candidate is
            // Plugin.dll.demo.preprod.config. That file is used only if it exists; otherwise the
            // path is Plugin.dll.config.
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
            UriBuilder uri = new UriBuilder(codeBase);

            // A file URI gives LocalPath, which keeps the server part of a UNC share, and any
            // other URI gives the builder's Path. Both are unescaped, so %20 becomes a space.
            return Uri.UnescapeDataString(uri.Uri.IsFile ? uri.Uri.LocalPath : uri.Path);
        }
    }

    [Obsolete("This class is not used anymore", true)]
    public class ProvisioningError
    {
        public string Identifier { get; set; }
        public string Message { get; set; }
    }

    [Serializable]
    [Obsolete("This class is not used anymore", true)]
    public class SessionLastDomainUsedDomainObjects
    {
        public String DomainID { get; set; }
        public String DomainName { get; set; }
    }

    public class BreadCrumbItems
    {
        /// <summary>
        /// Leaves ForcedRelativeURL null; the other constructor sets it.
        /// </summary>
        public BreadCrumbItems(string displayText, string actionName, System.Web.Routing.RouteValueDictionary routeData, bool isActive)
        {
            this.DisplayText = displayText;
            this.ActionName = actionName;
            this.RouteData = routeData;
            this.IsActive = isActive;
            this.ForcedRelativeURL = null;
        }

        public BreadCrumbItems(string displayText, string actionName, System.Web.Routing.RouteValueDictionary routeData, bool isActive, string forcedRelativeURL)
        {
            this.DisplayText = displayText;
            this.ActionName = actionName;
            this.RouteData = routeData;
            this.IsActive = isActive;
            this.ForcedRelativeURL = forcedRelativeURL;
        }

        public string DisplayText { get; set; }
        public string ActionName { get; set; }
        public System.Web.Routing.RouteValueDictionary RouteData { get; set; }
        public string ForcedRelativeURL { get; set; }
        public bool IsActive { get; set; }
    }

    [Obsolete("The class should not be used", true)]
    public class ConfigurationSettings
    {
        public static string FetchBasePluginParameterFromConfig(string pluginParameterName, string theme)
        {
            return GetPluginSettingValue(pluginParameterName, theme, string.Empty);
        }

        public static string FetchBasePluginParameterFromConfig(string pluginParameterName, string theme, string defaultValue)
        {
            return GetPluginSettingValue(pluginParameterName, theme, defaultValue);
        }

        /// <summary>
        /// The third parameter is the default, returned unchanged when no setting matches, so the
        /// two-argument public overload yields an empty string.
        /// </summary>
        private static string GetPluginSettingValue(string pluginParameterName, string theme, string pluginSettingValue)
        {
            // Only the first plugin named BASE, in any case, is searched, because the outer loop
            // breaks after its first pass.
            foreach (var pluginSettingsPlugin in AppConfig.Instance.PluginSettingsList.Cast<PluginSettingsPlugin>().Where(plugin => plugin.PluginName.ToUpper() == "BASE"))
            {
                foreach (var pluginSetting in pluginSettingsPlugin)
                {
                    if (pluginSetting.Name.ToUpper() == pluginParameterName.ToUpper())
                    {
                        bool goNext = true;

                        // An entry with a theme matches only when its theme equals the caller's
                        // theme, ignoring case. An entry without a theme matches for any theme.
                        // The first match in order wins.
                        if (!string.IsNullOrEmpty(pluginSetting.Theme))
                        {
                            if (pluginSetting.Theme.ToLower() != theme.ToLower())
                            {
                                goNext = false;
                            }
                        }

                        if (goNext)
                        {
                            pluginSettingValue = pluginSetting.Value.Trim();
                            break;
                        }
                    }
                }

                break;
            }

            return pluginSettingValue;
        }
    }
}
