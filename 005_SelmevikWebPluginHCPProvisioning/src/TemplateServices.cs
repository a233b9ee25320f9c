/*
 * Holds a template identifier, a dictionary of SelmevikServices keyed by string, and the service
 * name list that FillServiceNames derives from that dictionary.
 */
using System.Collections.Generic;
using System.Web;

namespace Selmevik.Web.Plugin.HCP.Provisioning
{
    public class TemplateServices
    {
        public string Identifier { get; set; }
        public Dictionary<string, SelmevikServices> TemplateDictionary { get; set; }
        public List<string> ServiceName { get; set; }
        /// <summary>
        /// Overwrites ServiceName, so call it after TemplateDictionary is filled.
        /// </summary>
        public void FillServiceNames()
        {
            ServiceName = Selmevik.Web.Plugin.HCP.Provisioning.PackageLimiter.FetchDistinctServices(TemplateDictionary);
        }
    }
}
