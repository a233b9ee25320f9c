namespace Selmevik.ActionTrail.Logging
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;
    using System.Web.Script.Serialization;

    using Selmevik.ActionTrail.Base;

    using Microsoft.Practices.EnterpriseLibrary.Logging;

    /// <summary>
    /// Fills action trail log entries, which the caller then writes with Logger.Write.
    /// </summary>
    public static class ActionTrailLogger
    {
        /// <summary>
        /// The action becomes the title; the message is the action with its serialized arguments.
        /// </summary>
        public static void PrepareActionForLogging(LogEntry logEntry, string actionName, Dictionary<string, object> actionArguments, string applicationName, ExtendedLogData extendedLogData)
        {
            logEntry.Title = actionName;
            logEntry.Message = SerializeAction(actionName, actionArguments);
            extendedLogData.AddTo(logEntry, applicationName, FormatTypes.ApiCallSerialized);
        }

        /// <summary>
        /// The exception type becomes the title; the message is the exception with its inner
        /// exceptions and stack traces.
        /// </summary>
        public static void PrepareExceptionForLogging(LogEntry logEntry, Exception exception, string applicationName, ExtendedLogData extendedLogData)
        {
            logEntry.Title = exception.GetType().FullName;
            logEntry.Message = exception.ToString();
            extendedLogData.AddTo(logEntry, applicationName, FormatTypes.ExceptionSerialized);
        }

        /// <summary>
        /// The action name, then one "name: value" line per argument, objects written as JSON.
        /// </summary>
        internal static string SerializeAction(string actionName, Dictionary<string, object> actionArguments)
        {
            var text = new StringBuilder(actionName);
            if (actionArguments != null)
            {
                foreach (var argument in actionArguments)
                {
                    text.AppendLine().Append(argument.Key).Append(": ").Append(SerializeValue(argument.Value));
                }
            }

            return text.ToString();
        }

        private static string SerializeValue(object value)
        {
            if (value == null || value is string || value is Exception || value.GetType().IsPrimitive)
            {
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            }

            try
            {
                return new JavaScriptSerializer().Serialize(value);
            }
            catch (Exception)
            {
                // Circular references and types the serializer cannot write must not stop the log.
                return value.ToString();
            }
        }
    }
}
