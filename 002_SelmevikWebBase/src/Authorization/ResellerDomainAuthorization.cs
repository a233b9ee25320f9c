/*
 * Adds a reseller-domain check to MVC authorization, switched on when the application-state value
 * AuthorizeResellerDomain is "true" in any letter case. For an authenticated user, the request
 * URL's root domain must match one of the user's reseller root-domain claims, or one of those
 * claims must hold "*"; otherwise a 401 HttpException is thrown. The base AuthorizeAttribute logic
 * is not called, so anonymous users and a disabled switch pass this filter without any check.
 */
namespace Selmevik.Web.Base.Authorization
{
    using System;
    using System.Linq;
    using System.Web;
    using System.Web.Mvc;

    using Selmevik.Web.Base.Helpers.General;

    using Microsoft.IdentityModel.Claims;

    /// <summary>Sometimes we need additional check in case of Reseller domain.</summary>
    public class ResellerDomainAuthorization : AuthorizeAttribute
    {
        /// <inheritdoc />
        public override void OnAuthorization(AuthorizationContext filterContext)
        {
            if (filterContext == null)
            {
                throw new ArgumentNullException("filterContext");
            }

            var isResellerDomainAuthorizationEnabled = false;
            // A missing value leaves the check disabled.
            var authorizeResellerDomain = filterContext.HttpContext.Application["AuthorizeResellerDomain"];
            if (authorizeResellerDomain != null)
            {
                isResellerDomainAuthorizationEnabled = authorizeResellerDomain.ToString().ToLowerInvariant() == "true";
            }

            var principal = filterContext.HttpContext.User;

            // If user is authenticated
            if (isResellerDomainAuthorizationEnabled && principal.Identity.IsAuthenticated)
            {
                // Chack if there is specific root domain in claims
                var claims = ((IClaimsIdentity)filterContext.HttpContext.User.Identity).Claims;

                // The same helper and level turn the full request URL into the root domain that
                // the claim values are compared against.
                var rootDomain = UriHelper.GetRootDomain(filterContext.HttpContext.Request.Url.AbsoluteUri, 1);

                var rootDomainClaims = claims.FindAll(c => c.ClaimType == "http://schemas.selmevik.com/selmevik/2009/04/identity/claims/identityData/resellerRootDomain");
                // A user with no such claim is rejected; the comparison is exact and
                // case-sensitive, so a claim must equal the helper's output for this URL.
                if (rootDomainClaims == null || rootDomainClaims.Count == 0 || !rootDomainClaims.Any(c => c.Value == rootDomain || c.Value == "*"))
                {
                    throw new HttpException(401, "Not authorized for this reseller domain.");
                }
            }
        }
    }
}
