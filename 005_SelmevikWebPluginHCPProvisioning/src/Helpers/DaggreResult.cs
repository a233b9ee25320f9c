/*
 * Statistics for one span: its start as a string, plus count, sum, minimum, maximum and average as
 * doubles.
 */
using System.Web;

namespace Selmevik.Web.Plugin.HCP.Provisioning.Helpers
{
    public class DaggreResult
    {
        public string start_of_span { get; set; }
        public double count { get; set; }
        public double sum { get; set; }
        public double min { get; set; }
        public double max { get; set; }
        public double average { get; set; }
    }
}
