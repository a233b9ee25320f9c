using System;
using System.IO;
using Selmevik.Web.Base.ActionTrail;
using Selmevik.Web.Base.Configs;
using System.Web;
using System.Web.Script.Serialization;
using Selmevik.Common.Authorization;

namespace Selmevik.Web.Base.Helpers.General
{
    public class PluginConfigurationHelper
    {
        /// <summary>
        /// Turns a CodeBase URI into a local path. A file URI takes LocalPath, which keeps the
        /// server part of a UNC share and gives a drive letter path its local form.
        /// </summary>
        public static string GetAssemblyFilePath(string codeBase)
        {
            UriBuilder uri = new UriBuilder(codeBase);

            return Uri.UnescapeDataString(uri.Uri.IsFile ? uri.Uri.LocalPath : uri.Path);
        }

        /// <summary>
        /// Prefers "&lt;assembly&gt;.&lt;client&gt;.&lt;env&gt;.config" when that file exists. Both
        /// parts are lowercased, and the environment has "_" and "-" removed, so "Pre_Prod" becomes
        /// "preprod".
        /// </summary>
        public static string GetConfigFilePath(string codeBase)
        {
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

        /// <summary>
        /// The partials the host's appConfig/partialsList configures for the page (controller,
        /// action, area) in the named container, found as PartialItemsFetcher does. source is not
        /// read: the only caller passes a placeholder rather than a plugin CodeBase, so plugin
        /// config files cannot be reached from here.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<PartialItems> GetPartials(string controller, string action, string container, string source, string area)
        {
            var partials = new System.Collections.Generic.List<PartialItems>();

            if (!string.IsNullOrEmpty(controller) && !string.IsNullOrEmpty(action))
            {
                PluginLoaderHelper.PopulatePartialsList(AppConfig.Instance.PartialsList, controller, action, area ?? string.Empty, false, partials, container);
            }

            return partials;
        }
    }
}
