/*
 * Keeps cookies in a list and finds them by an exact, case-sensitive match on name, application
 * path and host together.
 */
using Selmevik.Web.Base.Configs;
using Selmevik.Web.Base.Helpers.General;
using System.Collections.Generic;
using System.Linq;

namespace Selmevik.Web.Base.Helpers.General
{
    /// <summary>
    /// Holds at most one cookie for each combination of name, application path and host, as long as
    /// entries are added only through AddOrUpdateSelmevikCookie.
    /// </summary>
    public class SelmevikCookieCollection
    {
        public SelmevikCookieCollection()
        {
            CookieCollection = new List<SelmevikCookie>();
        }

        public void AddOrUpdateSelmevikCookie(SelmevikCookie cookie)
        {
            // On a match, only the stored entry's value is overwritten. The passed object is not
            // kept, so its other fields and any later changes to it do not reach the collection.
            if (CookieCollection.Any(c => c.CookieName == cookie.CookieName && c.ApplicationPath == cookie.ApplicationPath && c.Host == cookie.Host))
            {
                int foundCookieIndex = CookieCollection.FindIndex(c => c.CookieName == cookie.CookieName && c.ApplicationPath == cookie.ApplicationPath && c.Host == cookie.Host);
                CookieCollection[foundCookieIndex].CookieValue = cookie.CookieValue;
            }
            else
            {
                CookieCollection.Add(cookie);
            }
        }

        /// <summary>
        /// Returns the first entry matching all three keys, or null when none does.
        /// </summary>
        public SelmevikCookie GetSelmevikCookie(string cookieName, string applicationPath, string host)
        {
            if (CookieCollection.Any(c => c.CookieName == cookieName && c.ApplicationPath == applicationPath && c.Host == host))
            {
                return CookieCollection.Find(c => c.CookieName == cookieName && c.ApplicationPath == applicationPath && c.Host == host);
            }

            return null;
        }

        public void RemoveSelmevikCookie(string cookieName, string applicationPath, string host)
        {
            if (CookieCollection.Any(c => c.CookieName == cookieName && c.ApplicationPath == applicationPath && c.Host == host))
            {
                var cookie = this.GetSelmevikCookie(cookieName, applicationPath, host);
                // Removes the found entry itself, since SelmevikCookie has no custom equality and
                // List.Remove therefore compares references.
                CookieCollection.Remove(cookie);
            }
        }

        /// <summary>
        /// Code that adds to this list directly can create duplicate keys; lookup and removal then
        /// act on the earliest match.
        /// </summary>
        public List<SelmevikCookie> CookieCollection { get; set; }
    }
}
