// Stand-in for Enterprise Library Logging's static Logger facade: writes an entry to the listeners
// that the loggingConfiguration section gives its categories.
using System.Configuration;
using System.IO;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public static class Logger
    {
        private static readonly object WriteLock = new object();

        public static void Write(LogEntry log)
        {
            var settings = ConfigurationManager.GetSection(LoggingSettings.SectionName) as LoggingSettings;
            if (settings == null)
            {
                throw new ConfigurationErrorsException("The " + LoggingSettings.SectionName + " configuration section is missing.");
            }

            var text = log.ToString();
            lock (WriteLock)
            {
                foreach (var fileName in settings.GetFileNames(log.Categories))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                    File.AppendAllText(fileName, text);
                }
            }
        }
    }
}
