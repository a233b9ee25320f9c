using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Mvc;
using Selmevik.Web.Base.Configs;
using Selmevik.Web.Base.Helpers.General;
using Selmevik.Web.Base.Interfaces;

namespace Selmevik.Web.Base.ViewEngines
{
    /// <summary>
    /// WebForms view engine that looks views, partials and master pages up in the session's theme
    /// (Session["Theme"]), then its parent theme, then "Default":
    /// ~/Themes/{theme}/Views/{area}/{controller}/, ~/Themes/{theme}/Views/{area}/Shared/,
    /// ~/Themes/{theme}/Views/{controller}/ and ~/Themes/{theme}/Views/Shared/.
    /// A result made by an action interceptor is looked up in the interceptor's controller and
    /// area folders first. Without an explicit master name, the master page comes from the host's
    /// masterPageLocationsList, then from the IMasterPageLocationProvider of the controller's
    /// assembly, resolved inside the theme folders and then from the application root; when
    /// neither applies, the page keeps the master from its own directive.
    /// </summary>
    public class ThemeViewEngine : WebFormViewEngine
    {
        // {0} name, {1} controller, {2} area, {3} theme
        private static readonly string[] viewFormats =
        {
            "~/Themes/{3}/Views/{2}/{1}/{0}.aspx", "~/Themes/{3}/Views/{2}/{1}/{0}.ascx",
            "~/Themes/{3}/Views/{2}/Shared/{0}.aspx", "~/Themes/{3}/Views/{2}/Shared/{0}.ascx",
            "~/Themes/{3}/Views/{1}/{0}.aspx", "~/Themes/{3}/Views/{1}/{0}.ascx",
            "~/Themes/{3}/Views/Shared/{0}.aspx", "~/Themes/{3}/Views/Shared/{0}.ascx"
        };

        private static readonly string[] masterFormats =
        {
            "~/Themes/{3}/Views/{2}/{1}/{0}.Master", "~/Themes/{3}/Views/{2}/Shared/{0}.Master",
            "~/Themes/{3}/Views/{1}/{0}.Master", "~/Themes/{3}/Views/Shared/{0}.Master"
        };

        private static readonly ConcurrentDictionary<Assembly, Type> masterPageLocationProviders = new ConcurrentDictionary<Assembly, Type>();

        public override ViewEngineResult FindView(ControllerContext controllerContext, string viewName, string masterName, bool useCache)
        {
            List<string> searched = new List<string>();
            List<string> themes = GetThemes(controllerContext.HttpContext);
            string viewPath = this.Locate(controllerContext, "View", viewName, themes, useCache, searched,
                () => GetCandidates(controllerContext, viewName, viewFormats, themes));
            // The action is part of the master key because the configured locations depend on it.
            string masterPath = this.Locate(controllerContext, "Master:" + controllerContext.RouteData.Values["action"], masterName, themes, useCache, searched,
                () => this.GetMasterCandidates(controllerContext, masterName, themes));

            if (string.IsNullOrEmpty(viewPath) || masterPath == null || (masterPath.Length == 0 && !string.IsNullOrEmpty(masterName)))
            {
                return new ViewEngineResult(searched);
            }

            return new ViewEngineResult(this.CreateView(controllerContext, viewPath, masterPath), this);
        }

        public override ViewEngineResult FindPartialView(ControllerContext controllerContext, string partialViewName, bool useCache)
        {
            List<string> searched = new List<string>();
            List<string> themes = GetThemes(controllerContext.HttpContext);
            string partialPath = this.Locate(controllerContext, "Partial", partialViewName, themes, useCache, searched,
                () => GetCandidates(controllerContext, partialViewName, viewFormats, themes));

            if (string.IsNullOrEmpty(partialPath))
            {
                return new ViewEngineResult(searched);
            }

            return new ViewEngineResult(this.CreatePartialView(controllerContext, partialPath), this);
        }

        /// <summary>
        /// Returns the first existing candidate ("" when none exists), or null on a cache miss when
        /// only the cache may be used. The key holds the themes, so each theme has its own entries.
        /// </summary>
        private string Locate(ControllerContext controllerContext, string kind, string name, List<string> themes, bool useCache, List<string> searched, Func<IEnumerable<string>> candidates)
        {
            string cacheKey = string.Join(":", new[] { "ThemeViewEngine", kind, name, string.Join(",", themes) }
                .Concat(GetControllersAndAreas(controllerContext).Select(controllerAndArea => controllerAndArea[0] + "/" + controllerAndArea[1])));
            string path = this.ViewLocationCache.GetViewLocation(controllerContext.HttpContext, cacheKey);
            if (path != null || useCache)
            {
                return path;
            }

            path = candidates().FirstOrDefault(candidate =>
            {
                searched.Add(candidate);
                return this.FileExists(controllerContext, candidate);
            }) ?? string.Empty;
            this.ViewLocationCache.InsertViewLocation(controllerContext.HttpContext, cacheKey, path);
            return path;
        }

        private static IEnumerable<string> GetCandidates(ControllerContext controllerContext, string name, string[] formats, List<string> themes)
        {
            if (string.IsNullOrEmpty(name))
            {
                return Enumerable.Empty<string>();
            }

            if (name.StartsWith("~") || name.StartsWith("/"))
            {
                return new[] { name };
            }

            return (from theme in themes
                    from controllerAndArea in GetControllersAndAreas(controllerContext)
                    from format in formats
                    where controllerAndArea[1].Length > 0 || !format.Contains("{2}")
                    select string.Format(format, name, controllerAndArea[0], controllerAndArea[1], theme)).Distinct();
        }

        /// <summary>
        /// A configured location ending in "\" is a folder that gets the master name (or "Site")
        /// and ".Master"; any other location names the file, with or without the extension.
        /// </summary>
        private IEnumerable<string> GetMasterCandidates(ControllerContext controllerContext, string masterName, List<string> themes)
        {
            string location = controllerContext.IsChildAction ? null : GetConfiguredMasterLocation(controllerContext);
            if (!string.IsNullOrEmpty(location))
            {
                location = location.Replace('\\', '/');
                if (location.EndsWith("/"))
                {
                    location += string.IsNullOrEmpty(masterName) ? "Site" : masterName;
                }

                if (!location.EndsWith(".Master", StringComparison.OrdinalIgnoreCase))
                {
                    location += ".Master";
                }

                foreach (string theme in themes)
                {
                    yield return "~/Themes/" + theme + "/" + location;
                }

                yield return "~/" + location;
            }

            foreach (string candidate in GetCandidates(controllerContext, masterName, masterFormats, themes))
            {
                yield return candidate;
            }
        }

        private static string GetConfiguredMasterLocation(ControllerContext controllerContext)
        {
            string controller = Convert.ToString(controllerContext.RouteData.Values["controller"]);
            string action = Convert.ToString(controllerContext.RouteData.Values["action"]);
            string area = Convert.ToString(controllerContext.RouteData.DataTokens["area"]);
            string location;

            if (PluginLoaderHelper.PopulateMasterPageLocation(AppConfig.Instance.MasterPageLocationsList, controller, action, area, false, out location))
            {
                return location;
            }

            // The first provider type in the controller's (plug-in) assembly answers next.
            Type providerType = controllerContext.Controller == null ? null : masterPageLocationProviders.GetOrAdd(controllerContext.Controller.GetType().Assembly,
                assembly => assembly.GetTypes().FirstOrDefault(type => !type.IsAbstract && typeof(IMasterPageLocationProvider).IsAssignableFrom(type)));

            return providerType != null && ((IMasterPageLocationProvider)Activator.CreateInstance(providerType)).FetchMasterPageLocation(controller, action, area, out location)
                ? location
                : null;
        }

        /// <summary>
        /// Controller and area of an interceptor result (set by SelmevikActionInvoker) first,
        /// then those of the route.
        /// </summary>
        private static IEnumerable<string[]> GetControllersAndAreas(ControllerContext controllerContext)
        {
            string interceptorController = Convert.ToString(controllerContext.RouteData.Values["InterceptorController"]);
            if (interceptorController.Length > 0)
            {
                if (interceptorController.EndsWith("Controller", StringComparison.OrdinalIgnoreCase))
                {
                    interceptorController = interceptorController.Substring(0, interceptorController.Length - "Controller".Length);
                }

                yield return new[] { interceptorController, Convert.ToString(controllerContext.RouteData.Values["InterceptorArea"]) };
            }

            yield return new[] { Convert.ToString(controllerContext.RouteData.Values["controller"]), Convert.ToString(controllerContext.RouteData.DataTokens["area"]) };
        }

        /// <summary>
        /// The session's theme, its parent (Session["ParentTheme"], else the theme's parentTheme in
        /// appConfig/themesList) and "Default", without repeats.
        /// </summary>
        private static List<string> GetThemes(HttpContextBase httpContext)
        {
            HttpSessionStateBase session = httpContext.Session;
            string theme = session == null ? null : session["Theme"] as string;
            string parentTheme = session == null ? null : session["ParentTheme"] as string;
            if (string.IsNullOrEmpty(parentTheme) && !string.IsNullOrEmpty(theme))
            {
                parentTheme = AppConfig.Instance.ThemesList.Cast<Theme>().Where(t => t.Name == theme).Select(t => t.parentTheme).FirstOrDefault();
            }

            return new[] { theme, parentTheme, "Default" }.Where(name => !string.IsNullOrEmpty(name)).Distinct().ToList();
        }
    }
}
