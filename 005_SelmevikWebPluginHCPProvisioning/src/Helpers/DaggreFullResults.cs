/*
 * Holds DaggreFullResult entries keyed by string in the items dictionary.
 */
using System.Collections.Generic;
using System.Web;

namespace Selmevik.Web.Plugin.HCP.Provisioning.Helpers
{
    public class DaggreFullResults
    {
        public Dictionary<string, DaggreFullResult> items;
    }
}
