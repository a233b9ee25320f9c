using System;
using System.Collections.Generic;
using System.Linq;
using Selmevik.Web.Base.Helpers.Extensions;

namespace Selmevik.Web.Base.Helpers.General
{
    /// <summary>
    /// SelmevikCultureInfo object. Used for Caching Selmevik Customer's Culture object that was queried from data source
    /// This object includes string properties for culture info, and GUID for Language
    /// </summary>
    [Serializable]
    public class SelmevikCultureInfo
    {
        /// <summary>
        /// Language Guid property
        /// </summary>
        public Guid LanguageId { get; set; }

        /// <summary>
        /// Language property
        /// </summary>
        public string Language { get; set; }

        /// <summary>
        /// Culture property
        /// </summary>
        public string Culture { get; set; }
    }

    /// <summary>
    /// Serializable so an instance can be stored in an out-of-process session.
    /// </summary>
    [Serializable]
    [Obsolete("This class is not used anymore", true)]
    public class SessionLastDomainUsed
    {
        public Dictionary<string, SessionLastDomainUsedDomainObjects> Plugins { get; set; }
    }
}
