using System;
using System.Web.Mvc;

namespace Selmevik.Web.Base.Validation.ValidationAttributes
{
    /// <summary>
    /// Anti-forgery check for a whole controller: every non-Ajax POST must carry the token written
    /// by Html.AntiForgeryToken(); a missing or wrong token throws HttpAntiForgeryException.
    /// GET requests and child actions pass, and Ajax actions opt in with [ValidateAntiForgeryToken]
    /// themselves.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public class SelmevikAntiForgeryTokenAttribute : FilterAttribute, IAuthorizationFilter
    {
        public void OnAuthorization(AuthorizationContext filterContext)
        {
            if (!filterContext.IsChildAction
                && string.Equals(filterContext.HttpContext.Request.HttpMethod, "POST", StringComparison.OrdinalIgnoreCase)
                && !filterContext.HttpContext.Request.IsAjaxRequest())
            {
                new ValidateAntiForgeryTokenAttribute().OnAuthorization(filterContext);
            }
        }
    }
}
