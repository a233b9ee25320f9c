using System.ComponentModel;
using System.Web;

namespace Selmevik.Web.Base.Minifiers.UI
{
    /// <summary>
    /// A <see cref="FileReference">FileReference</see> that points to a script file or holds a
    /// script block; the script counterpart of CSSReference, served through js.axd.
    /// </summary>
    public class JSReference : FileReference
    {
        public JSReference()
        {
            FileType = JavascriptFileType.Normal;
            Minify = true;
            DaysToCache = 365;
            Combine = true;
        }

        public JSReference(string path)
            : this()
        {
            Path = path;
        }

        /// <summary>
        /// Framework scripts are written first, then plugin scripts, then the rest.
        /// </summary>
        [Category("Script")]
        public JavascriptFileType FileType { get; set; }

        /// <summary>
        /// An inline script block. Either Path or Script must have a value.
        /// </summary>
        [Category("Script")]
        public string Script { get; set; }

        public bool IsPath
        {
            get { return string.IsNullOrEmpty(Script) && !string.IsNullOrEmpty(Path); }
        }

        public bool IsScriptBlock
        {
            get { return !string.IsNullOrEmpty(Script) && string.IsNullOrEmpty(Path); }
        }

        /// <summary>
        /// Identifies the reference so that it is written only once per page.
        /// </summary>
        public string UniqueKey
        {
            get { return IsPath ? Path.ToLowerInvariant() : (Script ?? string.Empty).GetHashCode().ToString(); }
        }

        /// <summary>
        /// The URL the script tag points to; an uncombined file goes through js.axd with its
        /// m, v and d options. Null when this is not a path.
        /// </summary>
        public string FinalURL
        {
            get
            {
                if (!IsPath)
                {
                    return null;
                }

                string queryUrl = Path;
                if (!Combine && !queryUrl.Contains(".axd"))
                {
                    queryUrl = "~/js.axd?f=" + HttpContext.Current.Server.UrlEncode(URL.ResolveURL(queryUrl));
                }

                if (Minify)
                {
                    queryUrl = URL.AddQuery(queryUrl, "m=1");
                }

                if (Version > 0)
                {
                    queryUrl = URL.AddQuery(queryUrl, string.Format("v={0}", Version));
                }

                if (DaysToCache > 0 && !Combine)
                {
                    queryUrl = URL.AddQuery(queryUrl, string.Format("d={0}", DaysToCache));
                }

                return URL.ResolveURL(queryUrl);
            }
        }

        public override string ToString()
        {
            if (IsScriptBlock)
            {
                return string.Format("<script type=\"text/javascript\">{0}</script>", Script);
            }

            return string.Format("<script type=\"text/javascript\" src=\"{0}\"></script>", FinalURL);
        }
    }
}
