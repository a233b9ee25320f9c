// Stand-in for Windows Identity Foundation 3.5 (Microsoft.IdentityModel.Claims): claims and the
// claims identity and principal that the session module puts on the request.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IdentityModel.Tokens;
using System.Linq;
using System.Security.Principal;

namespace Microsoft.IdentityModel.Claims
{
    public class Claim
    {
        public Claim(string claimType, string value)
        {
            this.ClaimType = claimType;
            this.Value = value;
        }

        public string ClaimType { get; }

        public string Value { get; }
    }

    public class ClaimCollection : Collection<Claim>
    {
        public ICollection<Claim> FindAll(System.Predicate<Claim> match)
        {
            return this.Where(claim => match(claim)).ToList();
        }
    }

    public interface IClaimsIdentity : IIdentity
    {
        ClaimCollection Claims { get; }

        /// <summary>The token the issuer signed the user in with; none in this stand-in.</summary>
        SecurityToken BootstrapToken { get; }
    }

    /// <summary>
    /// Empty here, while WIF's IClaimsPrincipal also exposes the principal's Identities collection.
    /// </summary>
    public interface IClaimsPrincipal : IPrincipal
    {
    }

    public class ClaimsIdentity : IClaimsIdentity
    {
        internal const string NameClaimType = "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name";

        public ClaimsIdentity(IEnumerable<Claim> claims, string authenticationType)
        {
            this.Claims = new ClaimCollection();
            foreach (Claim claim in claims)
            {
                this.Claims.Add(claim);
            }

            this.AuthenticationType = authenticationType;
        }

        public ClaimCollection Claims { get; }

        public SecurityToken BootstrapToken { get; }

        public string AuthenticationType { get; }

        public bool IsAuthenticated
        {
            get { return !string.IsNullOrEmpty(this.AuthenticationType); }
        }

        /// <summary>The value of the first name claim, or null.</summary>
        public string Name
        {
            // The name claim type is fixed here, while WIF's ClaimsIdentity picks the claim
            // through a settable NameClaimType.
            get { return this.Claims.Where(claim => claim.ClaimType == NameClaimType).Select(claim => claim.Value).FirstOrDefault(); }
        }
    }

    public class ClaimsPrincipal : IClaimsPrincipal
    {
        private const string RoleClaimType = "http://schemas.microsoft.com/ws/2008/06/identity/claims/role";

        public ClaimsPrincipal(IClaimsIdentity identity)
        {
            this.Identity = identity;
        }

        public IIdentity Identity { get; }

        public bool IsInRole(string role)
        {
            // Only this one identity and a fixed role claim type are checked, while WIF's
            // principal checks the role claim type of each of its identities.
            return ((IClaimsIdentity)this.Identity).Claims.Any(claim => claim.ClaimType == RoleClaimType && claim.Value == role);
        }
    }
}
