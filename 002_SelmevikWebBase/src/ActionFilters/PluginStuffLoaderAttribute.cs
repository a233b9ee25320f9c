/*
 * Before an action runs, this filter looks for provider types in the controller's own assembly by
 * reflection and copies what they return into the controller's ViewData, where views and later
 * filters can read it. PluginCssJsFiles, BreadCrumbItems and PartialItems choose which of the
 * three lookups run; with none set, the filter does nothing. Each lookup takes the first type
 * implementing IPluginFileLoader, IBreadCrumbProvider or IPartialsProvider. It calls that type
 * with the current route data, adding the controller and action names for breadcrumbs and
 * partials, and stores the result under a fixed ViewData key.
 */
using Selmevik.Web.Base.ActionTrail;
using Selmevik.Web.Base.Interfaces;
using Microsoft.Practices.Unity.Configuration;
using System;
using System.Linq;
using System.Reflection;
using System.Web.Mvc;
using System.Web.Routing;

namespace Selmevik.Web.Base.ActionFilters
{
    /// <summary>
    /// Used so controller can get all of the infromations needed for views and filters.
    /// </summary>
    public class PluginStuffLoaderAttribute : ActionFilterAttribute
    {
        #region Properties

        public bool PluginCssJsFiles
        {
            get;
            set;
        }

        public bool BreadCrumbItems
        {
            get;
            set;
        }

        public bool PartialItems
        {
            get;
            set;
        }

        /// <summary>
        /// Obsolete with error set to true, so any use fails to compile, including setting it in an
        /// attribute declaration; OnActionExecuting never reads it.
        /// </summary>
        [Obsolete("Not supported in the current version", true)]
        public bool MenuItems
        {
            get;
            set;
        }

        [Obsolete("Not supported in the current version", true)]
        public bool SelmevikServices
        {
            get;
            set;
        }

        #endregion

        #region MVC4 ActionFilter Methods

        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            // With all three flags false, nothing is read, so missing route values cause no
            // failure in that case.
            if (!PluginCssJsFiles && !BreadCrumbItems && !PartialItems)
            {
                return;
            }

            // Both route values must exist, because calling ToString on a missing entry throws
            // before any lookup runs.
            var controller = filterContext.RouteData.Values["controller"].ToString();
            var action = filterContext.RouteData.Values["action"].ToString();
            Assembly asmb = null;

            // If this fails, the exception is logged and asmb stays null, so none of the lookups
            // run.
            try
            {
                asmb = filterContext.Controller.GetType().Assembly;
            }
            catch (Exception e)
            {
                WebBaseLogger.LogWebBaseException(e);
            }

            if (asmb != null)
            {
                if (PluginCssJsFiles)
                {
                    PluginStuffLoaderAttribute.FetchCssJsFiles(asmb, filterContext.Controller.ViewData, filterContext.RouteData);
                }

                if (BreadCrumbItems)
                {
                    PluginStuffLoaderAttribute.FetchBreadCrumbItems(asmb, filterContext.Controller.ViewData, filterContext.RouteData, controller, action);
                }

                if (PartialItems)
                {
                    PluginStuffLoaderAttribute.FetchPartialItems(asmb, filterContext.Controller.ViewData, filterContext.RouteData, controller, action);
                }
            }
        }

        #endregion

        #region Private Methods

        private static void FetchCssJsFiles(Assembly assembly, ViewDataDictionary viewDataDictionary, RouteData routeData)
        {
            // Matches the interface by its simple name and creates the first match through its
            // public parameterless constructor; because the query is lazy, FirstOrDefault stops
            // there and only one instance is made per request.
            var pluginFileLoader = assembly.GetTypes()
                .Where(t => t.GetInterface("IPluginFileLoader") != null)
                .Select(t => (IPluginFileLoader)Activator.CreateInstance(t))
                .FirstOrDefault();

            // When no type implements the interface, both ViewData keys stay unset, so views must
            // handle their absence.
            if (pluginFileLoader != null)
            {
                viewDataDictionary["cssFilesList"] = pluginFileLoader.FetchCssFileNames(routeData);
                viewDataDictionary["jsFilesList"] = pluginFileLoader.FetchJavascriptFileNames(routeData);
            }
        }

        private static void FetchBreadCrumbItems(Assembly assembly, ViewDataDictionary viewDataDictionary, RouteData routeData, string controller, string action)
        {
            var breadCrumbProvider = assembly.GetTypes()
                .Where(t => t.GetInterface("IBreadCrumbProvider") != null)
                .Select(t => Activator.CreateInstance(t) as IBreadCrumbProvider)
                .FirstOrDefault();

            if (breadCrumbProvider != null)
            {
                viewDataDictionary["breadCrumbList"] = breadCrumbProvider.FetchPageBreadCrumbItems(controller, action, routeData);
            }
        }

        private static void FetchPartialItems(Assembly assembly, ViewDataDictionary viewDataDictionary, RouteData routeData, string controller, string action)
        {
            var partialsProvider = assembly.GetTypes()
                .Where(t => t.GetInterface("IPartialsProvider") != null)
                .Select(t => Activator.CreateInstance(t) as IPartialsProvider)
                .FirstOrDefault();

            if (partialsProvider != null)
            {
                viewDataDictionary["partialsList"] = partialsProvider.FetchPagePartialItems(controller, action, routeData);
            }
        }

        #endregion
    }
}
