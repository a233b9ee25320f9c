/*
 * Maps string counter keys to their DaggreResultPeriod breakdowns.
 */
using System.Collections.Generic;
using System.Web;

namespace Selmevik.Web.Plugin.HCP.Provisioning.Helpers
{
    public class DaggreFullResult
    {
        public Dictionary<string, DaggreResultPeriod> counters;
    }
}
