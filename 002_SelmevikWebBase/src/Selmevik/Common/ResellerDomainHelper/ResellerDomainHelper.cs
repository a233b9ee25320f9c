namespace Selmevik.Common.ResellerDomainHelper
{
    using System.Linq;

    using Microsoft.IdentityModel.Claims;

    /// <summary>
    /// Reads the reseller root domain that the identity provider issued for the user.
    /// </summary>
    public static class ResellerDomainHelper
    {
        private const string ResellerRootDomainClaimType = "http://schemas.selmevik.com/selmevik/2009/04/identity/claims/identityData/resellerRootDomain";

        /// <summary>
        /// The value of the identity's first reseller root domain claim, or null when the identity is
        /// null or has no such claim.
        /// </summary>
        public static string GetResellerRootDomainFromIdentity(ClaimsIdentity identity)
        {
            if (identity == null)
            {
                return null;
            }

            var claim = identity.Claims.FirstOrDefault(c => c.ClaimType == ResellerRootDomainClaimType);
            return claim != null ? claim.Value : null;
        }
    }
}
