namespace Selmevik.Web.Base.AuditLog
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading;
    using System.Web;

    using ActionTrailLogging = Selmevik.ActionTrail.Logging;

    using Microsoft.IdentityModel.Claims;
    using Microsoft.Practices.EnterpriseLibrary.Logging;
    using LogEntry = Microsoft.Practices.EnterpriseLibrary.Logging.LogEntry;

    /// <summary>
    /// WebBase AuditLog logger class.
    /// </summary>
    public class WebBaseAuditLogger
    {
        private const string ActivityLogCategory = "Audit";

        /// <summary>The create audit log.</summary>
        /// <param name="applicationName">The application name.</param>
        /// <param name="actionType">The action type.</param>
        /// <param name="shortMessage">The short message.</param>
        /// <param name="account">The account.</param>
        /// <param name="user">The user.</param>
        /// <param name="objectId">The object id.</param>
        /// <param name="actionArguments">The action arguments.</param>
        public static void CreateAuditLog(string applicationName, string actionType, string shortMessage, string account, string user, string objectId, Dictionary<string, object> actionArguments)
        {
            // Audit entries always go to the "Audit" category with Information severity.
            var logEntry = new LogEntry
            {
                EventId = 100,
                Priority = 10,
                Severity = TraceEventType.Information
            };

            logEntry.Categories.Add(ActivityLogCategory);
            // The authenticated thread principal's name wins. The user argument is used only when
            // nobody is signed in or the name is empty.
            var logData = new ActionTrailLogging.ExtendedLogData
            {
                AccountId = account,

                // Since user is in fact an email address...
                Username = Thread.CurrentPrincipal.Identity.IsAuthenticated && !string.IsNullOrEmpty(Thread.CurrentPrincipal.Identity.Name) ? Thread.CurrentPrincipal.Identity.Name : user,
                ShortMessage = shortMessage,
                ObjectId = objectId
            };

            // Getting ip address
            if (HttpContext.Current != null && HttpContext.Current.Request != null)
            {
                // The address of the connection is recorded. A forwarded-for header is written by
                // the client (or any proxy on its way), so it is not taken as the source.
                logData.IpAddress = HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"];
            }
            else
            {
                // Called from .asmx or .svc, but we still want to get IP address...
                var claimsMainPrincipal = Thread.CurrentPrincipal as IClaimsPrincipal;
                // Outside an HTTP request the first ip claim of the thread principal is used. With
                // no claims principal or no ip claim, IpAddress stays unset.
                var claimsIdentity = claimsMainPrincipal?.Identity as ClaimsIdentity;
                if (claimsIdentity != null)
                {
                    var addresses = claimsIdentity.Claims
                        .Where(clm => clm.ClaimType == "http://schemas.selmevik.com/selmevik/2009/04/identity/claims/ip")
                        .Select(clm => clm.Value)
                        .ToArray();

                    if (addresses.Any())
                    {
                        logData.IpAddress = addresses.First();
                    }
                }
            }

            // The action-trail library fills the entry with the action data before it is written.
            ActionTrailLogging.AuditLogger.PrepareActionForLogging(logEntry, actionType, actionArguments, applicationName, logData);
            Logger.Write(logEntry);
        }
    }
}
