using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web.Mvc;
using System.Web.Mvc.Async;
using System.Web.Routing;
using Microsoft.Web.Mvc;
using Selmevik.Web.Base.ControllerFactories;

namespace Microsoft.Samples.Mvc.DynamicSession
{
    /// <summary>
    /// Controller factory of the web base. Besides the controllers MVC finds in the referenced
    /// assemblies it finds the controllers of plug-ins loaded with Assembly.LoadFile, uses each
    /// controller's [SessionState] behaviour, and gives every synchronous controller the
    /// SelmevikActionInvoker so the configured action interceptors run.
    /// </summary>
    public class MvcDynamicSessionControllerFactory2 : DefaultControllerFactory
    {
        /// <summary>
        /// Controller types of every assembly in the AppDomain, by class name. Built on first use,
        /// after Application_Start has loaded the plug-ins.
        /// </summary>
        private static readonly Lazy<ILookup<string, Type>> controllerTypes = new Lazy<ILookup<string, Type>>(() =>
            AppDomain.CurrentDomain.GetAssemblies()
                .Where(assembly => !assembly.IsDynamic)
                .SelectMany(assembly => GetLoadableTypes(assembly))
                .Where(type => type.IsClass && type.IsPublic && !type.IsAbstract && typeof(IController).IsAssignableFrom(type)
                    && type.Name.EndsWith("Controller", StringComparison.OrdinalIgnoreCase))
                .ToLookup(type => type.Name, StringComparer.OrdinalIgnoreCase));

        public override IController CreateController(RequestContext requestContext, string controllerName)
        {
            IController controller = base.CreateController(requestContext, controllerName);

            // Async controllers keep their own invoker: the synchronous one cannot run
            // XxxAsync/XxxCompleted action pairs.
            Controller mvcController = controller as Controller;
            if (mvcController != null && !(mvcController.ActionInvoker is IAsyncActionInvoker))
            {
                mvcController.ActionInvoker = new SelmevikActionInvoker();
            }

            // A configurator is told the session mode its request runs with.
            IDynamicSessionStateConfigurator configurator = controller as IDynamicSessionStateConfigurator;
            if (configurator != null)
            {
                configurator.ConfigureSessionState((ControllerSessionState)Enum.Parse(typeof(ControllerSessionState),
                    this.GetControllerSessionBehavior(requestContext, controller.GetType()).ToString()));
            }

            return controller;
        }

        /// <summary>
        /// Falls back to the AppDomain's assemblies when MVC does not find the controller, with
        /// MVC's namespace rules: the route's namespaces, then the default namespaces, then any
        /// namespace unless the route turns the fallback off.
        /// </summary>
        protected override Type GetControllerType(RequestContext requestContext, string controllerName)
        {
            Type controllerType = base.GetControllerType(requestContext, controllerName);
            if (controllerType != null || string.IsNullOrEmpty(controllerName))
            {
                return controllerType;
            }

            List<Type> candidates = controllerTypes.Value[controllerName + "Controller"].ToList();
            IEnumerable<string> routeNamespaces = requestContext.RouteData.DataTokens["Namespaces"] as IEnumerable<string>;
            controllerType = FindInNamespaces(candidates, routeNamespaces);
            if (controllerType != null || (routeNamespaces != null && false.Equals(requestContext.RouteData.DataTokens["UseNamespaceFallback"])))
            {
                return controllerType;
            }

            return FindInNamespaces(candidates, ControllerBuilder.Current.DefaultNamespaces) ?? candidates.FirstOrDefault();
        }

        /// <summary>
        /// A namespace matches exactly, or ending in ".*" matches itself and every namespace below.
        /// </summary>
        private static Type FindInNamespaces(IEnumerable<Type> candidates, IEnumerable<string> namespaces)
        {
            if (namespaces == null)
            {
                return null;
            }

            return candidates.FirstOrDefault(type => namespaces.Select(ns => ns.Trim()).Any(ns => ns.EndsWith(".*")
                ? string.Equals(type.Namespace, ns.Substring(0, ns.Length - 2), StringComparison.OrdinalIgnoreCase)
                    || (type.Namespace ?? string.Empty).StartsWith(ns.Substring(0, ns.Length - 1), StringComparison.OrdinalIgnoreCase)
                : string.Equals(type.Namespace, ns, StringComparison.OrdinalIgnoreCase)));
        }

        private static IEnumerable<Type> GetLoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException exception)
            {
                return exception.Types.Where(type => type != null);
            }
        }
    }
}
