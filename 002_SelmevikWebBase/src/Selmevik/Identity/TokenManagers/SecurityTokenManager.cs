namespace Selmevik.Identity.TokenManagers
{
    using System.IdentityModel.Tokens;
    using System.Web;
    using System.Web.Caching;

    using Microsoft.IdentityModel.Tokens;

    /// <summary>
    /// The session token cache of the session security token handler: tokens are kept in the
    /// application cache until they expire, so ended sessions do not stay in memory.
    /// </summary>
    public class SecurityTokenManager : SecurityTokenCache
    {
        private const string KeyPrefix = "Selmevik.SessionSecurityToken:";

        public override bool TryAddEntry(object key, SecurityToken value)
        {
            HttpRuntime.Cache.Insert(KeyPrefix + key, value, null, value.ValidTo.ToUniversalTime(), Cache.NoSlidingExpiration);
            return true;
        }

        public override bool TryGetEntry(object key, out SecurityToken value)
        {
            value = HttpRuntime.Cache.Get(KeyPrefix + key) as SecurityToken;
            return value != null;
        }

        public override bool TryRemoveEntry(object key)
        {
            return HttpRuntime.Cache.Remove(KeyPrefix + key) != null;
        }
    }
}
