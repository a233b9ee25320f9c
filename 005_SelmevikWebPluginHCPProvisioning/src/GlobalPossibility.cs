/*
 * Serializable record that pairs an account ID and a service name with a possibility flag and a
 * maximum count.
 */
using System;
using System.Web;

namespace Selmevik.Web.Plugin.HCP.Provisioning
{
    [Serializable]
    public class GlobalPossibility
    {
        public bool isPossible { get; set; }
        public int maxCount { get; set; }
        public string AccountID { get; set; }
        public string ServiceName { get; set; }
    }
}
