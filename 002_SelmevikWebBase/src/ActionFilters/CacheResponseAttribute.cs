/*
 * Marks responses from decorated actions as publicly cacheable for Duration seconds once the
 * action has run, setting Cache-Control max-age, an Expires time and revalidation directives
 * before the result is written.
 */
namespace Selmevik.Web.Base.ActionFilters
{
    using System;
    using System.Web;
    using System.Web.Mvc;

    public class CacheResponseAttribute : ActionFilterAttribute
    {
        public CacheResponseAttribute()
        {
            // Defaults to 10 seconds; a Duration of zero or less leaves the cache policy
            // untouched.
            this.Duration = 10;
        }

        public int Duration { get; set; }

        public override void OnActionExecuted(ActionExecutedContext filterContext)
        {
            if (this.Duration <= 0)
            {
                return;
            }

            HttpCachePolicyBase cachePolicy = filterContext.HttpContext.Response.Cache;
            TimeSpan cacheDuration = TimeSpan.FromSeconds(this.Duration);

            cachePolicy.SetCacheability(HttpCacheability.Public);
            // Expires uses the server's local clock, so with Duration 10 at 12:00:00 it is
            // 12:00:10.
            cachePolicy.SetExpires(DateTime.Now.Add(cacheDuration));
            cachePolicy.SetMaxAge(cacheDuration);
            cachePolicy.AppendCacheExtension("must-revalidate, proxy-revalidate");
        }
    }
}
