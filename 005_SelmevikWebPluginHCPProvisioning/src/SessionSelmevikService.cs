/*
 * Serializable session record tying a service name and path to area, controller and action names,
 * plus a string dictionary of service properties.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace Selmevik.Web.Plugin.HCP.Provisioning
{
    [Serializable]
    public class SessionSelmevikService
    {
        public string GlobalAreaName { get; set; }
        public string GlobalControllerName { get; set; }
        public string GlobalActionName { get; set; }
        public string ServiceName { get; set; }
        public string Path { get; set; }
        public Dictionary<string, string> ServiceProperties { get; set; }
    }
}
