using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Web;
using Selmevik.Web.Base.ActionTrail;
using Selmevik.Web.Base.Configs;
using Selmevik.Web.Base.Helpers.Extensions;
using System.Web.Caching;
using System.Web.Routing;
using Route = System.Web.Routing.Route;

namespace Selmevik.Web.Base.Helpers.General
{
    /// <summary>
    /// Helper class for finding the correct location of an assembly when trying to load the partials' configuration file.
    /// </summary>
    public class PluginLoaderHelper
    {
        /// <summary>
        /// Never assigned in this class; the configuration cache used by GetConfigFile is
        /// HttpRuntime.Cache, not this property.
        /// </summary>
        public static Cache Cache { get; }

        /// <summary>
        /// Creates a new Configuration file for a Plugin
        /// </summary>
        /// <param name="codeBase" type="string">The codeBase of the assembly containing the file</param>
        /// <param name="configFilePath" type="string">The configuration file path</param>
        /// <returns type="System.Configuration.Configuration">The new Configuration File</returns>
        public static System.Configuration.Configuration GetConfigFile(string codeBase, string configFilePath)
        {
            // Stays null when loading fails, so callers receive null instead of an exception,
            // which is logged and swallowed below.
            System.Configuration.Configuration configuration = null;
            try
            {
                // A relative config file path is taken next to the plugin assembly (an absolute
                // one stays as it is), without changing the process-wide current directory. The
                // full path is the cache key, so two plugins using the same relative path keep
                // their own entries.
                configFilePath = Path.Combine(Path.GetDirectoryName(PluginConfigurationHelper.GetAssemblyFilePath(codeBase)), configFilePath);
                if ((configuration = HttpRuntime.Cache.Get(configFilePath) as System.Configuration.Configuration) != null)
                {
                    return configuration;
                }

                var fileMap = new ExeConfigurationFileMap { ExeConfigFilename = configFilePath };
                // Opened through a mapped exe configuration so a plugin can keep its own config
                // file apart from web.config.
                configuration = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);

                // The dependency evicts the cached entry as soon as the plugin's config file
                // changes on disk, so edits take effect without a restart.
                var dependency = new CacheDependency(configFilePath);
                // No absolute expiry and no sliding expiry: the entry lives until the file
                // dependency fires or the cache trims it under memory pressure.
                HttpRuntime.Cache.Insert(configFilePath, configuration, dependency, DateTime.MaxValue, Cache.NoSlidingExpiration, CacheItemPriority.Normal, null);
            }
            catch (Exception ex)
            {
                WebBaseLogger.LogWebBaseException(ex);
            }

            return configuration;
        }

        /// <summary>
        /// Populates the list of partials with individual partials, based on provided configurations
        /// </summary>
        /// <param name="partialsConfigList" type="Selmevik.Web.Base.Configs.PartialsList">The configuration list of partials</param>
        /// <param name="controller" type="string">The controller from where the function is called</param>
        /// <param name="action" type="string">The action from where the function is called</param>
        /// <param name="area" type="string">The area from where the function is called</param>
        /// <param name="isPluginConfigFile" type="bool">Weather the configuration is for a plugin or for net web base</param>
        /// <param name="partialsList" type="List of Selmevik.Web.Base.PartialItems">The list of partials to be populated</param>
        /// <param name="container" type="string">The container from where the function is called</param>
        public static bool PopulatePartialsList(PartialsList partialsConfigList, string controller, string action, string area, bool isPluginConfigFile, List<PartialItems> partialsList, string container = "")
        {
            // Becomes true once any partial matched, even when every match was then hidden by a
            // theme filter, so true does not mean the list grew.
            var partialsFound = false;
            foreach (ControllerViewData controllerViewData in partialsConfigList)
            {
                // Controller and view accept an exact match or "*". Area is ignored for plugin
                // config files, since a plugin's file applies to every area. Comparisons are
                // ordinal and case-sensitive.
                if ((string.Compare(controllerViewData.Controller, controller) == 0 || string.Compare(controllerViewData.Controller, "*") == 0) &&
                    (string.Compare(controllerViewData.View, action) == 0 || string.Compare(controllerViewData.View, "*") == 0) &&
                    (isPluginConfigFile || string.Compare(controllerViewData.Area, area) == 0 || string.Compare(controllerViewData.Area, "*") == 0))
                {
                    foreach (var partialsContainer in controllerViewData)
                    {
                        // An empty container collects partials from every container; a named one
                        // collects only that container.
                        if (string.IsNullOrEmpty(container) || string.Compare(container, partialsContainer.Name) == 0)
                        {
                            var containerName = partialsContainer.Name;
                            foreach (var prt in partialsContainer)
                            {
                                var prtData = prt;
                                // Resolves the area by finding the route whose first registered
                                // namespace equals the partial's controller namespace. AreaName is
                                // null when no route matches.
                                var areaName = RouteTable.Routes.Cast<Route>()
                                                                .Where(route => route.DataTokens != null && route.DataTokens["namespaces"] != null)
                                                                .Select(route => new { route, namespaces = (string[])route.DataTokens["namespaces"] })
                                                                .Where(a => string.Compare(a.namespaces[0], prtData.ControllerNamespace) == 0)
                                                                .Select(a => a.route.DataTokens["area"].ToString())
                                                                .FirstOrDefault();

                                // ShowInThemes is an allow-list and ExcludeFromThemes a deny-list,
                                // both comma-separated and trimmed, checked against
                                // Session["Theme"]; exclusion wins. Example: ShowInThemes "dark,
                                // light" and ExcludeFromThemes "light" with theme "light" hides
                                // the item.
                                var showItem = true;
                                if (!string.IsNullOrEmpty(prt.ShowInThemes))
                                {
                                    var showItems = prt.ShowInThemes.Split(',').ToList();
                                    // Requires a session with a "Theme" value; without one this
                                    // throws.
                                    if (showItems.Any(item => item.Trim() == HttpContext.Current.Session["Theme"].ToString()) == false)
                                    {
                                        showItem = false;
                                    }
                                }
                                if (!string.IsNullOrEmpty(prt.ExcludeFromThemes))
                                {
                                    var excludeItems = prt.ExcludeFromThemes.Split(',').ToList();
                                    if (excludeItems.Any(item => item.Trim() == HttpContext.Current.Session["Theme"].ToString()))
                                    {
                                        showItem = false;
                                    }
                                }

                                if (showItem)
                                {
                                    partialsList.Add(new PartialItems()
                                    {
                                        Action = prt.Action,
                                        Container = containerName,
                                        Controller = prt.Controller,
                                        ControllerAssembly = prt.ControllerAssembly,
                                        ControllerNamespace = prt.ControllerNamespace,
                                        AreaName = areaName
                                    });

                                }
                                partialsFound = true;
                            }

                            // With a named container, only the first container with that name
                            // under each matching entry is used.
                            if (!string.IsNullOrEmpty(container))
                                break;
                        }
                    }
                }
            }
            
            return partialsFound;
        }

        /// <summary>
        /// Populates the list of breadcrumbs with individual items, based on provided configurations
        /// </summary>
        /// <param name="breadCrumbConfigList" type="Selmevik.Web.Base.Configs.BreadCrumbList">The configuration list of breadcrumbs</param>
        /// <param name="controller" type="string">The controller from where the function is called</param>
        /// <param name="action" type="string">The action from where the function is called</param>
        /// <param name="area" type="string">The area from where the function is called</param>
        /// <param name="isPluginConfigFile" type="bool">Weather the configuration is for a plugin or for net web base</param>
        /// <param name="routeValues" type="System.Web.Routing.RouteValueDictionary">The route values</param>
        /// <param name="breadCrumbList" type="List of Selmevik.Web.Base.BreadCrumbItems">The list of breadcrumbs to be populated</param>
        public static bool PopulateBreadCrumbList(BreadCrumbList breadCrumbConfigList, string controller, string action, string area, bool isPluginConfigFile, RouteValueDictionary routeValues, List<BreadCrumbItems> breadCrumbList)
        {
            // Unlike partials and master pages, breadcrumb matching has no "*" wildcard;
            // controller, action and area (when not a plugin file) must match exactly. Only the
            // first matching entry is used, because the method returns after it.
            foreach (BreadCrumbControllerViewData breadCrumbControllerViewData in breadCrumbConfigList)
            {
                if ((string.Compare(breadCrumbControllerViewData.Controller, controller) == 0) &&
                    (string.Compare(breadCrumbControllerViewData.Action, action) == 0) &&
                    (isPluginConfigFile || string.Compare(breadCrumbControllerViewData.Area, area) == 0))
                {
                    foreach (BreadCrumbItem breadCrumb in breadCrumbControllerViewData)
                    {
                        var showInTheme = true;
                        if (!string.IsNullOrEmpty(breadCrumb.ShowInThemes))
                        {
                            var showItems = breadCrumb.ShowInThemes.Split(',').ToList();
                            if (showItems.Any(item => item.Trim() == HttpContext.Current.Session["Theme"].ToString()) == false)
                            {
                                showInTheme = false;
                            }
                        }
                        if (!string.IsNullOrEmpty(breadCrumb.ExcludeFromThemes))
                        {
                            var excludeItems = breadCrumb.ExcludeFromThemes.Split(',').ToList();
                            if (excludeItems.Any(item => item.Trim() == HttpContext.Current.Session["Theme"].ToString()))
                            {
                                showInTheme = false;
                            }
                        }
                        if (showInTheme)
                        {
                            // Each breadcrumb starts a fresh dictionary holding only its own area
                            // and controller; the current request's route values are read but
                            // never copied wholesale.
                            var routeValuesCopy = new RouteValueDictionary(new { area = breadCrumb.Area, controller = breadCrumb.Controller });
                            foreach (var brAdditionalRouteData in breadCrumb)
                            {
                                string value = string.Empty;
                                var addValue = true;
                                switch (brAdditionalRouteData.Value)
                                {
                                    // The account id comes from the route when the key is present,
                                    // whatever its case; otherwise it comes from
                                    // Session["currentSessionAccount"]. If neither exists, the
                                    // value is added as an empty string.
                                    case "{accountID}":
                                        if (routeValues.Any(rValue => rValue.Key.ToLower() == "accountid"))
                                            value = string.Copy(brAdditionalRouteData.Value.Replace("{accountID}", routeValues[brAdditionalRouteData.Value.Trim('{', '}')].ToString()));
                                        else if (!string.IsNullOrEmpty((string)HttpContext.Current.Session["currentSessionAccount"]))
                                            value = string.Copy(brAdditionalRouteData.Value.Replace("{accountID}", HttpContext.Current.Session["currentSessionAccount"].ToString()));
                                        break;
                                    case "{serviceID}":
                                    case "{websiteID}":
                                    case "{databaseID}":
                                        // Service, website and database placeholders are left out
                                        // entirely when the route lacks them, so the link carries
                                        // no such parameter.
                                        if (routeValues.Any(rValue => rValue.Key.ToLower() == brAdditionalRouteData.Value.Trim('{', '}').ToLower())
                                                && !string.IsNullOrEmpty(routeValues[brAdditionalRouteData.Value.Trim('{', '}')].ToString()))
                                            value = string.Copy(brAdditionalRouteData.Value.Replace(brAdditionalRouteData.Value, routeValues[brAdditionalRouteData.Value.Trim('{', '}')].ToString()));
                                        else
                                            addValue = false;
                                        break;
                                    // Any other value is a literal and is copied as written.
                                    default:
                                        value = string.Copy(brAdditionalRouteData.Value);
                                        break;
                                }

                                if (addValue)
                                {
                                    // Additional route data may override area or controller,
                                    // because the name check replaces existing keys.
                                    if (routeValuesCopy.Any(item => item.Key == brAdditionalRouteData.Name))
                                    {
                                        routeValuesCopy[brAdditionalRouteData.Name] = value;
                                    }
                                    else
                                    {
                                        routeValuesCopy.Add(brAdditionalRouteData.Name, value);
                                    }
                                }
                            }
                            breadCrumbList.Add(new BreadCrumbItems(breadCrumb.ResourceKey, breadCrumb.Action, routeValuesCopy, false));
                        }
                    }
                    // The last breadcrumb added is the current page and is marked active.
                    if (breadCrumbList.Count > 0)
                        breadCrumbList.Last().IsActive = true;
                    // Returns true once an entry matches, even if theme filters left nothing to
                    // add.
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Retrieves the locator for a master page, based on provided configurations
        /// </summary>
        /// <param name="masterPageLocationList" type="Selmevik.Web.Base.Configs.MasterPageLocationsList">The configuration list of master page locations</param>
        /// <param name="controller" type="string">The controller from where the function is called</param>
        /// <param name="action" type="string">The action from where the function is called</param>
        /// <param name="area" type="string">The area from where the function is called</param>
        /// <param name="isPluginConfigFile" type="bool">Weather the configuration is for a plugin or for net web base</param>
        /// <param name="location" out="string">The location of the master page</param>
        public static bool PopulateMasterPageLocation(MasterPageLocationsList masterPageLocationList, string controller, string action, string area, bool isPluginConfigFile, out string location)
        {
            foreach (MasterPageLocation masterPageLocation in masterPageLocationList)
            {
                // The first entry in list order that fits wins, so more specific entries must come
                // before wildcard ones. Accepted patterns are view+controller, "*"+controller,
                // "*"+"*" in this area, and "*"+"*"+"*" area.
                if ((string.Compare(action, masterPageLocation.View) == 0 && string.Compare(controller, masterPageLocation.Controller) == 0 && (isPluginConfigFile || string.Compare(area, masterPageLocation.Area) == 0)) ||
                    (string.Compare("*", masterPageLocation.View) == 0 && string.Compare(controller, masterPageLocation.Controller) == 0 && (isPluginConfigFile || string.Compare(area, masterPageLocation.Area) == 0)) ||
                    (string.Compare("*", masterPageLocation.View) == 0 && string.Compare("*", masterPageLocation.Controller) == 0 && (isPluginConfigFile || string.Compare(area, masterPageLocation.Area) == 0)) ||
                    (string.Compare("*", masterPageLocation.View) == 0 && string.Compare("*", masterPageLocation.Controller) == 0 && (isPluginConfigFile || string.Compare("*", masterPageLocation.Area) == 0)))
                {
                    // Normalises the location to backslash form with outer slashes, backslashes
                    // and dots removed, then adds back one trailing backslash only if the original
                    // had one. Example: "./Views/Shared/" becomes "Views\Shared\".
                    if (masterPageLocation.Location.Trim().EndsWith("\\") || masterPageLocation.Location.Trim().EndsWith("/"))
                        location = masterPageLocation.Location.Trim('\\', '/', '.').Replace('/', '\\') + "\\";
                    else
                        location = masterPageLocation.Location.Trim('\\', '/', '.').Replace('/', '\\');
                    return true;
                }
            }
            // An empty location together with false means no entry applied.
            location = string.Empty;
            return false;
        }
    }
}
