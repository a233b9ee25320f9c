/*
 * Plain holder for a cookie's name, value, application path and host; SelmevikCookieCollection
 * keys on the name, path and host and stores the value.
 */
namespace Selmevik.Web.Base.Helpers.General
{
    public class SelmevikCookie
    {
        public SelmevikCookie()
        {
        }

        public SelmevikCookie(string applicationPath, string host, string cookieValue, string cookieName)
        {
            this.ApplicationPath = applicationPath;
            this.Host = host;
            this.CookieValue = cookieValue;
            this.CookieName = cookieName;
        }

        public string ApplicationPath { get; set; }

        public string CookieName { get; set; }

        public string CookieValue { get; set; }

        public string Host { get; set; }
    }
}
