/*
 * Splits one counter's DaggreResult values into string-keyed dictionaries per day, hour, month,
 * weekday and year, plus a latest list and a single lifetime value.
 */
using System.Collections.Generic;
using System.Web;

namespace Selmevik.Web.Plugin.HCP.Provisioning.Helpers
{
    public class DaggreResultPeriod
    {
        public Dictionary<string, DaggreResult> days;
        public Dictionary<string, DaggreResult> hours;
        public List<DaggreResult> latest;
        public DaggreResult lifetime;
        public Dictionary<string, DaggreResult> months;
        public Dictionary<string, DaggreResult> weekdays;
        public Dictionary<string, DaggreResult> years;
    }
}
