using System;
using System.Web;

namespace Selmevik.Web.Base.Minifiers.UI
{
    /// <summary>
    /// URL helpers for the current web application.
    /// </summary>
    public static class URL
    {
        /// <summary>
        /// The full URL of the current request, query string included.
        /// </summary>
        public static string CurrentURL
        {
            get { return HttpContext.Current.Request.Url.AbsoluteUri; }
        }

        /// <summary>
        /// The application's virtual root: "/" at the site root, otherwise e.g. "/app".
        /// </summary>
        public static string RootURL
        {
            get { return HttpRuntime.AppDomainAppVirtualPath ?? "/"; }
        }

        public static string StripQueryString(string url)
        {
            var index = url.IndexOf('?');
            return index < 0 ? url : url.Substring(0, index);
        }

        /// <summary>
        /// Appends "name=value" with '?' or '&amp;' as needed.
        /// </summary>
        public static string AddQuery(string url, string query)
        {
            return url + (url.Contains("?") ? "&" : "?") + query;
        }

        /// <summary>
        /// Joins two URL parts with exactly one '/', e.g. "~/Scripts" and "site.js".
        /// </summary>
        public static string Combine(string a, string b)
        {
            return a.TrimEnd('/') + "/" + b.TrimStart('/');
        }

        /// <summary>
        /// Turns an app-relative "~/" URL into an absolute path, keeping its query string; any
        /// other URL is returned unchanged.
        /// </summary>
        public static string ResolveURL(string url)
        {
            if (string.IsNullOrEmpty(url) || !url.StartsWith("~"))
            {
                return url;
            }

            var path = StripQueryString(url);
            return VirtualPathUtility.ToAbsolute(path) + url.Substring(path.Length);
        }

        /// <summary>
        /// Maps a local URL to its file path. An absolute URL such as "http://..." has no local
        /// file and gives null.
        /// </summary>
        public static string MapPath(string path)
        {
            if (path.Contains("://"))
            {
                return null;
            }

            return HttpContext.Current.Server.MapPath(StripQueryString(path));
        }
    }
}
