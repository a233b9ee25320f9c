/*
 * Before an MVC result runs, wraps the response's current output filter in a PassThroughFilter, so
 * everything the result writes passes through that filter before it reaches the earlier one.
 */
namespace Selmevik.Web.Base.ActionFilterAttributes
{
    using System.Web.Mvc;

    using Selmevik.Web.Base.Helpers.StreamHelpers;

    public class OverlapViewAttribute : ActionFilterAttribute
    {
        public override void OnResultExecuting(ResultExecutingContext filterContext)
        {
            filterContext.HttpContext.Response.Filter = new PassThroughFilter(filterContext.HttpContext.Response.Filter);
            base.OnResultExecuting(filterContext);
        }
    }
}
