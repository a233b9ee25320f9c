using System;
using System.Collections.Generic;
using Selmevik.Web.Plugin.HCP.Provisioning;

namespace Selmevik.Web.Plugin.Meter.Models
{
    /// <summary>
    /// One meter of an account (domains, mail accounts, databases...): how many of its services
    /// exist and how many the account may have. Kept in the session, hence serializable.
    /// </summary>
    [Serializable]
    public class MeterManagerItem
    {
        public string ItemName { get; set; }

        public int CurrentItems { get; set; }

        /// <summary>
        /// -1 when the account has no limit, 0 when it may have none.
        /// </summary>
        public int MaxItems { get; set; }

        /// <summary>
        /// The service template (plug-in setting ServiceTemplates) whose adding possibility gives
        /// MaxItems.
        /// </summary>
        public string CheckGlobalAddingPossibilitiesServiceName { get; set; }

        /// <summary>
        /// The services counted, keyed by their name in selmevikServicesConfig; the values are
        /// their descriptions for the account, looked up by MeterManager.
        /// </summary>
        public Dictionary<string, SelmevikServices> ServiceNamesInConfigFileList { get; set; }
    }
}
