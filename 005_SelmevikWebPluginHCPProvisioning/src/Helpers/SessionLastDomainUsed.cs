/*
 * Serializable session model that maps string keys to the ID and name of the domain last used
 * under each key.
 */
using System;
using System.Collections.Generic;

namespace Selmevik.Web.Plugin.HCP.Provisioning.Helpers
{
    [Serializable]
    public class SessionLastDomainUsed
    {
        public Dictionary<string, SessionLastDomainUsedDomainObjects> Plugins { get; set; }
    }

    [Serializable]
    public class SessionLastDomainUsedDomainObjects
    {
        public string DomainID { get; set; }
        public string DomainName { get; set; }
    }
}
