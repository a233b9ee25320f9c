// Stand-in data: what the Core server knows of a kind of service: its default properties, the
// server a simple service of the kind goes to, and the services that come with it when it is added.
namespace Backend
{
    using System.Collections.Generic;

    public class ServiceType
    {
        public string Name { get; set; }

        public string HostResource { get; set; }

        /// <summary>Property names with their default values (null or empty: none).</summary>
        public List<KeyValuePair<string, string>> Properties { get; } = new List<KeyValuePair<string, string>>();

        /// <summary>The names of the services created below a new service of this kind.</summary>
        public List<string> Children { get; } = new List<string>();
    }
}
