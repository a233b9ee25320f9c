/*
 * Error filter that disposes the current ExecutionContext on any exception and, when the exception
 * is an anti-forgery failure, writes a SECURITY_CSRF audit entry. base.OnException is not called,
 * so HandleErrorAttribute's own handling does not run.
 */
using System;
using System.Web.Mvc;
using Selmevik.Web.Base.Helpers.General;
using Selmevik.Web.Plugin.HCP.Provisioning.Helpers.AuditLog;
using Selmevik.Common;

namespace Selmevik.Web.Plugin.HCP.Provisioning.ActionFilterAttributes
{
    public class HCPHandleErrorAttribute : HandleErrorAttribute
    {
        public override void OnException(ExceptionContext filterContext)
        {
            if (ExecutionContext.Current != null)
            {
                ExecutionContext.Current.Dispose();
            }

            if (filterContext != null && filterContext.Exception != null && filterContext.Exception is HttpAntiForgeryException)
            {
                // Account id comes from route data, or is empty when the route has none.
                var accountID = filterContext.RouteData.Values.ContainsKey("accountID") ? filterContext.RouteData.Values["accountID"].ToString() : string.Empty;
                var details = LoggingHelper.CreateAuditLogDetails(filterContext);
                HostingControlPanelAuditLogger.Log("SECURITY_CSRF", string.Format("CSRF attempt prevented on url: {0}", details["url"]), accountID, string.Empty, details);
            }

        }
    }
}
