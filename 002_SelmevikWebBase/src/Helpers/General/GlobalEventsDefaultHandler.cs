using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.IdentityModel.Tokens;
using System.Web.Routing;
using Selmevik.Web.Base.ActionTrail;
using System.Web.Mvc;
using System.Configuration;
using System.IO;
using System.Reflection;
using Microsoft.Practices.Unity.Configuration;
namespace Selmevik.Web.Base.Helpers.General
{
    public class GlobalEventsDefaultHandler
    {
        public virtual void Application_Init(object sender, EventArgs e)
        {
            //Code that runs on application startup
        }

        public virtual void Application_Disposed(object sender, EventArgs e)
        {
            //Code that runs on application shutdown_end
        }

        public virtual void Application_Error(object sender, EventArgs e)
        {
            // The error is logged before any branch, so every unhandled exception is recorded even
            // when the user is only redirected.
            Exception ex = HttpContext.Current.Server.GetLastError();
            string loggingMessage = string.Format("Caught unhandled exception in GUI.\r\n {0}", ex.Message + "\r\n" + ex.StackTrace);
            WebBaseLogger.LogWebBaseException(ex, loggingMessage);

            // Handled HTTP errors are cleared so ASP.NET does not render its own error page over
            // the redirect, and each status code maps to a friendly page.
            if (ex is HttpException)
            {
                HttpContext.Current.Server.ClearError();
                switch (((HttpException)ex).GetHttpCode())
                {
                    case (int)System.Net.HttpStatusCode.Unauthorized:
                        HttpContext.Current.Response.Redirect("~/Error/NotEnoughPrivileges");
                        break;
                    case (int)System.Net.HttpStatusCode.NotFound:
                        HttpContext.Current.Response.Redirect("~/Error/NotFound");
                        break;
                    default:
                        HttpContext.Current.Response.Redirect("~/Error/Unknown");
                        break;
                }
            }
            else if (ex is SecurityTokenException)
            {
                // An invalid or unreadable session token is removed from the cookie and from the
                // module. The browser is then sent back to the same URL, so the next request
                // starts without that token and can sign in again.
                Microsoft.IdentityModel.Web.FederatedAuthentication.SessionAuthenticationModule.CookieHandler.Delete();
                Microsoft.IdentityModel.Web.FederatedAuthentication.SessionAuthenticationModule.DeleteSessionTokenCookie();
                HttpContext.Current.Response.Redirect(((HttpApplication)sender).Context.Request.Url.ToString());
            }
            else
            {
                // Any other exception is cleared and always ends on the generic error page.
                HttpContext.Current.Server.ClearError();
                HttpContext.Current.Response.Redirect("~/Error/Unknown");
            }

        }

        public virtual void Application_Start(object sender, EventArgs e)
        {
            // During startup there may be no request context, and then MapPath cannot run. In that
            // case plugins are not loaded.
            if (HttpContext.Current != null && HttpContext.Current.Server != null)
            {
                string folderPath = HttpContext.Current.Server.MapPath(
                    "~/" + Configs.AppConfig.Instance.WebFramePlugins.Path.Trim(new char[]{ '/', '\\', ' '})
                );

                string binFolderPath = HttpContext.Current.Server.MapPath("~/bin");

                PluginAssemblyLoader(folderPath, binFolderPath);
            }

            // Order matters here. Plugin assemblies are loaded first, so the controller factory,
            // routes and validators can find types that live in plugins.
            System.Web.Mvc.ControllerBuilder.Current.SetControllerFactory(new Microsoft.Samples.Mvc.DynamicSession.MvcDynamicSessionControllerFactory2());
            RegisterRoutes(RouteTable.Routes);
            // These adapters let the Selmevik validation attributes produce the same validation in
            // the browser as the built-in ones.
            System.Web.Mvc.DataAnnotationsModelValidatorProvider.RegisterAdapter(typeof(Selmevik.Web.Base.Validation.ValidationAttributes.SelmevikRegularExpressionAttribute), typeof(Selmevik.Web.Base.Validation.ValidationAttributes.SelmevikRegularExpressionValidator));
            System.Web.Mvc.DataAnnotationsModelValidatorProvider.RegisterAdapter(typeof(Selmevik.Web.Base.Validation.ValidationAttributes.SelmevikRequiredAttribute), typeof(Selmevik.Web.Base.Validation.ValidationAttributes.SelmevikRequiredValidator));
            System.Web.Mvc.DataAnnotationsModelValidatorProvider.RegisterAdapter(typeof(Selmevik.Web.Base.Validation.ValidationAttributes.SelmevikStringLengthAttribute), typeof(Selmevik.Web.Base.Validation.ValidationAttributes.SelmevikStringLengthValidator));
            // Only the theme view engine stays registered, so every view lookup goes through theme
            // resolution.
            System.Web.Mvc.ViewEngines.Engines.Clear();
            System.Web.Mvc.ViewEngines.Engines.Add(new Selmevik.Web.Base.ViewEngines.ThemeViewEngine());
            // Global settings are copied into application state by name. A later setting with the
            // same name overwrites an earlier one.
            foreach (Configs.GlobalSetting gs in Configs.AppConfig.Instance.GlobalSettingsList)
            {
                if (HttpContext.Current != null)
                    HttpContext.Current.Application[gs.Name] = gs.Value;
            }
            Microsoft.IdentityModel.Web.FederatedAuthentication.ServiceConfigurationCreated += new EventHandler<Microsoft.IdentityModel.Web.Configuration.ServiceConfigurationCreatedEventArgs>(OnServiceConfigurationCreated);
            // Plugins loaded with Assembly.LoadFile are not found by normal probing, so this
            // resolver hands them back from the loaded set.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
        }

        public void PluginAssemblyLoader(string folderPath, string binFolderPath)
        {
            // Lookup dlls in plugin folders and load them in appDomain.
            // Since .net framework uses probing (https://msdn.microsoft.com/en-us/library/823z9h8w.aspx#Differences)
            // it doesn't check all directories, so if we want to use dlls from other folders different from bin than we have to load them at app start programaticly
            if (Configs.AppConfig.Instance.WebFramePlugins != null && !string.IsNullOrEmpty(Configs.AppConfig.Instance.WebFramePlugins.Path))
            {
                // A missing plugin folder is not an error. Nothing is loaded.
                if (Directory.Exists(folderPath))
                {
                    List<string> binFolderFiles = Directory.GetFiles(binFolderPath, "*.dll", SearchOption.TopDirectoryOnly).ToList();

                    List<string> pluginFiles = Directory.GetFiles(folderPath, "*.dll", SearchOption.AllDirectories).ToList();

                    List<string> filesToLoad = new List<string>();

                    foreach (string file in pluginFiles)
                    {
                        // The loop variable is copied so each lambda below sees the file of its
                        // own pass.
                        string tmpFile = file;

                        // The first file found with a given name wins, unless a later file matches
                        // the rule below.
                        if (!filesToLoad.Any(item => Path.GetFileName(item) == Path.GetFileName(tmpFile)))
                        {
                            filesToLoad.Add(tmpFile);
                        }
                        else
                        {
                            // if files have the same name we check if they are somehow related
                            // e.g. we add a plugin in plugins directory and we add a dependency dll to new folder with the same
                            // name as our plugin but not with .dll extentions, so we apply the logic to replace such a dependencies
                            if (Path.GetDirectoryName(tmpFile).IndexOf(folderPath) == 0 && Path.GetFileName(tmpFile).Contains(Path.GetDirectoryName(tmpFile).Substring(folderPath.Length).Trim(Path.DirectorySeparatorChar)))
                            {
                                filesToLoad.RemoveAll(item => Path.GetFileName(item) == Path.GetFileName(tmpFile));
                                filesToLoad.Add(tmpFile);
                            }
                        }
                    }

                    List<Assembly> currentAssemblies = AppDomain.CurrentDomain.GetAssemblies().ToList();

                    // Files whose name already exists in bin, or which match an assembly already
                    // loaded, are skipped. Loading a second copy of the same name would give
                    // duplicate types in the AppDomain.
                    foreach (string file in filesToLoad.Where(file => !binFolderFiles.Any(binFile => Path.GetFileName(binFile) == Path.GetFileName(file))
                        && !currentAssemblies.Any(assemb => Path.GetFileName(assemb.Location) == Path.GetFileName(file))))
                    {
                        Assembly.LoadFile(file);
                    }
                }
            }
        }

        public virtual void Application_End(object sender, EventArgs e)
        {
            //Code that runs on application shutdown
        }

        public virtual void Application_BeginRequest(object sender, EventArgs e)
        {
            //Code that runs on application BeginRequest, doesn't matter if page is already in cache
            HttpContext.Current.Response.AppendHeader("Pragma", "no-cache");
            // Several overlapping headers and cache settings are set together, so that browsers
            // and proxies that honor different ones all avoid caching authenticated pages.
            HttpContext.Current.Response.AppendHeader("Cache-Control", "no-cache");
            HttpContext.Current.Response.Cache.SetCacheability(HttpCacheability.NoCache);
            HttpContext.Current.Response.Cache.AppendCacheExtension("no-store, must-revalidate");
            HttpContext.Current.Response.AppendHeader("Expires", "0");
            HttpContext.Current.Response.CacheControl = "no-cache";
            HttpContext.Current.Response.Expires = -1;
            HttpContext.Current.Response.ExpiresAbsolute = new DateTime(1900, 1, 1);
            HttpContext.Current.Response.Cache.SetCacheability(HttpCacheability.NoCache);
            // In session mode the cookie holds only a reference, and the token itself stays in the
            // server-side token cache. This keeps the cookie small.
            Microsoft.IdentityModel.Web.FederatedAuthentication.SessionAuthenticationModule.IsSessionMode = true;
        }

        public virtual void Application_EndRequest(object sender, EventArgs e)
        {            
            //Code that runs on application EndRequest, doesn't matter if page is already in cache
        }

        public virtual void Application_PreRequestHandlerExecute(object sender, EventArgs e)
        {
            //Code that runs before request handler execute (response isn't yet sent)
            if (HttpContext.Current != null && HttpContext.Current.Session != null && HttpContext.Current.Session.IsNewSession)
            {
                // A new session together with a session id cookie from the browser means the
                // earlier session has expired or was lost. The user is then signed out instead of
                // continuing with empty session state.
                var cookies = HttpContext.Current.Request.Headers["Cookie"];
                if (cookies != null && cookies.IndexOf("ASP.NET_SessionId") >= 0 && !string.IsNullOrEmpty(HttpContext.Current.Request.Cookies["ASP.NET_SessionId"].Value))
                {
                    HttpContext.Current.Response.Redirect("~/Home/SignOut");
                }
            }

            //Set theme from url, once per browser session
            if (HttpContext.Current != null && HttpContext.Current.Request.Params.AllKeys.Any(item => item == "theme"))
            {
                // A theme from the query or form is accepted only if it is configured and not
                // locked. Unknown or locked names are silently ignored.
                string themeName = HttpContext.Current.Request.Params["theme"].Trim();
                if (Configs.AppConfig.Instance.ThemesList.Cast<Configs.Theme>()
                    .Any(theme => theme.isLocked == false && theme.Name.Trim() == themeName))
                {
                    if (HttpContext.Current.Session != null)
                    {
                        // The check above ensures a match exists, so First does not throw here.
                        Configs.Theme currentTheme = Configs.AppConfig.Instance.ThemesList.Cast<Configs.Theme>()
                            .Where(t => t.Name.Trim() == themeName).First();

                        HttpContext.Current.Session["Theme"] = currentTheme.Name;
                        HttpContext.Current.Session["ParentTheme"] = currentTheme.parentTheme;
                    }
                }
            }
        }

        public virtual void Application_PostRequestHandlerExecute(object sender, EventArgs e)
        {
            //Code that runs after request handler execute (response isn't yet sent)
        }

        public virtual void Application_PreSendRequestHeaders(object sender, EventArgs e)
        {
            //Code that runs before response headers are sent
        }

        public virtual void Application_PreSendContent(object sender, EventArgs e)
        {
            //Code that runs before response content is sent (for example, only here we can change page title)
        }

        public virtual void Application_AcquireRequestState(object sender, EventArgs e)
        {
            //Code that runs when acquiring Request State
        }

        public virtual void Application_ReleaseRequestState(object sender, EventArgs e)
        {
            //Code that runs when releasing Request State
        }

        public virtual void Application_ResolveRequestCache(object sender, EventArgs e)
        {
            //Code that runs when Resolving Request Cache
        }

        public virtual void Application_UpdateRequestCache(object sender, EventArgs e)
        {
            //Code that runs when Updating Request Cache
        }

        public virtual void Application_AuthenticateRequest(object sender, EventArgs e)
        {
            //Code that runs when Authenticating Request (same as Authorizing Request, doesn't matter if page is already in cache)
        }

        public virtual void Application_AuthorizeRequest(object sender, EventArgs e)
        {
            //Code that runs when Authorizing Request (same as Authenticating Request, doesn't matter if page is already in cache)
        }

        public virtual void Application_LogOut()
        {
            //Code that LogOut executes
        }

        public virtual void Session_Start(object sender, EventArgs e)
        {
            // This can happend after app start after app restart when sessions are restored
            if (HttpContext.Current != null && HttpContext.Current.ApplicationInstance != null && HttpContext.Current.ApplicationInstance.Modules != null && HttpContext.Current.ApplicationInstance.Modules["SessionAuthenticationModule"] != null)
            {
                // The module belongs to a pooled application instance that serves many sessions,
                // so the handler is taken off before it is added: it stays subscribed once.
                ((Microsoft.IdentityModel.Web.SessionAuthenticationModule)HttpContext.Current.ApplicationInstance.Modules["SessionAuthenticationModule"]).SessionSecurityTokenReceived -= new EventHandler<Microsoft.IdentityModel.Web.SessionSecurityTokenReceivedEventArgs>(Global_SessionSecurityTokenReceived);
                ((Microsoft.IdentityModel.Web.SessionAuthenticationModule)HttpContext.Current.ApplicationInstance.Modules["SessionAuthenticationModule"]).SessionSecurityTokenReceived += new EventHandler<Microsoft.IdentityModel.Web.SessionSecurityTokenReceivedEventArgs>(Global_SessionSecurityTokenReceived);
            }


            // Every new session starts with the default theme. The first theme that is active and
            // not locked then overrides it, and the search stops there.
            if (HttpContext.Current != null)
            {
                //Set default theme, then check if any is marked as active
                HttpContext.Current.Session["Theme"] = "Default";
                HttpContext.Current.Session["ParentTheme"] = "Default";

                foreach (Configs.Theme theme in Configs.AppConfig.Instance.ThemesList)
                {
                    if (theme.isActive == true && theme.isLocked == false)
                    {
                        HttpContext.Current.Session["Theme"] = theme.Name;
                        HttpContext.Current.Session["ParentTheme"] = theme.parentTheme;
                        break;
                    }
                }
            }
        }

        public virtual void Session_End(object sender, EventArgs e)
        {
            //Code that runs when a session ends. 
            //Note: The Session_End event is raised only when the sessionstate mode
            //is set to InProc in the Web.config file. If session mode is set to StateServer 
            //or SQLServer, the event is not raised.
        }

        public virtual void WSFederationAuthenticationModule_RedirectingToIdentityProvider(object sender, Microsoft.IdentityModel.Web.RedirectingToIdentityProviderEventArgs e)
        {

        }

        /// <summary>
        /// Sets application settings in which reseller domain should be used,
        /// based on setting from UseResellerDomain peroperty in Selmevik.Web.Base.Configs.Configs.GlobalSetting object.
        /// </summary>
        protected void RewriteResellerDomainSettings()
        {
            // This throws if application state holds no PrimaryResellerDomain value.
            string CurrentRootDomain = UriHelper.GetRootDomain(HttpContext.Current.Request.Url.AbsoluteUri, 1);
            string SlaveDomainRootDomain = HttpContext.Current.Application["PrimaryResellerDomain"].ToString();
            foreach (Configs.GlobalSetting gs in Configs.AppConfig.Instance.GlobalSettingsList.Cast<Configs.GlobalSetting>().Where(gs => gs.UseResellerDomain))
            {
                HttpContext.Current.Application[gs.Name] = gs.Value.Replace(SlaveDomainRootDomain, CurrentRootDomain);
            }
        }

        /// <summary>
        /// Loads the routes configurations based on settings in Selmevik.Web.Base.Configs.Configs.Routing object.
        /// </summary>
        /// <param name="routes"></param>
        private static void RegisterRoutes(RouteCollection routes)
        {
            //If there are no routes created in web.config, return...
            if (Configs.AppConfig.Instance == null || Configs.AppConfig.Instance.Routing == null) { return; }
            // Ignoring routes...

            if (Configs.AppConfig.Instance.Routing.RoutesIgnoreList != null)
            {
                // Ignore rules are registered before any area routes, so matching URLs never reach
                // a controller.
                foreach (Configs.RouteIgnore route in Configs.AppConfig.Instance.Routing.RoutesIgnoreList)
                {
                    routes.IgnoreRoute(route.Url);
                }
            }

            //If there are no routes areas defined in web.config, return...
            if (Configs.AppConfig.Instance.Routing.RouteAreasList == null) { return; }

            //Loads all route area containers and sorts them by order.
            List<Configs.RouteAreas> areasList = Configs.AppConfig.Instance.Routing.RouteAreasList.Cast<Configs.RouteAreas>().ToList<Configs.RouteAreas>();
            //This is needed because names of selmevik configurations sections do not allow to use numbers
            areasList.Sort((g1, g2) => int.Parse(g1.Order).CompareTo(int.Parse(g2.Order)));

            //Main route configuration per area container.
            foreach (Configs.RouteAreas areas in areasList)
            {
                AreaRegistrationContext context = new AreaRegistrationContext(areas.Name, RouteTable.Routes, null);

                //Main route configuration for each route inside area container.
                foreach (Configs.Route route in areas)
                {
                    // Several controller namespaces can be listed in one comma-separated value.
                    string[] controllerNamespace = route.ControllerNamespace.Split(new char[] { ',' });

                    var tmpRoute = context.MapRoute(
                       route.Name, // Route name
                       route.Url, // URL with parameters
                       controllerNamespace); // Controller namespace

                    //Load Defauluts data from configuration to the route default array
                    if (route.RouteDefaultsList != null)
                    {
                        var rwd = new RouteValueDictionary();
                        foreach (Configs.RouteDefault defValues in route.RouteDefaultsList)
                        {
                            // A default name that appears twice in one route throws, because
                            // RouteValueDictionary.Add rejects duplicate keys.
                            rwd.Add(defValues.Name, defValues.Value);
                        }
                        tmpRoute.Defaults = rwd;
                    }
                }
            }
        }

        private static void Global_SessionSecurityTokenReceived(object sender, Microsoft.IdentityModel.Web.SessionSecurityTokenReceivedEventArgs e)
        {
            Microsoft.IdentityModel.Tokens.SessionSecurityToken sessionToken = e.SessionToken;

            // Check if token is expired
            if (sessionToken.ValidTo < DateTime.UtcNow)
            {
                Microsoft.IdentityModel.Web.FederatedAuthentication.SessionAuthenticationModule.DeleteSessionTokenCookie();
                Microsoft.IdentityModel.Protocols.WSFederation.SignOutRequestMessage signOutRequest = new Microsoft.IdentityModel.Protocols.WSFederation.SignOutRequestMessage(new Uri(Microsoft.IdentityModel.Configuration.MicrosoftIdentityModelSection.DefaultServiceElement.FederatedAuthentication.WSFederation.Issuer), Microsoft.IdentityModel.Configuration.MicrosoftIdentityModelSection.DefaultServiceElement.FederatedAuthentication.WSFederation.Realm);
                HttpContext.Current.Response.Redirect(signOutRequest.WriteQueryString());
            }
        }

        /// <summary>
        /// Handler for ServiceConfigurationCreated event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Microsoft.IdentityModel.Web.Configuration.ServiceConfigurationCreatedEventArgs" /> instance containing the event data.</param>
        public static void OnServiceConfigurationCreated(object sender, Microsoft.IdentityModel.Web.Configuration.ServiceConfigurationCreatedEventArgs e)
        {

            // A missing certificate setting stops the configuration from being built. Session
            // cookies would otherwise be issued without this protection.
            if (Configs.AppConfig.Instance == null || Configs.AppConfig.Instance.GlobalSettingsList == null || Configs.AppConfig.Instance.GlobalSettingsList.cookieEncryptionCertificate == null)
            {
                throw new ConfigurationErrorsException("Cookie encryption certificate is NULL!");
            }

            // The store name and store location are parsed without regard to case. The find type
            // is parsed with case, so its configured value must match the enum name exactly.
            var cookieEncryptionCertificate = Selmevik.Common.Security.CertificateUtility
                .GetCertificate(
                    (System.Security.Cryptography.X509Certificates.StoreName)Enum.Parse(typeof(System.Security.Cryptography.X509Certificates.StoreName), Configs.AppConfig.Instance.GlobalSettingsList.cookieEncryptionCertificate.StoreName, true),
                    (System.Security.Cryptography.X509Certificates.StoreLocation)Enum.Parse(typeof(System.Security.Cryptography.X509Certificates.StoreLocation), Configs.AppConfig.Instance.GlobalSettingsList.cookieEncryptionCertificate.StoreLocation, true),
                    Configs.AppConfig.Instance.GlobalSettingsList.cookieEncryptionCertificate.FindValue, (System.Security.Cryptography.X509Certificates.X509FindType)Enum.Parse(typeof(System.Security.Cryptography.X509Certificates.X509FindType), Configs.AppConfig.Instance.GlobalSettingsList.cookieEncryptionCertificate.X509FindType)
                );

            if (cookieEncryptionCertificate == null)
            {
                throw new ConfigurationErrorsException("Cookie encryption certificate is NULL!");
            }

            // Defines transforms that we want to support.
            List<Microsoft.IdentityModel.Web.CookieTransform> sessionTransforms = new List<Microsoft.IdentityModel.Web.CookieTransform> ( new Microsoft.IdentityModel.Web.CookieTransform[]
            {
                new Microsoft.IdentityModel.Web.DeflateCookieTransform(), // first do deflate
                //First encrypt the cookie using the service's own certificate.
                new Microsoft.IdentityModel.Web.RsaEncryptionCookieTransform( cookieEncryptionCertificate ), // then encrypt it
                //Then sign the cookie using the service's own certificate.
                new Microsoft.IdentityModel.Web.RsaSignatureCookieTransform(cookieEncryptionCertificate) // and finally sign it          
            } );

            // Create a new instance of SessionSecurityTokenHandler class and injected our own implementation SecurityTokenManager in it.
            Microsoft.IdentityModel.Tokens.SessionSecurityTokenHandler sessionHandler =
                new Microsoft.IdentityModel.Tokens.SessionSecurityTokenHandler(new System.Collections.ObjectModel.ReadOnlyCollection<Microsoft.IdentityModel.Web.CookieTransform>(sessionTransforms),
                    new Selmevik.Identity.TokenManagers.SecurityTokenManager(),
                    Microsoft.IdentityModel.Tokens.SessionSecurityTokenHandler.DefaultTokenLifetime
                );

            // The token cache must know its owning handler before the handler is registered.
            sessionHandler.TokenCache.Owner = sessionHandler;
            // This replaces the default session handler, so all session cookies use the
            // certificate transforms above.
            e.ServiceConfiguration.SecurityTokenHandlers.AddOrReplace(sessionHandler);
        }

        /// <summary>
        /// Assemblies resolver.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The instance containing the event data.</param>
        /// <returns></returns>
        static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // An exact full-name match is preferred.
            if (AppDomain.CurrentDomain.GetAssemblies().Any(asmbl => asmbl.FullName == args.Name))
            {
                return AppDomain.CurrentDomain.GetAssemblies().First(asmbl => asmbl.FullName == args.Name);
            }
            // Assemblies requested by short name only are matched against loaded assemblies whose full name starts with it
            else if (!args.Name.Contains("Version") && !args.Name.Contains("Culture") && !args.Name.Contains("PublicKeyToken") && AppDomain.CurrentDomain.GetAssemblies().Any(asmbl => !string.IsNullOrEmpty(asmbl.FullName) && asmbl.FullName.StartsWith(args.Name)))
            {
                return AppDomain.CurrentDomain.GetAssemblies().First(asmbl => !string.IsNullOrEmpty(asmbl.FullName) && asmbl.FullName.StartsWith(args.Name));
            }


            // Returning null lets the runtime report the assembly as not found.
            return null;
        }


    }
}
