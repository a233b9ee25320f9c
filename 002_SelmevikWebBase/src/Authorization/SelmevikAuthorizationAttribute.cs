namespace Selmevik.Web.Base.Authorization
{
    using System;
    using System.Linq;
    using System.Web;
    using System.Web.Mvc;

    public class SelmevikAuthorizationAttribute : AuthorizeAttribute
    {
        /// <summary>
        /// Gets or sets the parameter that denotes whether or not to check the routeData for accountId parameter
        /// </summary>
        public bool SkipAccountCheck { get; set; }

        /// <summary>
        /// Gets or sets the comma separated operation string
        /// </summary>
        public string Operation { get; set; }

        /// <summary>
        /// Gets or sets the array of claims to check before we do any constraint
        /// </summary>
        public string[] CheckClaims { get; set; }

        public string Scope { get; set; }

        public override void OnAuthorization(AuthorizationContext filterContext)
        {
            if (filterContext == null)
            {
                throw new ArgumentNullException("filterContext");
            }

            if (filterContext.HttpContext.User.Identity.IsAuthenticated)
            {
                bool success = false;
                string message = "Required claims not found for the user";
                // Starts true so that, with no CheckClaims, the operation check alone decides.
                bool claimsChecked = true;

                if (CheckClaims != null && CheckClaims.Length > 0)
                {
                    // we have CheckClaims let's check them
                    Microsoft.IdentityModel.Claims.ClaimCollection claims = ((Microsoft.IdentityModel.Claims.IClaimsIdentity)filterContext.HttpContext.User.Identity).Claims;
                    // Only the claim type is compared, never its value, and every listed type must
                    // be present; the cast throws if the identity is not an IClaimsIdentity.
                    claimsChecked = CheckClaims.All(claim => claims.Any(c => c.ClaimType == claim));
                }

                if (!string.IsNullOrEmpty(this.Operation) && claimsChecked)
                {
                    // Entries are not trimmed and empties are kept, so "Read, Write" yields "Read"
                    // and " Write".
                    var operations = this.Operation.Split(',').ToList();
                    // Stays empty when the account check is skipped or the route carries no
                    // accountID.
                    string accountId = string.Empty;

                    if (!this.SkipAccountCheck)
                    {
                        // Take the account id from the route data when it is present
                        if (filterContext.RouteData.Values.ContainsKey("accountID") &&
                            !string.IsNullOrEmpty(filterContext.RouteData.Values["accountID"].ToString()))
                        {
                            accountId = filterContext.RouteData.Values["accountID"].ToString();
                        }
                    }

                    success = AuthorizationHelper.Instance.IsAuthorized(accountId, operations, Scope, out message);
                }

                if (success == false)
                {
                    throw new HttpException(401, message);
                }
                
                HttpCachePolicyBase cache = filterContext.HttpContext.Response.Cache;
                // Proxies must not cache the page, and each output-cache hit re-runs authorization
                // through the callback before the cached copy is served.
                cache.SetProxyMaxAge(new TimeSpan(0));               
                cache.AddValidationCallback(CacheValidationHandler, null);
            }
            else
            {
                filterContext.Result = new System.Web.Mvc.HttpUnauthorizedResult();
            }

            base.OnAuthorization(filterContext);
        }

        public void CacheValidationHandler(HttpContext context, object data, ref HttpValidationStatus validationStatus)
        {
            validationStatus = this.OnCacheAuthorization(new HttpContextWrapper(context));

            // The claims, operation and account checks run again for this user on the page's
            // route; when they refuse, the cached copy is not served and the action runs.
            if (validationStatus == HttpValidationStatus.Valid)
            {
                var httpContext = new HttpContextWrapper(context);
                try
                {
                    this.OnAuthorization(new AuthorizationContext { HttpContext = httpContext, RouteData = System.Web.Routing.RouteTable.Routes.GetRouteData(httpContext) });
                }
                catch (HttpException)
                {
                    validationStatus = HttpValidationStatus.IgnoreThisRequest;
                }
            }
        }
    }
}
