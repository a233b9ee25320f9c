namespace Selmevik.ActionTrail.Logging
{
    using System.Collections.Generic;

    using Selmevik.ActionTrail.Base;

    using Microsoft.Practices.EnterpriseLibrary.Logging;

    /// <summary>
    /// Fills audit log entries, which the caller then writes with Logger.Write.
    /// </summary>
    public static class AuditLogger
    {
        /// <summary>
        /// The action type (one of AuditActionTypes) becomes the title and the ActionType property;
        /// the message is the action type with its serialized arguments.
        /// </summary>
        public static void PrepareActionForLogging(LogEntry logEntry, string actionType, Dictionary<string, object> actionArguments, string applicationName, ExtendedLogData extendedLogData)
        {
            logEntry.Title = actionType;
            logEntry.Message = ActionTrailLogger.SerializeAction(actionType, actionArguments);
            logEntry.ExtendedProperties["ActionType"] = actionType;
            extendedLogData.AddTo(logEntry, applicationName, FormatTypes.ApiCallSerialized);
        }
    }
}
