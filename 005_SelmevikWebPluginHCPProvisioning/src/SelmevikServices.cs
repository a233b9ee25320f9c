/*
 * Serializable holder for a resolved service: its name, path and string key/value properties.
 */
using System;
using System.Collections.Generic;

namespace Selmevik.Web.Plugin.HCP.Provisioning
{
    [Serializable]
    public class SelmevikServices
    {
        public string ServiceName { get; set; }
        public string Path { get; set; }
        public Dictionary<string, string> ServiceProperties { get; set; }
    }
}
