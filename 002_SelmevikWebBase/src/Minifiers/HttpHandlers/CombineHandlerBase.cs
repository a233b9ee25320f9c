/*
 * Serves CSS or script files named in the "f" query value, either one file or a comma-separated
 * list, for subclasses that supply the content type, allowed extension, settings prefix and
 * minifier. ProcessRequest first tries the response cache, keyed on the URL and the session theme.
 * On a miss, GetSingleFileResponse maps each file inside the site, optionally inside the session's
 * theme folder with a "Default" fallback, and may minify it, while GetCombinedResponse joins
 * several files. The result is then written, cached, given browser-cache headers from "d" and
 * compressed, each step governed by settings named from HandlerPrefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selmevik.Web.Base.Minifiers.UI;
using System.Web.SessionState;
using System.IO;
using System.Web;
using Selmevik.Web.Base.Minifiers.Common;

namespace Selmevik.Web.Base.Minifiers.HttpHandlers
{
    /// <summary>
    /// Session access is required because both the cache key and the theme folder come from
    /// Session["theme"].
    /// </summary>
    public abstract class CombineHandlerBase : IHttpHandler, IRequiresSessionState
    {
        protected abstract string HandlerPrefix { get; }

        protected abstract string HandlerContentType { get; }

        protected abstract string HandlerAllowedFileType { get; }

        /// <summary>
        /// Application key whose value is a folder template containing "{theme}"; when this key or
        /// its Application entry is null, no theme folder is inserted.
        /// </summary>
        protected abstract string HandlerGlobalSettingKey { get; }

        protected abstract string MinifyFile(string fileContents);

        public bool IsReusable { get { return false; } }

        /// <summary>
        /// Prepended before each file's output, so a combined response gets it once per file.
        /// </summary>
        protected virtual string HandlerFileSeperator
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Defaults to true when the "&lt;prefix&gt;.CacheResponse" setting is absent.
        /// </summary>
        private bool MustCacheResponse { get { return My.Settings[HandlerPrefix + ".CacheResponse", true]; } }

        public void ProcessRequest(HttpContext context)
        {
            var query = new QueryString().FromContext(context);
            // For example, "/combine.axd?f=a.js,b.js" with theme "Blue" gives
            // "/combine.axd?f=a.js,b.js|Blue"; with no session or theme, the key ends in a bare
            // "|".
            var cacheKey = URL.CurrentURL + "|" + (context.Session != null ? context.Session["theme"] : null);
            var response = GetCachedResponse(cacheKey);
            if (String.IsNullOrEmpty(response))
            {
                if (query.Contains("f"))
                {
                    // "a.js,b.js?m=true" splits into two entries; each entry keeps its own query,
                    // which GetCombinedResponse reads for "m".
                    var files = query["f"].Split(new[] { ',' });
                    if (files.Length == 1)
                    {
                        // If only a single file is applied, allow the resulting file to be minifed.
                        response = GetSingleFileResponse(context, files[0], true);
                    }
                    else if (files.Length > 1)
                    {
                        response = GetCombinedResponse(context, files);
                    }
                }
                else
                {
                    // Stop processing. No file path to combine or minify.
                    return;
                }
            }

            // Reached with either a cached or a freshly built response; when caching is on, the
            // response is stored again under the same key.
            WriteResponse(context, response, cacheKey);

            // Set the content-type
            context.Response.ContentType = HandlerContentType;

            // Set browser caching params
            int days = Types.ToInt(query["d"]);
            // A missing or non-numeric "d" is expected to yield 0 here, which leaves browser-cache
            // headers unset.
            if (days > 0)
            {
                var browserCacheDuration = TimeSpan.FromDays(days);
                Context.SetCacheHeaders(context, browserCacheDuration);
            }
            // GZIP/Deflate the response
            if (My.Settings[HandlerPrefix + ".CompressHTTP", true])
            {
                Context.CompressResponse(context);
            }

        }

        /// <summary>
        /// Receives the resolved (possibly themed) path, not the file name from the query.
        /// </summary>
        protected virtual string ProcessFileContents(string contents, string file)
        {
            return contents;
        }

        /// <summary>
        /// Receives the file name exactly as it appeared in the query.
        /// </summary>
        protected virtual bool CanMinifyFile(string filePath)
        {
            return true;
        }

        private string GetCachedResponse(string cacheKey)
        {
            if (!MustCacheResponse)
                return null;

            return Cache.Get(cacheKey) as string;
        }

        private void WriteResponse(HttpContext context, string response, string cacheKey)
        {
            context.Response.Write(response);
            if (MustCacheResponse)
            {
                Cache.Add(cacheKey, response);
            }
        }

        private bool MustProcessFiles(HttpContext context)
        {
            // With the defaults, this is true even in debug mode; only debug mode combined with
            // "<prefix>.ForceProcess" set to false gives unprocessed output with comment banners.
            return !context.IsDebuggingEnabled || My.Settings[HandlerPrefix + ".ForceProcess", true];
        }

        private string GetCombinedResponse(HttpContext context, string[] files)
        {
            if (files == null || files.Length == 0)
                return string.Empty;

            var file = new StringBuilder(1000);
            var fileHeader = new StringBuilder(1000);
            // The banner listing every file is added only when files are not processed, mirroring
            // the per-file banners in GetSingleFileResponse.
            var mustAddFileHeader = !MustProcessFiles(context);
            if (mustAddFileHeader)
            {
                fileHeader.Append(@"/*").Append("\r\n").Append(" * ").Append(new string('=', 80)).AppendLine();
                fileHeader.Append(" * ").AppendFormat("Combine URL : {0}", URL.CurrentURL).AppendLine();
                fileHeader.AppendFormat(" * For best performance (running live) set debug=\"false\" or add the appsetting <add key=\"{0}.ForceProcess\" value=\"True\" /> in web.config", HandlerPrefix).AppendLine();
                fileHeader.Append(" * Combining files :").AppendLine();
            }

            foreach (string s in files)
            {
                var query = new QueryString(s);
                // A file is minified only if its own entry carries "m", e.g. "b.js?m=true"; unlike
                // a single-file request, minification is otherwise off.
                file.Append(this.GetSingleFileResponse(context, s, Types.ToBoolean(query["m"])));
                // add a line to the header
                if (mustAddFileHeader)
                {
                    fileHeader.Append(" * \t").AppendFormat("file : {0}", s).AppendLine();
                }
            }

            // add the end marker
            if (mustAddFileHeader)
            {
                fileHeader.Append(" * ").Append(new string('=', 80)).AppendLine();
                fileHeader.Append(" */").AppendLine();
            }

            // add the header to the final file
            fileHeader.Append(file.ToString());

            return fileHeader.ToString();
        }

        /// <summary>
        /// Only the site's own files are read; MapPath leaves ".." segments in place.
        /// </summary>
        private static bool IsInSite(string systemFullName)
        {
            // Ordinal and case-sensitive comparison of the normalised full path against the
            // application's root folder.
            return Path.GetFullPath(systemFullName).StartsWith(HttpRuntime.AppDomainAppPath, StringComparison.Ordinal);
        }

        private string GetSingleFileResponse(HttpContext context, string file, bool minify)
        {
            if (string.IsNullOrEmpty(file))
                return string.Empty;

            // The query is stripped first, so "a.js?m=true" still matches ".js".
            if (!URL.StripQueryString(file).EndsWith(this.HandlerAllowedFileType, StringComparison.InvariantCultureIgnoreCase))
                return "Access denied!";

            var mustProcessFiles = MustProcessFiles(context);
            var fullFile = new StringBuilder(1000);
            fullFile.Append(HandlerFileSeperator);

            string response;

            if (file.StartsWith("http://", StringComparison.InvariantCultureIgnoreCase) || file.StartsWith("https://", StringComparison.InvariantCultureIgnoreCase))
            {
                // Only the site's own files are combined; other addresses are not fetched.
                return "Access denied!";
            }
            else
            {
                string path = file;
                // With RootURL "/app/" and file "app/scripts/x.js", the first 4 characters
                // ("app/") are removed, leaving "scripts/x.js".
                if (file.StartsWith(URL.RootURL.Trim('/')) && URL.RootURL != "/")
                    path = file.Remove(0, Math.Min(file.Length, URL.RootURL.Trim('/').Length + 1));
                string pathInTheme = path;
                if (context.Session != null && context.Session["theme"] != null && this.HandlerGlobalSettingKey != null && context.Application[this.HandlerGlobalSettingKey] != null)
                {
                    // Insert theme in path
                    if (!path.Contains("/Themes/"))
                    {
                        if (URL.RootURL != "/")
                        {
                            // Continuing the example, with Application value "Themes/{theme}/" and
                            // theme "Blue", the path becomes "/app/Themes/Blue/scripts/x.js".
                            path = URL.RootURL.TrimEnd(new char[] { ' ', '/', '\\' }) + "/" + context.Application[this.HandlerGlobalSettingKey].ToString().Replace("{theme}", context.Session["theme"].ToString()).Trim(new char[] { ' ', '/', '\\' }) + "/" + path;
                        }
                        else
                        {
                            path = URL.RootURL + context.Application[this.HandlerGlobalSettingKey].ToString().Replace("{theme}", context.Session["theme"].ToString()).Trim(new char[] { ' ', '/', '\\' }) + "/" + path;
                        }
                    }
                }
                // Not lower-cased, here and below, for Linux: its file names are case-sensitive.
                var systemFullName = HttpContext.Current.Server.MapPath(URL.StripQueryString(path));
                if (!IsInSite(systemFullName))
                    return "Access denied!";

                if (File.Exists(systemFullName))
                {
                    using (var stream = new StreamReader(systemFullName))
                    {
                        response = ProcessFileContents(stream.ReadToEnd(), path);
                    }
                }
                else
                {
                    // The themed file was not found, so the same lookup is retried under theme
                    // "Default", using the path as it stood before the theme was inserted.
                    if (context.Session != null && context.Session["theme"] != null && this.HandlerGlobalSettingKey != null && context.Application[this.HandlerGlobalSettingKey] != null)
                    {
                        if (URL.RootURL != "/")
                        {
                            path = URL.RootURL.TrimEnd(new char[] { ' ', '/', '\\' }) + "/" + context.Application[this.HandlerGlobalSettingKey].ToString().Replace("{theme}", "Default").Trim(new char[] { ' ', '/', '\\' }) + "/" + pathInTheme;
                        }
                        else
                        {
                            path = URL.RootURL + context.Application[this.HandlerGlobalSettingKey].ToString().Replace("{theme}", "Default").Trim(new char[] { ' ', '/', '\\' }) + "/" + pathInTheme;
                        }
                        systemFullName = HttpContext.Current.Server.MapPath(URL.StripQueryString(path));
                        if (!IsInSite(systemFullName))
                            return "Access denied!";

                        if (File.Exists(systemFullName))
                        {
                            using (var stream = new StreamReader(systemFullName))
                            {
                                response = ProcessFileContents(stream.ReadToEnd(), path);
                            }
                        }
                        else
                        {
                            response = "Could not find file : " + file + "\r\n";
                        }
                    }
                    else
                    {
                        response = "Could not find file : " + file + "\r\n";
                    }
                }
            }

            // In unprocessed mode, each file gets its own banner naming the original file entry.
            if (!mustProcessFiles)
            {
                fullFile.Append(@"/*").Append("\r\n").Append(" * ").Append(new string('=', 80)).AppendLine();
            
                fullFile.Append(" * ").AppendFormat("File : {0}", file).AppendLine();
                fullFile.Append(" * ").Append(new string('=', 80)).AppendLine();
                fullFile.Append(" */").AppendLine();
            }

            // Minification requires processing mode, the caller's flag, the subclass's consent,
            // and "<prefix>.Minify" not set to false.
            if (mustProcessFiles && minify && CanMinifyFile(file))
            {
                // Enable / Disable Javascript minification
                if (My.Settings[HandlerPrefix + ".Minify", true])
                {
                    response = MinifyFile(response);
                }
            }

            fullFile.Append(response);
            return fullFile.ToString();
        }
    }
}
