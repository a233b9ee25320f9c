/*
 * Forwards an audit entry to WebBaseAuditLogger under a fixed application name plus the signed-in
 * user's name, only during a request and only when the AuditLogPowerSwitch application value
 * parses as true.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Web;
using Selmevik.Web.Base.AuditLog;

namespace Selmevik.Web.Plugin.HCP.Provisioning.Helpers.AuditLog
{
    public class HostingControlPanelAuditLogger
    {
        private const string ApplicationName = "Selmevik Hosting Control Panel";

        public static void Log(string actionType, string shortMessage, string accountId, string objectId, Dictionary<string, object> details)
        {
            if (HttpContext.Current == null)
                return;

            bool logging;
            // Text that is not a boolean skips logging; an anonymous principal gives a null user
            // name.
            if (bool.TryParse(HttpContext.Current.Application["AuditLogPowerSwitch"].ToString().ToLowerInvariant(), out logging))
            {
                if (logging)
                {
                    var userName = Thread.CurrentPrincipal.Identity.IsAuthenticated ? Thread.CurrentPrincipal.Identity.Name : null;
                    WebBaseAuditLogger.CreateAuditLog(HostingControlPanelAuditLogger.ApplicationName, actionType, shortMessage, accountId, userName, objectId, details);
                }
            }
        }
    }
}
