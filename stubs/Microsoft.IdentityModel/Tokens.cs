// Stand-in for Windows Identity Foundation 3.5 (Microsoft.IdentityModel.Tokens): the session token
// and its handler, which turns it into session cookie bytes and back.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IdentityModel.Tokens;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Microsoft.IdentityModel.Claims;
using Microsoft.IdentityModel.Web;

namespace Microsoft.IdentityModel.Tokens
{
    public abstract class SecurityTokenHandler
    {
        /// <summary>The token type this handler reads and writes; one handler per type is kept.</summary>
        public abstract Type TokenType { get; }
    }

    public class SecurityTokenHandlerCollection
    {
        private readonly List<SecurityTokenHandler> handlers = new List<SecurityTokenHandler>();

        internal SecurityTokenHandler this[Type tokenType]
        {
            get
            {
                lock (this.handlers)
                {
                    return this.handlers.FirstOrDefault(handler => handler.TokenType == tokenType);
                }
            }
        }

        /// <summary>Adds the handler, replacing the one that handles the same token type.</summary>
        public void AddOrReplace(SecurityTokenHandler handler)
        {
            lock (this.handlers)
            {
                this.handlers.RemoveAll(existing => existing.TokenType == handler.TokenType);
                this.handlers.Add(handler);
            }
        }
    }

    /// <summary>Server-side store of session tokens, keyed by token id (used in session mode).</summary>
    public abstract class SecurityTokenCache
    {
        public SecurityTokenHandler Owner { get; set; }

        public abstract bool TryAddEntry(object key, SecurityToken value);

        public abstract bool TryGetEntry(object key, out SecurityToken value);

        public abstract bool TryRemoveEntry(object key);
    }

    /// <summary>The cache of the default session handler: this process's memory.</summary>
    internal sealed class MemorySecurityTokenCache : SecurityTokenCache
    {
        private readonly ConcurrentDictionary<object, SecurityToken> entries = new ConcurrentDictionary<object, SecurityToken>();

        public override bool TryAddEntry(object key, SecurityToken value)
        {
            this.entries[key] = value;
            return true;
        }

        public override bool TryGetEntry(object key, out SecurityToken value)
        {
            return this.entries.TryGetValue(key, out value);
        }

        public override bool TryRemoveEntry(object key)
        {
            SecurityToken removed;
            return this.entries.TryRemove(key, out removed);
        }
    }

    /// <summary>The signed-in user's claims principal with the time span it is valid for.</summary>
    public class SessionSecurityToken : SecurityToken
    {
        private readonly string id;
        private readonly DateTime validFrom;
        private readonly DateTime validTo;

        internal SessionSecurityToken(string id, IClaimsPrincipal claimsPrincipal, DateTime validFrom, DateTime validTo)
        {
            this.id = id;
            this.ClaimsPrincipal = claimsPrincipal;
            this.validFrom = validFrom;
            this.validTo = validTo;
        }

        public IClaimsPrincipal ClaimsPrincipal { get; }

        public override string Id
        {
            get { return this.id; }
        }

        public override ReadOnlyCollection<SecurityKey> SecurityKeys
        {
            get { return new ReadOnlyCollection<SecurityKey>(new SecurityKey[0]); }
        }

        public override DateTime ValidFrom
        {
            get { return this.validFrom; }
        }

        public override DateTime ValidTo
        {
            get { return this.validTo; }
        }
    }

    /// <summary>
    /// Writes a session token as cookie bytes: the XML
    /// &lt;SessionToken id="..." validFrom="..." validTo="..." authenticationType="..."&gt;&lt;claim type="..." value="..."/&gt;...&lt;/SessionToken&gt;,
    /// or in session mode only &lt;SessionTokenReference id="..."/&gt; with the token put in the
    /// token cache, run through the cookie transforms in order. Reading undoes the transforms in
    /// reverse order; a cookie that cannot be read gives a SecurityTokenException.
    /// </summary>
    public class SessionSecurityTokenHandler : SecurityTokenHandler
    {
        public static readonly TimeSpan DefaultTokenLifetime = TimeSpan.FromHours(10);

        private readonly ReadOnlyCollection<CookieTransform> transforms;

        public SessionSecurityTokenHandler(ReadOnlyCollection<CookieTransform> transforms, SecurityTokenCache tokenCache, TimeSpan tokenLifetime)
        {
            this.transforms = transforms;
            this.TokenCache = tokenCache;
            this.TokenLifetime = tokenLifetime;
        }

        public SecurityTokenCache TokenCache { get; }

        public override Type TokenType
        {
            get { return typeof(SessionSecurityToken); }
        }

        /// <summary>How long a token made at sign-in stays valid.</summary>
        internal TimeSpan TokenLifetime { get; }

        internal byte[] WriteToken(SessionSecurityToken token, bool sessionMode)
        {
            XElement xml;
            if (sessionMode)
            {
                this.TokenCache.TryAddEntry(token.Id, token);
                xml = new XElement("SessionTokenReference", new XAttribute("id", token.Id));
            }
            else
            {
                IClaimsIdentity identity = (IClaimsIdentity)token.ClaimsPrincipal.Identity;
                xml = new XElement(
                    "SessionToken",
                    new XAttribute("id", token.Id),
                    new XAttribute("validFrom", token.ValidFrom),
                    new XAttribute("validTo", token.ValidTo),
                    new XAttribute("authenticationType", identity.AuthenticationType),
                    identity.Claims.Select(claim => new XElement("claim", new XAttribute("type", claim.ClaimType), new XAttribute("value", claim.Value))));
            }

            byte[] data = Encoding.UTF8.GetBytes(xml.ToString(SaveOptions.DisableFormatting));
            foreach (CookieTransform transform in this.transforms)
            {
                data = transform.Encode(data);
            }

            return data;
        }

        internal SessionSecurityToken ReadToken(byte[] data)
        {
            XElement xml = this.Decode(data);
            if (xml.Name == "SessionTokenReference")
            {
                SecurityToken cached;
                if (!this.TokenCache.TryGetEntry((string)xml.Attribute("id"), out cached) || !(cached is SessionSecurityToken))
                {
                    throw new SecurityTokenException("The session token of the cookie is no longer in the token cache.");
                }

                return (SessionSecurityToken)cached;
            }

            try
            {
                ClaimsIdentity identity = new ClaimsIdentity(
                    xml.Elements("claim").Select(claim => new Claim((string)claim.Attribute("type"), (string)claim.Attribute("value"))),
                    (string)xml.Attribute("authenticationType"));
                return new SessionSecurityToken(
                    (string)xml.Attribute("id"),
                    new ClaimsPrincipal(identity),
                    ((DateTime)xml.Attribute("validFrom")).ToUniversalTime(),
                    ((DateTime)xml.Attribute("validTo")).ToUniversalTime());
            }
            catch (Exception ex)
            {
                throw new SecurityTokenException("The session cookie holds no valid session token.", ex);
            }
        }

        /// <summary>Removes the token a session-mode cookie refers to from the token cache.</summary>
        internal void RemoveCachedToken(byte[] data)
        {
            XElement xml = this.Decode(data);
            if (xml.Name == "SessionTokenReference")
            {
                this.TokenCache.TryRemoveEntry((string)xml.Attribute("id"));
            }
        }

        private XElement Decode(byte[] data)
        {
            try
            {
                for (int i = this.transforms.Count - 1; i >= 0; i--)
                {
                    data = this.transforms[i].Decode(data);
                }

                return XElement.Parse(Encoding.UTF8.GetString(data));
            }
            catch (Exception ex)
            {
                throw new SecurityTokenException("The session cookie cannot be read.", ex);
            }
        }
    }
}
