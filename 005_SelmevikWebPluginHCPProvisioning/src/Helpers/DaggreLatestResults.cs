/*
 * Dictionary from a string counter key to its DaggreLatestResult.
 */
using System.Collections.Generic;
using System.Web;

namespace Selmevik.Web.Plugin.HCP.Provisioning.Helpers
{
    public class DaggreLatestResults
    {
        public Dictionary<string, DaggreLatestResult> counters { get; set; }
    }
}
