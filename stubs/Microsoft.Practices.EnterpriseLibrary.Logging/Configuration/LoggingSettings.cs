// Stand-in for Enterprise Library Logging's configuration section: reads
// <loggingConfiguration defaultCategory="..."><listeners><add name="..." fileName="..."/></listeners>
// <categorySources><add name="..."><listeners><add name="..."/></listeners></add></categorySources></loggingConfiguration>.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Web;
using System.Xml;
using System.Xml.Linq;

namespace Microsoft.Practices.EnterpriseLibrary.Logging.Configuration
{
    public class LoggingSettings : ConfigurationSection
    {
        public const string SectionName = "loggingConfiguration";

        /// <summary>
        /// Listener name to the full path of its file.
        /// </summary>
        private Dictionary<string, string> listenerFiles;

        /// <summary>
        /// Category name to the names of its listeners.
        /// </summary>
        private Dictionary<string, List<string>> categoryListeners;

        public string DefaultCategory { get; private set; }

        /// <summary>
        /// The files of the listeners of each configured category, or of the default category
        /// when none of the given categories is configured.
        /// </summary>
        public IEnumerable<string> GetFileNames(IEnumerable<string> categories)
        {
            var configured = categories.Where(c => this.categoryListeners.ContainsKey(c)).ToList();
            if (configured.Count == 0 && this.DefaultCategory != null && this.categoryListeners.ContainsKey(this.DefaultCategory))
            {
                configured.Add(this.DefaultCategory);
            }

            return configured.SelectMany(c => this.categoryListeners[c]).Distinct().Select(this.GetListenerFile).Distinct().ToList();
        }

        protected override void DeserializeSection(XmlReader reader)
        {
            var element = XElement.Load(reader);
            this.DefaultCategory = (string)element.Attribute("defaultCategory");
            this.listenerFiles = Adds(element, "listeners").ToDictionary(
                e => (string)e.Attribute("name"),
                e => ResolvePath((string)e.Attribute("fileName")));
            this.categoryListeners = Adds(element, "categorySources").ToDictionary(
                e => (string)e.Attribute("name"),
                e => Adds(e, "listeners").Select(l => (string)l.Attribute("name")).ToList());
        }

        private static IEnumerable<XElement> Adds(XElement parent, string collectionName)
        {
            return parent.Elements().Where(e => e.Name.LocalName == collectionName)
                .SelectMany(e => e.Elements()).Where(e => e.Name.LocalName == "add");
        }

        /// <summary>
        /// "~/" and relative paths start at the web application root, or at the application base
        /// directory outside a web application.
        /// </summary>
        private static string ResolvePath(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return null;
            }

            var root = HttpRuntime.AppDomainAppPath ?? AppDomain.CurrentDomain.BaseDirectory;
            return Path.GetFullPath(Path.Combine(root, fileName.StartsWith("~/") ? fileName.Substring(2) : fileName));
        }

        private string GetListenerFile(string listenerName)
        {
            string fileName;
            if (!this.listenerFiles.TryGetValue(listenerName, out fileName) || fileName == null)
            {
                throw new ConfigurationErrorsException("The logging listener '" + listenerName + "' is not configured with a fileName.");
            }

            return fileName;
        }
    }
}
