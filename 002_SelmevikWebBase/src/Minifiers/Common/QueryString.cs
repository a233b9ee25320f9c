using System.Collections.Specialized;
using System.Web;

namespace Selmevik.Web.Base.Minifiers.Common
{
    /// <summary>
    /// The decoded query string of a request or of a URL; keys are case-insensitive and a missing
    /// key reads as null.
    /// </summary>
    public class QueryString : NameValueCollection
    {
        public QueryString()
        {
        }

        /// <summary>
        /// Reads the part of the URL after the first '?', e.g. "~/a.css?m=1" gives m = "1".
        /// </summary>
        public QueryString(string url)
        {
            var start = url == null ? -1 : url.IndexOf('?');
            if (start >= 0)
            {
                this.Add(HttpUtility.ParseQueryString(url.Substring(start + 1)));
            }
        }

        /// <summary>
        /// Replaces the contents with the current request's query string and returns this instance.
        /// </summary>
        public QueryString FromContext(HttpContext context)
        {
            this.Clear();
            this.Add(context.Request.QueryString);
            return this;
        }

        public bool Contains(string key)
        {
            return this[key] != null;
        }
    }
}
