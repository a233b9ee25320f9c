// Stand-in for Unity 2's configuration section (Microsoft.Practices.Unity.Configuration): reads
// <unity><container name="..."><register type="..." mapTo="..."/></container></unity> and applies
// a named container's mappings.
using System;
using System.Configuration;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Microsoft.Practices.Unity.Configuration
{
    public class UnityConfigurationSection : ConfigurationSection
    {
        private XElement element;

        protected override void DeserializeSection(XmlReader reader)
        {
            this.element = XElement.Load(reader);
        }

        public IUnityContainer Configure(IUnityContainer container, string configuredContainerName)
        {
            var containerElement = this.element.Elements().FirstOrDefault(e =>
                e.Name.LocalName == "container" && ((string)e.Attribute("name") ?? string.Empty) == configuredContainerName);
            if (containerElement == null)
            {
                throw new ArgumentException("No container named '" + configuredContainerName + "' in the unity section.");
            }

            foreach (var register in containerElement.Elements().Where(e => e.Name.LocalName == "register"))
            {
                var from = FindType((string)register.Attribute("type"));
                container.RegisterType(from, FindType((string)register.Attribute("mapTo")) ?? from);
            }

            return container;
        }

        /// <summary>
        /// An assembly-qualified name, or a full name from an assembly already loaded
        /// (plug-ins are loaded from their own folder, where Type.GetType does not look).
        /// </summary>
        private static Type FindType(string name)
        {
            if (name == null)
            {
                return null;
            }

            var type = Type.GetType(name) ?? AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(name.Split(',')[0].Trim())).FirstOrDefault(t => t != null);
            if (type == null)
            {
                throw new ConfigurationErrorsException("Unity configuration names an unknown type: " + name);
            }

            return type;
        }
    }
}
