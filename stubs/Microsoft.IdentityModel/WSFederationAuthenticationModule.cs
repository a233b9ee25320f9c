// Stand-in for Windows Identity Foundation 3.5 (Microsoft.IdentityModel.Web): the WS-Federation
// module, which sends the browser to the issuer to sign in and turns the issuer's answer into the session cookie.
//
// The sign-in round trip (what the issuer stand-in must do):
// 1. A request of the application that ends with status 401 is redirected (302) to
//      <issuer>?wa=wsignin1.0&wtrealm=<realm>[&wreply=<reply>]&wctx=<return path>
//    issuer and realm come from microsoft.identityModel/service/federatedAuthentication/wsFederation;
//    the module's RedirectingToIdentityProvider event may change the message (BaseUri, Reply) or
//    cancel the redirect. Values are URL-encoded; wctx is the application-relative raw URL, e.g. "/Accounts/List?x=1".
// 2. The issuer signs the user in and answers with an HTML form that POSTs
//    (application/x-www-form-urlencoded) to wreply, or to the realm when wreply is absent:
//      wa=wsignin1.0
//      wresult=<claims><claim type="..." value="..."/>...</claims>
//      wctx=<the wctx it was given, unchanged>
//    The user's name is the claim of type http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name;
//    roles are claims of type http://schemas.microsoft.com/ws/2008/06/identity/claims/role. The answer
//    is not signed: the application trusts whoever posts it.
// 3. The module turns the claims into a ClaimsIdentity (authentication type "Federation"), makes a
//    SessionSecurityToken valid from now for the session handler's token lifetime, writes it to
//    the session cookie through the SessionAuthenticationModule and redirects (302) to wctx when it
//    is a local path ("/..."), else to the application root.
// 4. Sign-out: SignOutRequestMessage sends the browser to <issuer>?wa=wsignout1.0&wreply=<url>; the
//    issuer ends its own session and redirects to wreply.
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Xml.Linq;
using Microsoft.IdentityModel.Claims;
using Microsoft.IdentityModel.Configuration;
using Microsoft.IdentityModel.Protocols.WSFederation;
using Microsoft.IdentityModel.Tokens;

namespace Microsoft.IdentityModel.Web
{
    public class RedirectingToIdentityProviderEventArgs : CancelEventArgs
    {
        internal RedirectingToIdentityProviderEventArgs(SignInRequestMessage signInRequestMessage)
        {
            this.SignInRequestMessage = signInRequestMessage;
        }

        public SignInRequestMessage SignInRequestMessage { get; }
    }

    /// <summary>HTTP module, registered under the name "WSFederationAuthenticationModule".</summary>
    public class WSFederationAuthenticationModule : IHttpModule
    {
        public event EventHandler<RedirectingToIdentityProviderEventArgs> RedirectingToIdentityProvider;

        public void Init(HttpApplication context)
        {
            context.AuthenticateRequest += this.OnAuthenticateRequest;
            context.EndRequest += this.OnEndRequest;
        }

        public void Dispose()
        {
        }

        /// <summary>Handles the issuer's sign-in answer (step 2 and 3 above).</summary>
        private void OnAuthenticateRequest(object sender, EventArgs e)
        {
            HttpApplication application = (HttpApplication)sender;
            HttpRequest request = application.Request;
            if (request.HttpMethod != "POST" || !request.ContentType.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            // The body is parsed here instead of through Request.Form, whose request validation
            // would reject the XML of wresult.
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            request.InputStream.Position = 0;
            NameValueCollection form = HttpUtility.ParseQueryString(body);
            if (form["wa"] != "wsignin1.0" || string.IsNullOrEmpty(form["wresult"]))
            {
                return;
            }

            ClaimsIdentity identity = new ClaimsIdentity(
                XElement.Parse(form["wresult"]).Elements("claim").Select(claim => new Claim((string)claim.Attribute("type"), (string)claim.Attribute("value"))),
                "Federation");
            SessionAuthenticationModule sessionModule = FederatedAuthentication.SessionAuthenticationModule;
            DateTime now = DateTime.UtcNow;
            sessionModule.WriteSessionTokenToCookie(new SessionSecurityToken(Guid.NewGuid().ToString("N"), new ClaimsPrincipal(identity), now, now + sessionModule.TokenLifetime));

            string returnUrl = form["wctx"];
            if (string.IsNullOrEmpty(returnUrl) || !returnUrl.StartsWith("/") || returnUrl.StartsWith("//"))
            {
                returnUrl = request.ApplicationPath;
            }

            application.Response.Redirect(returnUrl, false);
            application.CompleteRequest();
        }

        /// <summary>Sends a request that ended in 401 to the issuer (step 1 above).</summary>
        private void OnEndRequest(object sender, EventArgs e)
        {
            HttpApplication application = (HttpApplication)sender;
            WSFederationElement settings = MicrosoftIdentityModelSection.DefaultServiceElement.FederatedAuthentication.WSFederation;
            if (application.Response.StatusCode != 401 || !settings.PassiveRedirectEnabled)
            {
                return;
            }

            SignInRequestMessage message = new SignInRequestMessage(new Uri(settings.Issuer), settings.Realm)
            {
                Context = application.Request.RawUrl
            };
            RedirectingToIdentityProviderEventArgs args = new RedirectingToIdentityProviderEventArgs(message);
            this.RedirectingToIdentityProvider?.Invoke(this, args);
            if (args.Cancel)
            {
                return;
            }

            if (settings.RequireHttps && message.BaseUri.Scheme != Uri.UriSchemeHttps)
            {
                throw new ConfigurationErrorsException("wsFederation requireHttps is set, but the issuer " + message.BaseUri + " is not an https URL.");
            }

            application.Response.Redirect(message.WriteQueryString(), false);
        }
    }
}
