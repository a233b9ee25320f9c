/*
 * Runs configured interceptor methods before and after each MVC controller action, and lets their
 * results replace the action's own result. InvokeActionMethod runs the pre-interceptors, then the
 * action itself, then the post-interceptors. Interceptor entries come from
 * AppConfig.Instance.ActionInterceptorList and are matched against the request's area, controller,
 * action, session theme and HTTP method. Matching interceptor types are found by reflection over
 * the loaded assemblies and created for each call. When an interceptor returns an ActionResult,
 * details about it are written into the route values. After the result has executed, a cached
 * value in the session is cleared.
 */
using Selmevik.ActionTrail.Logging;
using Selmevik.Common;
using Selmevik.Web.Base.ActionTrail;
using Selmevik.Web.Base.Configs;
using Elmah;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.Security;
using RouteData = Selmevik.Web.Base.Configs.RouteData;
using Route = System.Web.Routing.Route;

namespace Selmevik.Web.Base.ControllerFactories
{
    public class SelmevikActionInvoker : ControllerActionInvoker
    {
        /// <summary>
        /// Runs the result first, then clears the session's cached resource file entry, so the
        /// cache lasts only while one action's result is being executed.
        /// </summary>
        protected override void InvokeActionResult(ControllerContext controllerContext,
                                                   ActionResult actionResult)
        {
            base.InvokeActionResult(controllerContext, actionResult);

            if (controllerContext.HttpContext.Session != null)
            {
                System.Web.HttpContext.Current.Session["cachedResourceFiles"] = null;
            }
        }


        /// <summary>
        /// Even when a pre-interceptor supplies a result, the action still executes and the
        /// post-interceptors still run. The result then comes from the post-interceptor if one
        /// overrode, otherwise from the pre-interceptor if one overrode, otherwise from the action.
        /// </summary>
        protected override ActionResult InvokeActionMethod(ControllerContext controllerContext,
            ActionDescriptor actionDescriptor, IDictionary<string, object> parameters)
        {
            bool overrideDefaultBehaviourWithPreAction;
            object preActionActionResult = null;
            try
            {
                IterateThroughPreInterceptors(controllerContext, actionDescriptor, parameters, out overrideDefaultBehaviourWithPreAction, ref preActionActionResult);
            }
            catch (Exception ex)
            {
                WebBaseLogger.LogWebBaseException(ex);
                overrideDefaultBehaviourWithPreAction = false;
            }

            bool exceptionHappened = false;
            object actionResult;
            try
            {
                // Any exception from the action leaves this method and skips the
                // post-interceptors. Only the three WCF-related types caught below set the cleanup
                // flag.
                actionResult = actionDescriptor.Execute(controllerContext, parameters);
            }
            catch (FaultException)
            {
                exceptionHappened = true;
                throw;
            }
            catch (System.ServiceModel.CommunicationException)
            {
                exceptionHappened = true;
                throw;
            }
            catch (System.TimeoutException)
            {
                exceptionHappened = true;
                throw;
            }
            finally
            {
                // Channels are aborted and the execution context disposed before the rethrown
                // exception leaves this method. Without an execution context there is nothing to
                // clean up.
                if (exceptionHappened && ExecutionContext.Current != null)
                {
                    // Clean up ExecutionContext on internal exception in the Action implementation.

                    var extensions = ((ExtensionSupport)ExecutionContext.Current).GetAllExtensions().Where(e => e.GetType().GetInterface("IWcfChannelManager") != null);
                    // Extensions are picked by the name of an implemented interface. Each one is
                    // then cast, and its channel is aborted before the context is disposed.
                    foreach (IWcfChannelManager channelManager in extensions)
                    {
                        channelManager.AbortChannel();
                    }

                    if (ExecutionContext.Current != null)
                    {
                        ExecutionContext.Current.Dispose();
                    }
                }
            }

            bool overrideDefaultBehaviourWithPostAction;
            object postActionActionResult = null;
            try
            {
                IterateThroughPostInterceptors(controllerContext, actionDescriptor, parameters, out overrideDefaultBehaviourWithPostAction, ref postActionActionResult);
            }
            catch (Exception ex)
            {
                WebBaseLogger.LogWebBaseException(ex);
                overrideDefaultBehaviourWithPostAction = false;
            }

            // Example: pre overrides with result A and post overrides with result B, so B is
            // returned. If only pre overrides, A replaces the action's result.
            if (overrideDefaultBehaviourWithPostAction)
            {
                return CreateActionResult(controllerContext, actionDescriptor, postActionActionResult);
            }
            else if (overrideDefaultBehaviourWithPreAction)
            {
                return CreateActionResult(controllerContext, actionDescriptor, preActionActionResult);
            }

            // The base CreateActionResult passes ActionResult values through unchanged and wraps
            // any other value, so a null or plain object from an interceptor is still usable.
            return CreateActionResult(controllerContext, actionDescriptor, actionResult);
        }

        private static void IterateThroughPreInterceptors(ControllerContext controllerContext, ActionDescriptor actionDescriptor, IDictionary<string, object> parameters, out bool overrideDefaultBehaviourWithPreAction, ref object preActionActionResult)
        {
            IterateThroughInterceptors(controllerContext, actionDescriptor, parameters, true, out overrideDefaultBehaviourWithPreAction, ref preActionActionResult);
        }

        private static void IterateThroughPostInterceptors(ControllerContext controllerContext, ActionDescriptor actionDescriptor, IDictionary<string, object> parameters, out bool overrideDefaultBehaviourWithPostAction, ref object postActionActionResult)
        {
            IterateThroughInterceptors(controllerContext, actionDescriptor, parameters, false, out overrideDefaultBehaviourWithPostAction, ref postActionActionResult);
        }

        /// <summary>
        /// Every configuration entry is checked in list order. When several entries match, each
        /// later invocation overwrites the result and the override flag, so the last matching entry
        /// decides.
        /// </summary>
        private static void IterateThroughInterceptors(ControllerContext controllerContext, ActionDescriptor actionDescriptor, IDictionary<string, object> parameters, bool isPreAction, out bool overrideDefaultBehaviourWithAction, ref object actionResult)
        {
            overrideDefaultBehaviourWithAction = false;
            foreach (RouteData routeDataElement in AppConfig.Instance.ActionInterceptorList)
            {
                // "*" matches anything. Other values must equal the route value exactly, case
                // included. A missing route key matches only "*".
                if ((routeDataElement.Action == "*" || (controllerContext.RouteData.Values.ContainsKey("action") && routeDataElement.Action == controllerContext.RouteData.Values["action"].ToString())) &&
                    (routeDataElement.Controller == "*" || (controllerContext.RouteData.Values.ContainsKey("controller") && routeDataElement.Controller == controllerContext.RouteData.Values["controller"].ToString())) &&
                    (routeDataElement.Area == "*" || (controllerContext.RouteData.DataTokens.ContainsKey("area") && routeDataElement.Area == controllerContext.RouteData.DataTokens["area"].ToString())))
                {
                    bool themeCheckValue = true;
                    bool httpMethodCheckValue = true;
                    // Themes are a comma-separated list compared to the session "Theme" value,
                    // trimmed and ignoring case. If the session has no theme, the entry still
                    // matches.
                    if (!string.IsNullOrEmpty(routeDataElement.Themes))
                    {
                        if (controllerContext.HttpContext.Session["Theme"] != null && !string.IsNullOrEmpty(controllerContext.HttpContext.Session["Theme"].ToString()))
                        {
                            List<string> themes = routeDataElement.Themes.Split(',').ToList();
                            themeCheckValue = themes.Any(item => item.Trim().ToLower() == controllerContext.HttpContext.Session["Theme"].ToString().ToLower());
                        }
                    }
                    // An empty method or "*" matches any request. Otherwise the comparison ignores
                    // case, so "post" matches a POST request.
                    if (!string.IsNullOrEmpty(routeDataElement.HttpMethod) && routeDataElement.HttpMethod != "*")
                    {
                        if (controllerContext.HttpContext.Request != null && !string.IsNullOrEmpty(controllerContext.HttpContext.Request.HttpMethod))
                        {
                            httpMethodCheckValue = routeDataElement.HttpMethod.ToLower() == controllerContext.HttpContext.Request.HttpMethod.ToLower();
                        }
                    }
                    if (themeCheckValue && httpMethodCheckValue)
                    {
                        // The condition holds exactly when the entry's PreAction flag equals
                        // isPreAction. This keeps pre entries out of the post pass and the
                        // reverse.
                        if ((routeDataElement.PreAction && isPreAction) || (!routeDataElement.PreAction && !isPreAction))
                        {
                            actionResult = InvokeInterceptorAction(routeDataElement, controllerContext, actionDescriptor, parameters, out overrideDefaultBehaviourWithAction);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Runs the entry's interceptors in ascending Order. Once any interceptor sets the override
        /// flag, it stays true because the flag is passed back into each later lookup. Each
        /// ActionResult returned replaces the previous one.
        /// </summary>
        private static object InvokeInterceptorAction(RouteData routeDataElement, ControllerContext controllerContext,
            ActionDescriptor actionDescriptor, IDictionary<string, object> parameters, out bool overrideDefaultBehaviour)
        {
            var orderedSortedInterceptors = routeDataElement.Cast<ActionInterceptor>().OrderBy(x => x.Order).ToList();
            overrideDefaultBehaviour = false;
            object returnResult = null;

            bool isClassCompletelyDecoded;
            foreach (var item in orderedSortedInterceptors)
            {
                isClassCompletelyDecoded = false;
                // A Type such as "Ns.Foo, MyLib" splits into two parts. The text after the type
                // name is trimmed to "MyLib" and matched as a prefix of loaded assembly full
                // names, so that the first matching assembly is searched.
                string[] actionInterceptorType = item.Type.Split(',');
                if (actionInterceptorType.Length > 1)
                {
                    var interceptor = item;
                    if (AppDomain.CurrentDomain.GetAssemblies().Any(
                    loadedAssembly => !string.IsNullOrEmpty(loadedAssembly.FullName) && loadedAssembly.FullName.StartsWith(interceptor.Type.Remove(0,
                        actionInterceptorType[0].Length).Trim(new char[] { ',', ' ' }))))
                    {
                        isClassCompletelyDecoded = true;

                        // order of assemblies is important
                        overrideDefaultBehaviour = FindMethodAssemblyAndInvoke(AppDomain.CurrentDomain.GetAssemblies().First(
                            loadedAssembly => !string.IsNullOrEmpty(loadedAssembly.FullName) && loadedAssembly.FullName.StartsWith(interceptor.Type.Remove(0,
                                actionInterceptorType[0].Length).Trim(new char[] { ',', ' ' }))), item, controllerContext, actionDescriptor, parameters, overrideDefaultBehaviour, ref returnResult);
                    }
                }

                // The type string has no assembly part, or no loaded assembly matches it. Every
                // loaded assembly is then searched, and a match in each of them is invoked.
                if (!isClassCompletelyDecoded)
                {
                    // order of the assemblies is important
                    foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                    {

                        overrideDefaultBehaviour = FindMethodAssemblyAndInvoke(assembly, item, controllerContext, actionDescriptor, parameters, overrideDefaultBehaviour, ref returnResult);
                    }
                }
            }
            return returnResult;
        }

        /// <summary>
        /// Invokes the interceptor's method on the first type in this assembly whose
        /// assembly-qualified name starts with the configured Type string. The method is passed the
        /// controller context, the action descriptor and the parameters. The incoming override flag
        /// is returned unchanged unless the call yields an ActionResult.
        /// </summary>
        private static bool FindMethodAssemblyAndInvoke(Assembly assembly, ActionInterceptor actionInterceptor,
            ControllerContext controllerContext, ActionDescriptor actionDescriptor,
            IDictionary<string, object> parameters, bool overrideDefaultBehaviour, ref object returnResult) 
        {
            Type[] types = assembly.GetTypes();
            for (int i = 0; i < types.Length; i++)
            {
                Type type = types[i];
                if (type.AssemblyQualifiedName.StartsWith(actionInterceptor.Type)) 
                {
                    // CreateInstance by full name needs a public parameterless constructor. A
                    // fresh instance is made for every invocation.
                    var instance = assembly.CreateInstance(type.FullName);
                    MethodInfo theMethod = type.GetMethod(actionInterceptor.Method);
                    var paramsObj = new object[] { controllerContext, actionDescriptor, parameters };
                    var result = theMethod.Invoke(instance, paramsObj);
                    // The declared return type must be exactly ActionResult. A method declared to
                    // return a subclass such as ViewResult is invoked, but its result is not
                    // recorded.
                    if (result != null && theMethod.ReturnType == typeof(ActionResult))
                    {
                        // A view result with an explicit view name records that name. Otherwise
                        // the interceptor method's name is recorded.
                        controllerContext.RouteData.Values[@"InterceptorAction"] =
                            result is ViewResultBase && !string.IsNullOrEmpty(((ViewResultBase)result).ViewName)
                                    ? ((ViewResultBase)result).ViewName
                                    : actionInterceptor.Method;

                        controllerContext.RouteData.Values[@"InterceptorController"] = type.Name;

                        bool routeFound = false;
                        // Takes the area from the first registered Route whose "Namespaces" token
                        // lists the interceptor's namespace and that also carries an "area" token.
                        foreach (RouteBase route in RouteTable.Routes.Where(route => route.GetType() == typeof(Route)))
                        {
                            if (((Route)route).DataTokens.ContainsKey("Namespaces") && ((Route)route).DataTokens.ContainsKey("area") && ((Route)route).DataTokens["Namespaces"] != null)
                            {
                                if (((((Route)route).DataTokens["Namespaces"]) as String[]).Any(namespaceItem => namespaceItem == type.Namespace))
                                {
                                    controllerContext.RouteData.Values[@"InterceptorArea"] = ((Route)route).DataTokens["area"];
                                    routeFound = true;
                                }
                            }
                            if (routeFound)
                            {
                                break;
                            }
                        }
                        controllerContext.RouteData.Values[@"InterceptorAssembly"] = type.Assembly.Location;

                        overrideDefaultBehaviour = true;
                        returnResult = result;
                    }
                    // The search stops at the first type whose name matches, whether or not it
                    // produced an ActionResult.
                    break;
                }
            }
            return overrideDefaultBehaviour;
        }
    }
}
