// Stand-in for Windows Identity Foundation 3.5 (Microsoft.IdentityModel.Web): the session module,
// which signs each request in from its session cookie, with its cookie handler and FederatedAuthentication.
using System;
using System.Threading;
using System.Web;
using Microsoft.IdentityModel.Configuration;
using Microsoft.IdentityModel.Tokens;
using Microsoft.IdentityModel.Web.Configuration;
using SecurityTokenException = System.IdentityModel.Tokens.SecurityTokenException;
using SecurityTokenExpiredException = System.IdentityModel.Tokens.SecurityTokenExpiredException;

namespace Microsoft.IdentityModel.Web
{
    public static class FederatedAuthentication
    {
        private static readonly object ConfigurationLock = new object();
        private static ServiceConfiguration serviceConfiguration;

        /// <summary>Raised once, when the service configuration is first needed (on the first request that uses it).</summary>
        public static event EventHandler<ServiceConfigurationCreatedEventArgs> ServiceConfigurationCreated;

        /// <summary>The session module of the current request's application.</summary>
        public static SessionAuthenticationModule SessionAuthenticationModule
        {
            get { return GetModule<SessionAuthenticationModule>(); }
        }

        internal static ServiceConfiguration ServiceConfiguration
        {
            get
            {
                lock (ConfigurationLock)
                {
                    if (serviceConfiguration == null)
                    {
                        ServiceConfiguration created = new ServiceConfiguration();
                        ServiceConfigurationCreated?.Invoke(null, new ServiceConfigurationCreatedEventArgs(created));
                        serviceConfiguration = created;
                    }

                    return serviceConfiguration;
                }
            }
        }

        internal static T GetModule<T>() where T : class, IHttpModule
        {
            HttpModuleCollection modules = HttpContext.Current.ApplicationInstance.Modules;
            for (int i = 0; i < modules.Count; i++)
            {
                if (modules[i] is T module)
                {
                    return module;
                }
            }

            throw new InvalidOperationException(typeof(T).Name + " is not registered as an HTTP module.");
        }
    }

    /// <summary>Reads, writes and deletes the session cookie (HttpOnly, on the application's path).</summary>
    public class CookieHandler
    {
        private readonly string name;
        private readonly bool requireSsl;

        internal CookieHandler(string name, bool requireSsl)
        {
            this.name = name;
            this.requireSsl = requireSsl;
        }

        /// <summary>Tells the browser to drop the session cookie.</summary>
        public void Delete()
        {
            HttpCookie cookie = this.CreateCookie(string.Empty);
            cookie.Expires = DateTime.UtcNow.AddDays(-1);
            HttpContext.Current.Response.Cookies.Set(cookie);
        }

        /// <summary>The cookie's bytes, or null when the request has no (or an empty) session cookie.</summary>
        internal byte[] Read()
        {
            HttpCookie cookie = HttpContext.Current.Request.Cookies[this.name];
            if (cookie == null || string.IsNullOrEmpty(cookie.Value))
            {
                return null;
            }

            byte[] value;
            try
            {
                value = HttpServerUtility.UrlTokenDecode(cookie.Value);
            }
            catch (FormatException)
            {
                value = null;
            }

            return value ?? throw new SecurityTokenException("The session cookie is not in the expected format.");
        }

        internal void Write(byte[] value)
        {
            HttpContext.Current.Response.Cookies.Set(this.CreateCookie(HttpServerUtility.UrlTokenEncode(value)));
        }

        private HttpCookie CreateCookie(string value)
        {
            return new HttpCookie(this.name, value)
            {
                Path = HttpContext.Current.Request.ApplicationPath,
                HttpOnly = true,
                Secure = this.requireSsl
            };
        }
    }

    public class SessionSecurityTokenReceivedEventArgs : EventArgs
    {
        internal SessionSecurityTokenReceivedEventArgs(SessionSecurityToken sessionToken)
        {
            this.SessionToken = sessionToken;
        }

        public SessionSecurityToken SessionToken { get; }
    }

    /// <summary>
    /// HTTP module (register it under the name "SessionAuthenticationModule"). On AuthenticateRequest
    /// it reads the session cookie through the configured SessionSecurityTokenHandler, raises
    /// SessionSecurityTokenReceived, and puts the token's claims principal on HttpContext.User and
    /// Thread.CurrentPrincipal. A cookie that cannot be read, whose token is gone from the token
    /// cache, or whose token has expired ends the request with a SecurityTokenException.
    /// </summary>
    public class SessionAuthenticationModule : IHttpModule
    {
        public event EventHandler<SessionSecurityTokenReceivedEventArgs> SessionSecurityTokenReceived;

        public CookieHandler CookieHandler { get; private set; }

        /// <summary>
        /// When set, cookies written from now on hold only a reference and the token stays in the
        /// session handler's token cache. Cookies of either form are read whatever its value.
        /// </summary>
        public bool IsSessionMode { get; set; }

        /// <summary>How long a token made at sign-in stays valid.</summary>
        internal TimeSpan TokenLifetime
        {
            get { return SessionHandler.TokenLifetime; }
        }

        private static SessionSecurityTokenHandler SessionHandler
        {
            get { return (SessionSecurityTokenHandler)FederatedAuthentication.ServiceConfiguration.SecurityTokenHandlers[typeof(SessionSecurityToken)]; }
        }

        public void Init(HttpApplication context)
        {
            CookieHandlerElement settings = MicrosoftIdentityModelSection.DefaultServiceElement.FederatedAuthentication.CookieHandler;
            this.CookieHandler = new CookieHandler(settings.Name, settings.RequireSsl);
            context.AuthenticateRequest += this.OnAuthenticateRequest;
        }

        public void Dispose()
        {
        }

        /// <summary>Removes the cookie's token from the token cache (session mode) and deletes the cookie.</summary>
        public void DeleteSessionTokenCookie()
        {
            try
            {
                byte[] cookie = this.CookieHandler.Read();
                if (cookie != null)
                {
                    SessionHandler.RemoveCachedToken(cookie);
                }
            }
            catch (SecurityTokenException)
            {
                // An unreadable cookie refers to no cached token; it is deleted all the same.
            }

            this.CookieHandler.Delete();
        }

        /// <summary>Writes the token into the session cookie (a reference to it in session mode).</summary>
        internal void WriteSessionTokenToCookie(SessionSecurityToken token)
        {
            this.CookieHandler.Write(SessionHandler.WriteToken(token, this.IsSessionMode));
        }

        private void OnAuthenticateRequest(object sender, EventArgs e)
        {
            HttpContext context = ((HttpApplication)sender).Context;
            byte[] cookie = this.CookieHandler.Read();
            if (cookie == null)
            {
                return;
            }

            SessionSecurityToken token = SessionHandler.ReadToken(cookie);
            this.SessionSecurityTokenReceived?.Invoke(this, new SessionSecurityTokenReceivedEventArgs(token));
            if (context.Response.IsRequestBeingRedirected)
            {
                return;
            }

            if (token.ValidTo < DateTime.UtcNow)
            {
                throw new SecurityTokenExpiredException("The session token expired at " + token.ValidTo.ToString("u") + ".");
            }

            context.Items[typeof(SessionSecurityToken).AssemblyQualifiedName] = token;
            context.User = token.ClaimsPrincipal;
            Thread.CurrentPrincipal = token.ClaimsPrincipal;
        }
    }
}
