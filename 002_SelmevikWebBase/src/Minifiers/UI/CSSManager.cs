/*
 * Gathers stylesheet file references and inline style blocks for a page and renders them as one
 * HTML string. References are queued with the AddCSS overloads. GetCSSHTML passes the queue to
 * GenerateCSSHTML, which writes file links first and inline blocks last. File references flagged
 * Combine that share a CombineID collapse into one link to css.axd listing their URLs. Theme
 * folder prefixes are stripped from those URLs when the session has a theme.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;

namespace Selmevik.Web.Base.Minifiers.UI
{
    internal class CSSManager
    {
        /// <summary>
        /// Kept in the order added; output order comes from FileType and Order, not from this list.
        /// </summary>
        private readonly List<CSSReference> colCSS = new List<CSSReference>();

        public CSSManager()
        {
        }

        public void AddCSS(CSSReference css)
        {
            colCSS.Add(css);
        }

        public void AddCSSs(List<CSSReference> cssList)
        {
            foreach (var css in cssList)
            {
                AddCSS(css);
            }
        }

        public void AddCSS(string styleBlock)
        {
            AddCSS(new CSSReference
            {
                StyleBlock = styleBlock
            });
        }
        
        public string GetCSSHTML()
        {
            return GenerateCSSHTML(colCSS);
        }

        protected string GenerateCSSHTML(List<CSSReference> list)
        {
            var sbStyles = new StringBuilder();
            var output = new List<string>();

            // Both queries are lazy and run when enumerated below. Inline blocks sort by Order
            // only; file references sort by FileType, then Order.
            var styleblockCol = list.OrderBy(s => s.Order).Where(s => s.IsStyleBlock);

            var combineableColCSS = list.OrderBy(s => Convert.ToInt16(s.FileType)).ThenBy(s => s.Order).Where(s => s.IsPath);

            foreach (var cssReference in combineableColCSS)
            {
                // output holds the UniqueKey of each reference already written, so later members
                // of an emitted group are skipped. E.g. A and B with CombineID 1: A writes one
                // link for both, B is skipped.
                if (output.Contains(cssReference.UniqueKey))
                {
                    continue;
                }
                else if (cssReference.Combine && !cssReference.IsStyleBlock)
                {
                    var tmpCss = cssReference;
                    var combineColCSS = combineableColCSS.Where(s => s.Combine && s.CombineID == tmpCss.CombineID);

                    output.AddRange(combineColCSS.Select(s => s.UniqueKey));

                    // Add theme dir if theme is in use
                    string[] FileParams;
                    if (!(HttpContext.Current != null &&
                        HttpContext.Current.Session != null &&
                        HttpContext.Current.Session["theme"] != null &&
                        HttpContext.Current.Application["cssMinifierRootFolder"] != null))
                    {
                        FileParams = combineColCSS.Select(s => s.FinalURL).ToArray();
                    }
                    else
                    {
                        // Since theme is used, remove any paths (the url points to handler)
                        string prefix =
                            HttpContext.Current.Application["cssMinifierRootFolder"].ToString().Replace("{theme}", HttpContext.Current.Session["theme"].ToString()).Trim(' ', '/', '\\');
                        var combineColList = combineColCSS.Select(s => s.FinalURL).ToList();
                        List<string> stringList = new List<string>();
                        // E.g. root folder "Themes/{theme}/css/" with theme "blue" gives prefix
                        // "Themes/blue/css", and "/Themes/blue/css/site.css" becomes "site.css".
                        // Absolute http(s) URLs and URLs without the prefix are kept whole.
                        stringList.AddRange(
                            (from tempFileName in combineColList
                             select tempFileName.Contains(prefix) && !tempFileName.StartsWith("http://", StringComparison.InvariantCultureIgnoreCase) && !tempFileName.StartsWith("https://", StringComparison.InvariantCultureIgnoreCase)
                                        ? tempFileName.Remove(0, tempFileName.LastIndexOf(prefix) + prefix.Length).Trim(' ', '/', '\\')
                                        : tempFileName));
                        FileParams = stringList.ToArray();
                    }

                    // The file names are joined with commas into one URL-encoded f parameter. This
                    // reads HttpContext.Current.Server, so it needs a live request.
                    string outURL = "~/css.axd?f=" + HttpContext.Current.Server.UrlEncode(string.Join(",", FileParams));

                    // The group caches as long as its longest member: 7 and 30 give d=30, and all
                    // zeros give d=365.
                    var daystoCache = combineColCSS.Max(s => s.DaysToCache);
                    if (daystoCache == 0)
                        daystoCache = 365;
                    outURL = URL.AddQuery(outURL, string.Format("d={0}", daystoCache));

                    // The combined link is given DaysToCache 0 and Minify false, so its generated
                    // URL is used as it stands; it takes the media of the group's first file.
                    sbStyles.Append(new CSSReference(outURL) { DaysToCache = 0, Minify = false, Media = tmpCss.Media }.ToString());
                }
                else
                {
                    sbStyles.Append(cssReference.ToString());
                    output.Add(cssReference.UniqueKey);
                }
            }

            // Inline blocks always follow every stylesheet link, whatever their Order.
            foreach (var cssReference in styleblockCol)
            {
                sbStyles.Append(cssReference.ToString());
            }

            return sbStyles.ToString();
        }
    }
}
