using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;

namespace Selmevik.Web.Base.Minifiers.UI
{
    /// <summary>
    /// Collects script references and inline script blocks for one request, and renders them as
    /// script tags; the script counterpart of CSSManager.
    /// </summary>
    internal class ScriptManager
    {
        private readonly List<JSReference> colScripts = new List<JSReference>();

        public void AddScript(JSReference js)
        {
            colScripts.Add(js);
        }

        public void AddScripts(List<JSReference> scriptList)
        {
            foreach (var js in scriptList)
            {
                AddScript(js);
            }
        }

        public void AddScript(string script)
        {
            AddScript(new JSReference
            {
                Script = script
            });
        }

        /// <summary>
        /// Files are ordered by file type and then Order; the combinable ones of each CombineID
        /// go out as one js.axd request. Inline blocks follow all files. Each file is written once.
        /// </summary>
        public string GetScriptHTML()
        {
            var sbScripts = new StringBuilder();
            var output = new List<string>();
            var paths = colScripts.OrderBy(s => Convert.ToInt16(s.FileType)).ThenBy(s => s.Order).Where(s => s.IsPath).ToList();

            foreach (var js in paths)
            {
                if (output.Contains(js.UniqueKey))
                {
                    continue;
                }

                if (!js.Combine)
                {
                    sbScripts.Append(js.ToString());
                    output.Add(js.UniqueKey);
                    continue;
                }

                var group = new List<JSReference>();
                foreach (var member in paths.Where(s => s.Combine && s.CombineID == js.CombineID))
                {
                    if (!output.Contains(member.UniqueKey))
                    {
                        output.Add(member.UniqueKey);
                        group.Add(member);
                    }
                }

                string outURL = "~/js.axd?f=" + HttpContext.Current.Server.UrlEncode(string.Join(",", group.Select(s => s.FinalURL).ToArray()));
                var daysToCache = group.Max(s => s.DaysToCache);
                outURL = URL.AddQuery(outURL, string.Format("d={0}", daysToCache == 0 ? 365 : daysToCache));
                sbScripts.Append(new JSReference(outURL) { DaysToCache = 0, Minify = false }.ToString());
            }

            foreach (var js in colScripts.Where(s => s.IsScriptBlock).OrderBy(s => s.Order))
            {
                sbScripts.Append(js.ToString());
            }

            return sbScripts.ToString();
        }
    }
}
