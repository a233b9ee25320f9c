/*
 * Gives one way to reach the current request and to shape responses. Current returns a per-thread
 * override set through SetHttpContext if there is one, otherwise a wrapper around
 * HttpContext.Current. The HttpContext overloads wrap their argument and defer to the
 * HttpContextBase ones, which set caching headers, turn caching off or compress the body.
 * GetContextInstance keeps one object per key for the request in Items.
 */
using System;
using System.IO.Compression;
using System.Web;

namespace Selmevik.Web.Base.Minifiers.UI
{
    public static class Context
    {
        private const string CompressGzip = "gzip";
        private const string CompressDeflate = "deflate";

        /// <summary>
        /// ThreadStatic gives each thread its own override, so a context set on one thread is not
        /// seen on another; ResetHttpContext clears it.
        /// </summary>
        [ThreadStatic]
        private static HttpContextBase mockHttpContext;

        public static HttpContextBase Current
        {
            get
            {
                if (mockHttpContext != null)
                {
                    return mockHttpContext;
                }

                if (HttpContext.Current != null)
                {
                    // A new wrapper is made on each read, but each one reads through to the same
                    // request.
                    return new HttpContextWrapper(HttpContext.Current);
                }

                return null;
            }
        }

        public static void SetHttpContext(HttpContextBase httpContextBase)
        {
            mockHttpContext = httpContextBase;
        }

        public static void ResetHttpContext()
        {
            mockHttpContext = null;
        }

        public static void SetCacheHeaders(HttpContext context, TimeSpan cacheDuration)
        {
            SetCacheHeaders(new HttpContextWrapper(context), cacheDuration);
        }

        public static void SetCacheHeaders(HttpContextBase context, TimeSpan cacheDuration)
        {
            context.Response.Cache.SetCacheability(HttpCacheability.Public);
            // Expires and max-age both come from cacheDuration: one day gives an expiry one day
            // from now and a max-age of 86400 seconds.
            context.Response.Cache.SetExpires(DateTime.Now.Add(cacheDuration));
            context.Response.Cache.SetMaxAge(cacheDuration);
            context.Response.Cache.AppendCacheExtension("must-revalidate, proxy-revalidate");
        }

        public static void SetNoCacheHeaders(HttpContext context)
        {
            SetNoCacheHeaders(new HttpContextWrapper(context));
        }

        public static void SetNoCacheHeaders(HttpContextBase context)
        {
            context.Response.Cache.SetCacheability(HttpCacheability.NoCache);
            // Expiry is set an hour in the past and Response.Expires to -1 minutes, so the
            // response counts as already stale.
            context.Response.Cache.SetExpires(DateTime.Now - new TimeSpan(1, 0, 0));
            context.Response.Cache.SetLastModified(DateTime.Now);
            context.Response.Cache.SetAllowResponseInBrowserHistory(false);
            context.Response.Expires = -1;
        }
        
        public static void CompressResponse(HttpContext context)
        {
            CompressResponse(new HttpContextWrapper(context));
        }

        public static void CompressResponse(HttpContextBase context)
        {
            // Returns before any filter is added, so these clients get the body uncompressed.
            if (context.Request.UserAgent != null && context.Request.UserAgent.Contains("MSIE 6"))
            {
                return;
            }

            var acceptEncoding = context.Request.Headers["Accept-Encoding"];
            if (string.IsNullOrEmpty(acceptEncoding)) return;

            // Gzip wins when both are offered, and matching ignores case: "gzip, deflate" gives
            // gzip, and "DEFLATE" gives deflate.
            if (acceptEncoding.ToUpperInvariant().Contains(CompressGzip.ToUpperInvariant()))
            {
                context.Response.Filter = new GZipStream(context.Response.Filter, CompressionMode.Compress);
                context.Response.AppendHeader("Content-encoding", CompressGzip);
            }
            else if (acceptEncoding.ToUpperInvariant().Contains(CompressDeflate.ToUpperInvariant()))
            {
                context.Response.Filter = new DeflateStream(context.Response.Filter, CompressionMode.Compress);
                context.Response.AppendHeader("Content-encoding", CompressDeflate);
            }
        }

        public static T GetContextInstance<T>(string key) where T : class, new()
        {
            // A stored value that is not a T reads as null and is replaced. Current must be
            // non-null here.
            T instance = Current.Items[key] as T;

            if (instance == null)
            {
                instance = new T();
                Current.Items[key] = instance;
            }

            return instance;
        }
    }
}
