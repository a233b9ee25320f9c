using System;
using System.Linq;
using System.Web;
using System.ComponentModel;
using Selmevik.Web.Base.Minifiers.Common;

namespace Selmevik.Web.Base.Minifiers.UI
{
    /// <summary>
    /// An <see cref="FileReference">FileReference</see> that points to a CSS source file or CSS block
    /// </summary>
    public class CSSReference : FileReference
    {
        /// <summary>
        /// Creates a new empty instance of this class.
        /// </summary>
        public CSSReference()
            : base()
        {
            // Defaults give a minified, combined screen stylesheet cached for 365 days. Path and
            // StyleBlock stay unset, so a bare instance is neither a path nor a block until one is
            // assigned.
            FileType = CSSFileType.Normal;
            Media = "screen";
            Minify = true;
            DaysToCache = 365;
            Combine = true;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CSSReference">CSSReference</see> class.
        /// </summary>
        /// <param name="path">The relative or absolute URL of the source file; Eg: "~/styles/base.css", "/base.css", "base.css"</param>
        public CSSReference(string path)
            : this()
        {
            Path = path;
        }

        /// <summary>
        /// Returns the type of file.
        /// </summary>
        [Category("CSS")]
        public CSSFileType FileType { get; set; }

        /// <summary>
        /// Returns a CSS style block. Either Path or StyleBlock must have a value.
        /// </summary>
        [Category("CSS")]
        public string StyleBlock { get; set; }

        /// <summary>
        /// Returns the string representation of the CSS media attribute value which defines 
        /// what media type the CSS annotates.
        /// </summary>
        [Category("CSS")]
        public string Media { get; set; }

        /// <summary>
        /// Returns if this CSS is a print media style.
        /// </summary>
        public bool IsPrintMedia
        {
            get
            {
                if (string.IsNullOrEmpty(Media))
                {
                    return false;
                }
                else
                {
                    // The media match ignores case, so "print" and "Print" both count. A list such
                    // as "print, screen" does not.
                    return Media.ToUpperInvariant() == "PRINT";
                }
            }
        }

        /// <summary>
        /// Returns true if this references a source file.
        /// </summary>
        public bool IsPath
        {
            get
            {
                // Both this and IsStyleBlock require exactly one of Path and StyleBlock. When both
                // are set or both are empty, neither is true.
                return string.IsNullOrEmpty(StyleBlock) && !string.IsNullOrEmpty(Path);
            }
        }

        /// <summary>
        /// Returns true if this is a block of CSS.
        /// </summary>
        public bool IsStyleBlock
        {
            get
            {
                return !string.IsNullOrEmpty(StyleBlock) && string.IsNullOrEmpty(Path);
            }
        }

        /// <summary>
        /// A unique string that identifies this reference
        /// </summary>
        public string UniqueKey
        {
            get
            {
                // CheckValid runs first, so a print-media style block throws here before any key
                // is built.
                CheckValid();

                if (IsPath)
                {
                    // Lowercasing makes paths that differ only by case share one key.
                    return Strings.MakeNotNull(Path.ToLowerInvariant());
                }
                else if (IsStyleBlock)
                {
                    return StyleBlock.GetHashCode().ToString();
                }
                else
                    throw new Exception("Invalid CSS reference");
            }
        }

        /// <summary>
        /// This is the URL string that CSS localized in HTML
        /// </summary>
        public string FinalURL
        {
            get
            {
                if (!IsPath)
                {
                    return null;
                }
                else
                {
                    string queryUrl = Path;

                    // The handler wrap happens before the options are added, so m, v and d end up
                    // on the css.axd URL rather than the file path. A path that already names an
                    // .axd handler is left unwrapped.
                    if (IsPath && !Combine && !queryUrl.Contains(".axd"))
                    {
                        // Example: with Path "~/styles/base.css", Combine false, Minify true,
                        // Version 3 and DaysToCache 365, the result is css.axd with f set to the
                        // encoded resolved path, followed by m=1, v=3 and d=365.
                        queryUrl = "~/css.axd?f=" + HttpContext.Current.Server.UrlEncode(URL.ResolveURL(queryUrl));
                    }

                    if (Minify)
                    {
                        queryUrl = URL.AddQuery(queryUrl, "m=1");
                    }

                    if (Version > 0)
                    {
                        queryUrl = URL.AddQuery(queryUrl, string.Format("v={0}", Version));
                    }

                    // The caching days are only sent for uncombined files, which matches the case
                    // where the css.axd wrap is applied.
                    if (DaysToCache > 0 && !Combine)
                    {
                        queryUrl = URL.AddQuery(queryUrl, string.Format("d={0}", DaysToCache));
                    }

                    return URL.ResolveURL(queryUrl);
                }
            }
        }

        /// <summary>
        /// Throws exception if this is not a valid configuration
        /// </summary>
        public void CheckValid()
        {
            if (IsPath && IsStyleBlock)
            {
                throw new Exception("The CSSReference cannot be both a Path and a StyleBlock");
            }

            if (IsPrintMedia && IsStyleBlock)
            {
                throw new Exception("The CSSReference cannot be both PrintMedia and a StyleBlock");
            }
        }

        /// <summary>
        /// Returns the HTML that points to this CSSReference
        /// </summary>
        /// <returns>The HTML statement that references a CSS resource</returns>
        public override string ToString()
        {
            if (IsStyleBlock)
            {
                // The block is written as is, with no encoding.
                return string.Format("<style type=\"text/css\">{0}</style>", StyleBlock);
            }
            else
            {
                // For a style block this branch is not used. For any other reference that is not a
                // path, FinalURL is null, so href comes out empty.
                return string.Format("<link rel=\"stylesheet\" type=\"text/css\" href=\"{0}\" media=\"{1}\" />", FinalURL, Media);
            }
        }
    }
}
