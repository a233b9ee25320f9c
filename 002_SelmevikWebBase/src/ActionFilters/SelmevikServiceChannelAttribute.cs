/*
 * Ties the lifetime of the current ExecutionContext to an MVC request: one is created before the
 * action if none exists, and it is disposed after the result has run. Child actions reuse the
 * parent's context and do not dispose it, so it lives until the outermost result has executed.
 */
namespace Selmevik.Web.Base.ActionFilters
{
    using System.Web.Mvc;

    using Selmevik.Common;

    /// <summary>
    /// The selmevik service channel attribut.
    /// </summary>
    public class SelmevikServiceChannelAttribute : ActionFilterAttribute
    {
        /// <inheritdoc />
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            if (ExecutionContext.Current == null)
            {
                ExecutionContext.CreateExecutionContext();
            }

            base.OnActionExecuting(filterContext);
        }

        /// <inheritdoc />
        public override void OnResultExecuted(ResultExecutedContext filterContext)
        {
            if (ExecutionContext.Current != null)
            {
                if (filterContext == null || !filterContext.IsChildAction)
                {
                    ExecutionContext.Current.Dispose();
                }
            }

            base.OnResultExecuted(filterContext);
        }
    }
}
