// Stand-in for Windows Identity Foundation 3.5 (Microsoft.IdentityModel.Configuration): the
// microsoft.identityModel section and the service configuration with its token handlers.
using System.Collections.ObjectModel;
using System.Configuration;
using Microsoft.IdentityModel.Tokens;
using Microsoft.IdentityModel.Web;

namespace Microsoft.IdentityModel.Configuration
{
    /// <summary>
    /// The section, declared as "microsoft.identityModel":
    /// &lt;service&gt;&lt;federatedAuthentication&gt;
    ///   &lt;wsFederation passiveRedirectEnabled="true" issuer="..." realm="..." requireHttps="false"/&gt;
    ///   &lt;cookieHandler name="FedAuth" requireSsl="false"/&gt;
    /// &lt;/federatedAuthentication&gt;&lt;/service&gt;
    /// </summary>
    public class MicrosoftIdentityModelSection : ConfigurationSection
    {
        /// <summary>The service element of the application's section (all defaults when the section is absent).</summary>
        public static ServiceElement DefaultServiceElement
        {
            get
            {
                MicrosoftIdentityModelSection section = ConfigurationManager.GetSection("microsoft.identityModel") as MicrosoftIdentityModelSection;
                return (section ?? new MicrosoftIdentityModelSection()).Service;
            }
        }

        [ConfigurationProperty("service")]
        public ServiceElement Service
        {
            get { return (ServiceElement)this["service"]; }
        }
    }

    public class ServiceElement : ConfigurationElement
    {
        [ConfigurationProperty("federatedAuthentication")]
        public FederatedAuthenticationElement FederatedAuthentication
        {
            get { return (FederatedAuthenticationElement)this["federatedAuthentication"]; }
        }
    }

    public class FederatedAuthenticationElement : ConfigurationElement
    {
        [ConfigurationProperty("wsFederation")]
        public WSFederationElement WSFederation
        {
            get { return (WSFederationElement)this["wsFederation"]; }
        }

        [ConfigurationProperty("cookieHandler")]
        public CookieHandlerElement CookieHandler
        {
            get { return (CookieHandlerElement)this["cookieHandler"]; }
        }
    }

    public class WSFederationElement : ConfigurationElement
    {
        /// <summary>Whether a request that ends in 401 is sent to the issuer to sign in.</summary>
        [ConfigurationProperty("passiveRedirectEnabled", DefaultValue = false)]
        public bool PassiveRedirectEnabled
        {
            get { return (bool)this["passiveRedirectEnabled"]; }
        }

        /// <summary>The issuer's sign-in (and sign-out) URL.</summary>
        [ConfigurationProperty("issuer", DefaultValue = "")]
        public string Issuer
        {
            get { return (string)this["issuer"]; }
        }

        /// <summary>The application's identifier (its URL) at the issuer.</summary>
        [ConfigurationProperty("realm", DefaultValue = "")]
        public string Realm
        {
            get { return (string)this["realm"]; }
        }

        /// <summary>Whether the issuer must be reached over https.</summary>
        [ConfigurationProperty("requireHttps", DefaultValue = true)]
        public bool RequireHttps
        {
            get { return (bool)this["requireHttps"]; }
        }
    }

    public class CookieHandlerElement : ConfigurationElement
    {
        [ConfigurationProperty("name", DefaultValue = "FedAuth")]
        public string Name
        {
            get { return (string)this["name"]; }
        }

        /// <summary>Whether the session cookie is marked secure (sent over https only).</summary>
        [ConfigurationProperty("requireSsl", DefaultValue = true)]
        public bool RequireSsl
        {
            get { return (bool)this["requireSsl"]; }
        }
    }

    /// <summary>
    /// The application's token handlers. It starts with a session handler that only deflates the
    /// cookie and keeps session-mode tokens in memory; FederatedAuthentication.ServiceConfigurationCreated
    /// handlers may replace it.
    /// </summary>
    public class ServiceConfiguration
    {
        internal ServiceConfiguration()
        {
            this.SecurityTokenHandlers = new SecurityTokenHandlerCollection();
            SessionSecurityTokenHandler sessionHandler = new SessionSecurityTokenHandler(
                new ReadOnlyCollection<CookieTransform>(new CookieTransform[] { new DeflateCookieTransform() }),
                new MemorySecurityTokenCache(),
                SessionSecurityTokenHandler.DefaultTokenLifetime);
            sessionHandler.TokenCache.Owner = sessionHandler;
            this.SecurityTokenHandlers.AddOrReplace(sessionHandler);
        }

        public SecurityTokenHandlerCollection SecurityTokenHandlers { get; }
    }
}
