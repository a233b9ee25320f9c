/*
 * Gives process-wide access to authorization checks backed by the Unity container of the
 * ActionTrail configuration manager. The single instance is created lazily and initialized before
 * it is published. IsAuthorized resolves an IAuthorizationManager for each check.
 * AuthorizeMenuItemPermission uses IsAuthorized to decide whether the caller may see a menu item.
 * FillMenuItemPermission can first derive a menu item's missing permission and scope from the
 * SelmevikAuthorizationAttribute on its controller action.
 */
namespace Selmevik.Web.Base.Authorization
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.Principal;
    using System.Web.Mvc;
    using Selmevik.Common.Authorization;
    using Selmevik.Web.Base.Configs;
    using Microsoft.Practices.Unity;

    /// <summary>
    /// The authorization helper.
    /// </summary>
    public class AuthorizationHelper
    {
        private static AuthorizationHelper singleton = null;
        private static readonly object singletonLock = new object();

        /// <summary>
        /// Set once by Initialize and used by every IsAuthorized call.
        /// </summary>
        private IUnityContainer unity;

        /// <summary>
        /// Gets the authorization helper instance.
        /// </summary>
        public static AuthorizationHelper Instance
        {
            get
            {
                // The outer check avoids the lock once the instance exists. The inner check stops
                // two threads that both saw null from each creating one. The instance is shared
                // only once it is initialized.
                if (singleton == null)
                {
                    lock (singletonLock)
                    {
                        if (singleton == null)
                        {
                            var helper = new AuthorizationHelper();
                            helper.Initialize();
                            singleton = helper;
                        }
                    }
                }

                return singleton;
            }
        }

        /// <summary>
        /// Runs once, under the lock, before the instance is shared; the container is read only
        /// after the configuration manager has been initialized.
        /// </summary>
        private void Initialize()
        {
            Selmevik.ActionTrail.Base.ConfigurationManager.Instance.Initialize();
            this.unity = Selmevik.ActionTrail.Base.ConfigurationManager.Instance.UnityContainer;
        }

        /// <summary>
        /// The is authorized.
        /// </summary>
        /// <param name="accountName">
        /// The account name.
        /// </param>
        /// <param name="requiredOperations">
        /// The required operations.
        /// </param>
        /// <param name="scope">
        /// The scope.
        /// </param>
        /// <param name="reason">
        /// The reason.
        /// </param>
        /// <returns>
        /// The is authorized.
        /// </returns>
        public bool IsAuthorized(string accountName, List<string> requiredOperations, string scope, out string reason)
        {
            try
            {
                // Resolved on every call, so the container's registration decides whether each
                // check gets a new manager.
                var authorizationManager = this.unity.Resolve<IAuthorizationManager>();

                // With no account, the scope overload is used; with an account, the scope argument
                // is not passed on.
                if (string.IsNullOrEmpty(accountName))
                {
                    return authorizationManager.IsAuthorized(requiredOperations, out reason, scope);
                }

                return authorizationManager.IsAuthorized(requiredOperations, accountName, out reason);
            }
            catch (Exception exception)
            {
                // The exception is traced and rethrown with its original stack, so callers still
                // see the failure.
                System.Diagnostics.Trace.WriteLine("Selmevik: " + exception.ToString());
                throw;
            }
        }

        /// <summary>Check if menu item is authorized for user.</summary>
        /// <param name="menuItem">The MenuItem object.</param>
        /// <param name="callerObject">Can be Control or ViewContext object</param>
        /// <returns>True if the operation is authorized otherwise false.</returns>
        public bool AuthorizeMenuItemPermission(MenuItem menuItem, object callerObject)
        {
            // Items without a permission are always visible.
            if (string.IsNullOrEmpty(menuItem.Permission))
            {
                return true;
            }

            IPrincipal callerPrincipal = null;
            // The principal comes from a Controller or a subclass of it, or from an object whose
            // type is exactly ViewContext; any other caller leaves it null.
            if (callerObject is Controller)
            {
                callerPrincipal = ((Controller)callerObject).User;
            }

            if (callerObject.GetType() == typeof(ViewContext))
            {
                callerPrincipal = ((ViewContext)callerObject).Controller.ControllerContext.HttpContext.User;
            }

            // With no principal to check, the item is allowed.
            if (callerPrincipal == null)
            {
                return true;
            }

            if (callerPrincipal.Identity.IsAuthenticated)
            {
                var reason = string.Empty;
                // The permission is a comma-separated list of operations, passed as-is:
                // "Read,Write" gives "Read" and "Write", while "Read, Write" keeps the leading
                // space in " Write".
                var requiredOperations = menuItem
                .Permission
                .Split(',')
                .ToList();

                // An empty account name routes the check to the scope-based overload with the
                // item's Scope.
                return this.IsAuthorized(string.Empty, requiredOperations, menuItem.Scope, out reason);
            }

            // Authenticated callers go through the check, and anonymous callers are denied.
            return false;
        }

        /// <summary>Fills the missing permission if action is authorized.</summary>
        /// <param name="menuItem">The MenuItem object.</param>
        public void FillMenuItemPermission(ref MenuItem menuItem)
        {
            // Runs only when the item has no permission yet and names a controller, an action, an
            // assembly and a namespace to look the permission up from.
            if (string.IsNullOrEmpty(menuItem.Permission)
                && !string.IsNullOrEmpty(menuItem.Controller)
                && !string.IsNullOrEmpty(menuItem.Action)
                && !string.IsNullOrEmpty(menuItem.ControllerAssembly)
                && !string.IsNullOrEmpty(menuItem.ControllerNamespace))
            {
                SelmevikAuthorizationAttribute selmevikAuthorizationAttribute = null;

                // Try to find the propper method to get custom attributes.
                // Ok check if controller contains attribute
                System.Type controllerType = System.Type.GetType(string.Format("{0}.{1}Controller, {2}", 
                    menuItem.ControllerNamespace, 
                    menuItem.Controller, 
                    menuItem.ControllerAssembly));

                // The type name is the namespace, the controller name plus "Controller", then the
                // assembly, e.g. "App.Web", "Home" and "App.Web" give "App.Web.HomeController,
                // App.Web"; an unresolved name leaves the item unchanged.
                if (controllerType != null)
                {
                    var actionMethod = menuItem.Action;

                    // GetMethods returns only public methods, so a non-public action is never
                    // matched.
                    var methods = controllerType.GetMethods();

                    // The first method whose name equals the action is taken, inherited attributes
                    // included; other overloads with that name are not examined.
                    object[] attr = methods.Where(methodInfo => methodInfo.Name == actionMethod)
                        .Select(methodInfo => methodInfo.GetCustomAttributes(typeof(SelmevikAuthorizationAttribute), true))
                        .FirstOrDefault();

                    if (attr != null && attr.Length > 0)
                    {
                        selmevikAuthorizationAttribute = attr[0] as SelmevikAuthorizationAttribute;
                    }

                    // If the action has no attribute, or its attribute lacks an operation or a
                    // scope, the controller-level attribute fills the gap: it replaces a missing
                    // attribute entirely and otherwise supplies only the empty fields.
                    if (string.IsNullOrEmpty(selmevikAuthorizationAttribute?.Operation) || string.IsNullOrEmpty(selmevikAuthorizationAttribute.Scope))
                    {
                        var controllerAuthorizationAttribute = controllerType.GetCustomAttributes(typeof(SelmevikAuthorizationAttribute), true).FirstOrDefault() as SelmevikAuthorizationAttribute;

                        if (selmevikAuthorizationAttribute == null)
                        {
                            selmevikAuthorizationAttribute = controllerAuthorizationAttribute;
                        }
                        else
                        {
                            if (controllerAuthorizationAttribute != null)
                            {
                                if (string.IsNullOrEmpty(selmevikAuthorizationAttribute.Operation))
                                {
                                    selmevikAuthorizationAttribute.Operation = controllerAuthorizationAttribute.Operation;
                                }

                                if (string.IsNullOrEmpty(selmevikAuthorizationAttribute.Scope))
                                {
                                    selmevikAuthorizationAttribute.Scope = controllerAuthorizationAttribute.Scope;
                                }
                            }
                        }
                    }
                }

                if (selmevikAuthorizationAttribute != null)
                {
                    // Permission takes the operation even when it is empty, but a Scope the item
                    // already has is kept.
                    menuItem.Permission = selmevikAuthorizationAttribute.Operation;

                    if (string.IsNullOrEmpty(menuItem.Scope))
                    {
                        menuItem.Scope = selmevikAuthorizationAttribute.Scope;
                    }
                }
            }
        }
    }
}
