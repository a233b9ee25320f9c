/*
 * Writes an exception to trace output and then, during a request, to up to two logs gated by
 * application-state switches: an action trail entry tagged with the session account and signed-in
 * user, and an Elmah entry. The one-argument overload builds its short message from the exception
 * message and stack trace, then delegates to the two-argument one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Web;
using Selmevik.Web.Base.ActionTrail;

namespace Selmevik.Web.Plugin.HCP.Provisioning.Helpers.ActionTrail
{
    /// <summary>
    /// Used for Action Trail-logging.
    /// </summary>
    public class HostingControlPanelLogger
    {

        public static void LogHostingControlPanelException(Exception ex)
        {
            var shortMessage = string.Format("Selmevik Hosting Control Panel threw an exception.\r\n {0}", ex.Message + "\r\n" + ex.StackTrace);
            LogHostingControlPanelException(ex, shortMessage);
        }

        public static void LogHostingControlPanelException(Exception ex, string shortMessage)
        {
            Trace.WriteLine("Selmevik: HCP: " + ex.ToString());

            // Trace output is written even outside a request; without an HttpContext the switches
            // cannot be read, so nothing else is logged.
            if (HttpContext.Current == null)
                return;

            #region Action Trail Error Log
            if (HttpContext.Current.Application["ActionTrailPowerSwitch"] != null)
            {
                bool logging;
                // A missing or non-boolean switch value leaves action trail logging off.
                if (bool.TryParse(HttpContext.Current.Application["ActionTrailPowerSwitch"].ToString().ToLower(), out logging))
                {
                    if (logging)
                    {
                        // Null when there is no session or no stored account; the customer id is
                        // null for anonymous users.
                        var accountNumber = (HttpContext.Current.Session != null && HttpContext.Current.Session["currentSessionAccount"] != null) ? HttpContext.Current.Session["currentSessionAccount"].ToString() : null;
                        var customerId = Thread.CurrentPrincipal.Identity.IsAuthenticated ? Thread.CurrentPrincipal.Identity.Name : null;
                        WebBaseLogger.CreateActionTrailExceptionLog(ex, "Selmevik Hosting Control Panel", accountNumber, customerId, shortMessage, new List<string> { "Selmevik Hosting Control Panel Exceptions" });
                    }
                }
            }
            #endregion Action Trail Error Log

            #region Elmah Error Log
            if (HttpContext.Current.Application["ElmahPowerSwitch"] == null) return;
            bool elmahLogging;
            // A missing or unparsable value means no Elmah entry.
            if (!bool.TryParse(HttpContext.Current.Application["ElmahPowerSwitch"].ToString().ToLower(), out elmahLogging)) return;
            if (elmahLogging)
            {
                WebBaseLogger.CreateElmahExceptionLog(ex);
            }
            #endregion Elmah Error Log
        }
    }
}
