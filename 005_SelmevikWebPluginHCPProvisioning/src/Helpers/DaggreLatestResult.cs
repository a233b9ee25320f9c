/*
 * Groups three DaggreResult values, named for the last five minutes, the last ten minutes and the
 * last span.
 */
using System.Web;

namespace Selmevik.Web.Plugin.HCP.Provisioning.Helpers
{
    public class DaggreLatestResult
    {
        public DaggreResult last_five_min { get; set; }
        public DaggreResult last_ten_min { get; set; }
        public DaggreResult last { get; set; }
    }
}
