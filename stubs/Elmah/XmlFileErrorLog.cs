// Stand-in for ELMAH's XmlFileErrorLog: each error becomes one XML file in the logPath folder
// ("~/" is the web application root).
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Web;
using System.Xml.Linq;

namespace Elmah
{
    public class XmlFileErrorLog
    {
        public XmlFileErrorLog(IDictionary config)
        {
            var logPath = (string)config["logPath"];
            if (string.IsNullOrEmpty(logPath))
            {
                throw new ArgumentException("The errorLog section has no logPath.");
            }

            var root = HttpRuntime.AppDomainAppPath ?? AppDomain.CurrentDomain.BaseDirectory;
            this.LogPath = Path.GetFullPath(Path.Combine(root, logPath.StartsWith("~/") ? logPath.Substring(2) : logPath));
        }

        public string LogPath { get; private set; }

        /// <summary>
        /// Writes the error with the request's URL and user, and returns the file's id.
        /// </summary>
        public string Log(Exception e, HttpContext context)
        {
            // ELMAH's XmlFileErrorLog logs an Error object built from the exception and its
            // context, while this stub takes the exception and HTTP context directly.
            var time = DateTime.UtcNow;
            var id = Guid.NewGuid().ToString();
            // Only these fields are written, while ELMAH's error XML also keeps the request's
            // server variables, query string, form and cookies.
            var error = new XElement(
                "error",
                new XAttribute("id", id),
                new XAttribute("time", time.ToString("o", CultureInfo.InvariantCulture)),
                new XAttribute("host", Environment.MachineName),
                new XAttribute("type", e.GetType().FullName),
                new XAttribute("message", e.Message),
                new XAttribute("url", context?.Request.Url.ToString() ?? string.Empty),
                new XAttribute("user", context?.User?.Identity.Name ?? string.Empty),
                new XElement("detail", e.ToString()));

            Directory.CreateDirectory(this.LogPath);
            error.Save(Path.Combine(this.LogPath, "error-" + time.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) + "-" + id + ".xml"));
            return id;
        }
    }
}
