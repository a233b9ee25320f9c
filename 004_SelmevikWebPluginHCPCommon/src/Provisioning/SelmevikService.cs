/*
 * Holds one service's name, path and key/value properties, and returns a property's value by key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Selmevik.Web.Plugin.HCP.Common.Provisioning
{
    public class SelmevikService
    {
        public string ServiceName { get; }

        public string Path { get; }

        /// <summary>
        /// Stored exactly as passed to the constructor, not copied, and may be null.
        /// </summary>
        private List<SelmevikServiceProperty> serviceProperties;

        public IReadOnlyCollection<SelmevikServiceProperty> ServiceProperties
        {
            get
            {
                // Null when no list was given; otherwise a read-only wrapper over the same list,
                // so later changes to that list show through.
                return serviceProperties?.AsReadOnly();
            }
        }

        public string this[string key]
        {
            get
            {
                // Keys are compared case-sensitively and the first match wins, so with duplicate
                // keys the earliest entry is used.
                var item = serviceProperties?.FirstOrDefault(t => t.Key == key);

                // Thrown for a missing key and also whenever the property list is null.
                if (item == null)
                {
                    throw new ArgumentException("Given key does not exist in the property list");
                }

                return item.Value;
            }
        }

        public SelmevikService(string serviceName, string path, List<SelmevikServiceProperty> properties)
        {
            ServiceName = serviceName;
            Path = path;
            serviceProperties = properties;
        }

        public class SelmevikServiceProperty
        {
            public string Key { get; }

            public string Value { get; }

            public SelmevikServiceProperty(string key, string value)
            {
                Key = key;
                Value = value;
            }
        }
    }
}
