// Stand-in for Windows Identity Foundation 3.5 (Microsoft.IdentityModel.Protocols.WSFederation):
// the sign-in and sign-out request messages sent to the issuer as URL query strings.
using System;
using System.Collections.Generic;
using System.Text;

namespace Microsoft.IdentityModel.Protocols.WSFederation
{
    public abstract class WSFederationMessage
    {
        private readonly string action;

        internal WSFederationMessage(Uri baseUrl, string action)
        {
            this.BaseUri = baseUrl;
            this.action = action;
        }

        /// <summary>The issuer URL the message is sent to.</summary>
        public Uri BaseUri { get; set; }

        /// <summary>The full URL of the message: BaseUri with wa and the message's non-empty parameters appended.</summary>
        public string WriteQueryString()
        {
            StringBuilder url = new StringBuilder(this.BaseUri.AbsoluteUri);
            url.Append(this.BaseUri.Query.Length > 0 ? '&' : '?').Append("wa=").Append(Uri.EscapeDataString(this.action));
            foreach (KeyValuePair<string, string> parameter in this.GetParameters())
            {
                if (!string.IsNullOrEmpty(parameter.Value))
                {
                    url.Append('&').Append(parameter.Key).Append('=').Append(Uri.EscapeDataString(parameter.Value));
                }
            }

            return url.ToString();
        }

        internal abstract IEnumerable<KeyValuePair<string, string>> GetParameters();
    }

    /// <summary>wa=wsignin1.0 with wtrealm, wreply and wctx.</summary>
    public class SignInRequestMessage : WSFederationMessage
    {
        public SignInRequestMessage(Uri baseUrl, string realm)
            : base(baseUrl, "wsignin1.0")
        {
            this.Realm = realm;
        }

        /// <summary>wtrealm: the application the user signs in to.</summary>
        public string Realm { get; }

        /// <summary>wreply: where the issuer posts its answer (the realm when empty).</summary>
        public string Reply { get; set; }

        /// <summary>wctx: handed back by the issuer unchanged; here the URL to return to after sign-in.</summary>
        public string Context { get; set; }

        internal override IEnumerable<KeyValuePair<string, string>> GetParameters()
        {
            yield return new KeyValuePair<string, string>("wtrealm", this.Realm);
            yield return new KeyValuePair<string, string>("wreply", this.Reply);
            yield return new KeyValuePair<string, string>("wctx", this.Context);
        }
    }

    /// <summary>wa=wsignout1.0 with wreply, where the issuer sends the browser after signing out.</summary>
    public class SignOutRequestMessage : WSFederationMessage
    {
        private readonly string reply;

        public SignOutRequestMessage(Uri baseUrl, string reply)
            : base(baseUrl, "wsignout1.0")
        {
            this.reply = reply;
        }

        internal override IEnumerable<KeyValuePair<string, string>> GetParameters()
        {
            yield return new KeyValuePair<string, string>("wreply", this.reply);
        }
    }
}
