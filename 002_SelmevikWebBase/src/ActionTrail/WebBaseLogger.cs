namespace Selmevik.Web.Base.ActionTrail
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading;
    using System.Web;
    using ActionTrailLogging = Selmevik.ActionTrail.Logging;
    using global::Elmah;
    using Microsoft.IdentityModel.Claims;
    using Microsoft.Practices.EnterpriseLibrary.Logging;

    /// <summary>
    /// The webBase Logger.
    /// </summary>
    public class WebBaseLogger
    {
        /// <summary>
        /// These values apply only to exception entries; action entries use their own fixed values.
        /// </summary>
        private const int ErrorPriority = 101;
        private const int EventId = 33433;

        /// <summary>
        /// The create action trail log.
        /// </summary>
        /// <param name="category">
        /// The category.
        /// </param>
        /// <param name="applicationName">
        /// The application name.
        /// </param>
        /// <param name="actionName">
        /// The action name.
        /// </param>
        /// <param name="shortMessage">
        /// The short message.
        /// </param>
        /// <param name="account">
        /// The account.
        /// </param>
        /// <param name="user">
        /// The user.
        /// </param>
        /// <param name="actionArguments">
        /// The action arguments.
        /// </param>
        public static void CreateActionTrailLog(string category, string applicationName, string actionName, string shortMessage, string account, string user, Dictionary<string, object> actionArguments)
        {
            var logEntry = new LogEntry
            {
                EventId = 100,
                Priority = 10,
                Severity = TraceEventType.Information
            };

            logEntry.Categories.Add(category);
            // An authenticated principal's name is used even if it is empty. The IP comes only
            // from the principal's ip claim, never from request headers.
            var extendedLogData = new ActionTrailLogging.ExtendedLogData
            {
                AccountId = account,
                Username = Thread.CurrentPrincipal.Identity.IsAuthenticated ? Thread.CurrentPrincipal.Identity.Name : user,
                ShortMessage = shortMessage
            };

            // Get user ip address
            if (Thread.CurrentPrincipal is IClaimsPrincipal)
            {
                // This is null when the identity is not a ClaimsIdentity. The query is enumerated
                // twice: once by Count and once by ToArray.
                var addresses = ((Thread.CurrentPrincipal as IClaimsPrincipal).Identity as ClaimsIdentity)?.Claims.Where(clm => clm.ClaimType == "http://schemas.selmevik.com/selmevik/2009/04/identity/claims/ip").Select(clm => clm.Value);
                if (addresses?.Count() > 0)
                {
                    var addrs = addresses.ToArray();
                    extendedLogData.IpAddress = addrs[0];
                }
            }

            ActionTrailLogging.ActionTrailLogger.PrepareActionForLogging(logEntry, actionName, actionArguments, applicationName, extendedLogData);
            Logger.Write(logEntry);
        }

        /// <summary>
        /// The create Action Trail Exception Log.
        /// </summary>
        /// <param name="ex">
        /// The ex.
        /// </param>
        /// <param name="applicationName">
        /// The application name.
        /// </param>
        /// <param name="account">
        /// The account.
        /// </param>
        /// <param name="user">
        /// The user.
        /// </param>
        /// <param name="shortMessage">
        /// The short message.
        /// </param>
        /// <param name="categories">
        /// The categories.
        /// </param>
        public static void CreateActionTrailExceptionLog(Exception ex, string applicationName, string account, string user, string shortMessage, List<string> categories)
        {
            // Exception entries start as Error severity.
            var logEntry = new LogEntry
            {
                EventId = WebBaseLogger.EventId,
                Priority = WebBaseLogger.ErrorPriority,
                Severity = TraceEventType.Error
            };

            if (ex is HttpException)
            {
                var statusCode = (ex as HttpException).GetHttpCode();
                // HttpExceptions with 401 or 404 are lowered to Verbose; every other status keeps
                // Error.
                if (statusCode == 401 || statusCode == 404)
                {
                    logEntry.Severity = TraceEventType.Verbose;
                }
            }

            // categories must not be null; each entry becomes a log category.
            foreach (string category in categories)
            {
                logEntry.Categories.Add(category);
            }

            var extendedLogData = new ActionTrailLogging.ExtendedLogData
            {
                AccountId = account,
                Username = Thread.CurrentPrincipal.Identity.IsAuthenticated ? Thread.CurrentPrincipal.Identity.Name : user,
                ShortMessage = shortMessage
            };

            // Get user ip address
            if (Thread.CurrentPrincipal is IClaimsPrincipal)
            {
                var addresses = ((Thread.CurrentPrincipal as IClaimsPrincipal).Identity as ClaimsIdentity)?.Claims.Where(clm => clm.ClaimType == "http://schemas.selmevik.com/selmevik/2009/04/identity/claims/ip").Select(clm => clm.Value);
                if (addresses != null && addresses.Count() > 0)
                {
                    var addrs = addresses.ToArray();
                    extendedLogData.IpAddress = addrs[0];
                }
            }

            ActionTrailLogging.ActionTrailLogger.PrepareExceptionForLogging(logEntry, ex, applicationName, extendedLogData);
            Logger.Write(logEntry);
        }

        /// <summary>
        /// The create elmah exception Log.
        /// </summary>
        /// <param name="ex">
        /// The ex.
        /// </param>
        public static void CreateElmahExceptionLog(Exception ex)
        {
            ErrorSignal.FromCurrentContext().Raise(ex);
        }

        /// <summary>
        /// Logging Web Base exception wrapper.
        /// </summary>
        /// <param name="ex">Exception which is logged using multiple loggers.</param>
        public static void LogWebBaseException(Exception ex)
        {
            // Prefixes the exception's message and stack trace with a fixed line before logging.
            string shortMessage = string.Format("Selmevik Web Base threw an exception.\r\n {0}", ex.Message + "\r\n" + ex.StackTrace);
            WebBaseLogger.LogWebBaseException(ex, shortMessage);
        }

        /// <summary>
        /// Logging Web Base exception with custom short message.
        /// </summary>
        /// <param name="ex">Exception which is logged using multiple loggers.</param>
        /// <param name="shortMessage">Message with defined text.</param>
        public static void LogWebBaseException(Exception ex, string shortMessage)
        {
            // Without an HTTP context nothing is logged, neither to the action trail nor to ELMAH.
            if (HttpContext.Current == null)
            {
                return;
            }

            // ActionTrailExceptionLog
            if (HttpContext.Current.Application["ActionTrailPowerSwitch"] != null)
            {
                bool turnActionTrailPowerOn = false;
                if (bool.TryParse(HttpContext.Current.Application["ActionTrailPowerSwitch"].ToString().ToLower(), out turnActionTrailPowerOn))
                {
                    if (turnActionTrailPowerOn)
                    {
                        // The account is always null for these entries; the user is the signed-in
                        // name, or null if nobody is signed in.
                        string account = null;
                        string user = Thread.CurrentPrincipal.Identity.IsAuthenticated ? Thread.CurrentPrincipal.Identity.Name : null;
                        WebBaseLogger.CreateActionTrailExceptionLog(ex, "Selmevik Web Base", account, user, shortMessage, new List<string> { "Selmevik Web Base Exceptions" });
                    }
                }
            }

            // ElmahExceptionLog
            if (HttpContext.Current.Application["ElmahPowerSwitch"] == null)
            {
                return;
            }

            bool turnElmahPowerOn = false;
            if (!bool.TryParse(HttpContext.Current.Application["ElmahPowerSwitch"].ToString().ToLower(), out turnElmahPowerOn))
            {
                return;
            }

            if (turnElmahPowerOn)
            {
                WebBaseLogger.CreateElmahExceptionLog(ex);
            }
        }

        /// <summary>
        /// Logging Web Frame common plugin exception wrapper.
        /// </summary>
        /// <param name="ex">Exception which is logged using multiple loggers.</param>
        public static void LogWebFrameCommonPluginException(Exception ex)
        {
            // Same message layout as LogWebBaseException, with a plugin-specific first line.
            string shortMessage = string.Format("Selmevik Web Frame common plugin threw an exception.\r\n {0}", ex.Message + "\r\n" + ex.StackTrace);
            WebBaseLogger.LogWebFrameCommonPluginException(ex, shortMessage);
        }

        /// <summary>
        /// Logging Web Frame common plugin exception with custom message.
        /// </summary>
        /// <param name="ex">Exception which is logged using multiple loggers.</param>
        /// <param name="shortMessage">Message with defined text.</param>
        public static void LogWebFrameCommonPluginException(Exception ex, string shortMessage)
        {
            // Same switch rules as LogWebBaseException; only the application name and the category
            // differ.
            if (HttpContext.Current == null)
            {
                return;
            }

            // ActionTrailExceptionLog
            if (HttpContext.Current.Application["ActionTrailPowerSwitch"] != null)
            {
                bool turnActionTrailPowerOn = false;
                if (bool.TryParse(HttpContext.Current.Application["ActionTrailPowerSwitch"].ToString().ToLower(), out turnActionTrailPowerOn))
                {
                    if (turnActionTrailPowerOn)
                    {
                        string account = null;
                        string user = Thread.CurrentPrincipal.Identity.IsAuthenticated ? Thread.CurrentPrincipal.Identity.Name : null;
                        WebBaseLogger.CreateActionTrailExceptionLog(ex, "Selmevik Web Frame Plugin", account, user, shortMessage, new List<string> { "Selmevik Web Frame Plugin Exceptions" });
                    }
                }
            }

            // ElmahExceptionLog
            if (HttpContext.Current.Application["ElmahPowerSwitch"] == null)
            {
                return;
            }

            bool turnElmahPowerOn = false;
            if (!bool.TryParse(HttpContext.Current.Application["ElmahPowerSwitch"].ToString().ToLower(), out turnElmahPowerOn))
            {
                return;
            }

            if (turnElmahPowerOn)
            {
                WebBaseLogger.CreateElmahExceptionLog(ex);
            }
        }
    }
}
