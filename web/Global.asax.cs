/*
 * Builds, at Application_Start, the single global event handler named by
 * selmevikWebBaseInterfaceConfig and keeps it in the static Handler. From then on, every
 * application, session and WS-Federation event is forwarded to the handler method of the same
 * name. Init reads Handler, so it relies on Application_Start having already set it.
 */
using System;
using System.Linq;
using System.Web;
using Microsoft.IdentityModel.Web;
using Selmevik.Web.Base.Configs;
using Selmevik.Web.Base.Helpers.General;
using Selmevik.Web.Base.InterfaceConfigs;

namespace Selmevik.Web
{
    /// <summary>
    /// The host application: it creates the global event handler that
    /// selmevikWebBaseInterfaceConfig/interfaceList/globalEventDefaultHandler names and forwards
    /// every application and session event to it.
    /// </summary>
    public class Global : HttpApplication
    {
        /// <summary>
        /// Static, so every HttpApplication instance the runtime creates shares one handler.
        /// </summary>
        public static GlobalEventsDefaultHandler Handler { get; private set; }

        /// <summary>
        /// A handler class that lives in the plug-in folder is found after that folder is loaded.
        /// </summary>
        private static GlobalEventsDefaultHandler CreateHandler()
        {
            var configured = SelmevikWebBaseInterfaceConfig.Instance.InterfaceList.GlobalEventDefaultHandler;
            var typeName = configured.ClassNamespace + "." + configured.ClassName;
            // With an assembly-qualified name, Type.GetType returns null rather than throwing when
            // the assembly cannot yet be resolved, which leads to the plug-in fallback below.
            var type = Type.GetType(typeName + ", " + configured.ClassAssembly);
            if (type == null)
            {
                // A plain GlobalEventsDefaultHandler is used here only to load the assemblies in
                // the plug-in folder and bin. The configured plug-in path is trimmed of slashes,
                // backslashes and spaces so it joins cleanly after "~/".
                new GlobalEventsDefaultHandler().PluginAssemblyLoader(
                    HttpContext.Current.Server.MapPath("~/" + AppConfig.Instance.WebFramePlugins.Path.Trim('/', '\\', ' ')),
                    HttpContext.Current.Server.MapPath("~/bin"));
                // First throws InvalidOperationException if no loaded assembly with the configured
                // name defines the type.
                type = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => a.GetName().Name == configured.ClassAssembly)
                    .Select(a => a.GetType(typeName)).First(t => t != null);
            }

            // The cast throws if the configured class does not derive from
            // GlobalEventsDefaultHandler.
            return (GlobalEventsDefaultHandler)Activator.CreateInstance(type);
        }

        /// <summary>
        /// Init runs once per HttpApplication instance, so these two subscriptions and
        /// Application_Init repeat for every pooled instance.
        /// </summary>
        public override void Init()
        {
            base.Init();
            this.PreSendRequestContent += Handler.Application_PreSendContent;
            this.Disposed += Handler.Application_Disposed;
            Handler.Application_Init(this, EventArgs.Empty);
        }

        protected void Application_Start(object sender, EventArgs e)
        {
            // The anti-forgery tokens of the claims identities the sign-in gives are tied to the
            // user's name claim.
            System.Web.Helpers.AntiForgeryConfig.UniqueClaimTypeIdentifier = "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name";
            // The handler must exist before its own Application_Start is forwarded, and before any
            // Init reads it.
            Handler = CreateHandler();
            Handler.Application_Start(sender, e);
        }

        protected void Application_End(object sender, EventArgs e)
        {
            Handler.Application_End(sender, e);
        }

        protected void Application_Error(object sender, EventArgs e)
        {
            Handler.Application_Error(sender, e);
        }

        protected void Application_BeginRequest(object sender, EventArgs e)
        {
            Handler.Application_BeginRequest(sender, e);
        }

        protected void Application_EndRequest(object sender, EventArgs e)
        {
            Handler.Application_EndRequest(sender, e);
        }

        protected void Application_AuthenticateRequest(object sender, EventArgs e)
        {
            Handler.Application_AuthenticateRequest(sender, e);
        }

        protected void Application_AuthorizeRequest(object sender, EventArgs e)
        {
            Handler.Application_AuthorizeRequest(sender, e);
        }

        protected void Application_ResolveRequestCache(object sender, EventArgs e)
        {
            Handler.Application_ResolveRequestCache(sender, e);
        }

        protected void Application_AcquireRequestState(object sender, EventArgs e)
        {
            Handler.Application_AcquireRequestState(sender, e);
        }

        protected void Application_PreRequestHandlerExecute(object sender, EventArgs e)
        {
            Handler.Application_PreRequestHandlerExecute(sender, e);
        }

        protected void Application_PostRequestHandlerExecute(object sender, EventArgs e)
        {
            Handler.Application_PostRequestHandlerExecute(sender, e);
        }

        protected void Application_ReleaseRequestState(object sender, EventArgs e)
        {
            Handler.Application_ReleaseRequestState(sender, e);
        }

        protected void Application_UpdateRequestCache(object sender, EventArgs e)
        {
            Handler.Application_UpdateRequestCache(sender, e);
        }

        protected void Application_PreSendRequestHeaders(object sender, EventArgs e)
        {
            Handler.Application_PreSendRequestHeaders(sender, e);
        }

        protected void Session_Start(object sender, EventArgs e)
        {
            Handler.Session_Start(sender, e);
        }

        protected void Session_End(object sender, EventArgs e)
        {
            Handler.Session_End(sender, e);
        }

        /// <summary>
        /// Forwards the sign-in redirect event of the WS-Federation module to the handler
        /// unchanged.
        /// </summary>
        protected void WSFederationAuthenticationModule_RedirectingToIdentityProvider(object sender, RedirectingToIdentityProviderEventArgs e)
        {
            Handler.WSFederationAuthenticationModule_RedirectingToIdentityProvider(sender, e);
        }
    }
}
