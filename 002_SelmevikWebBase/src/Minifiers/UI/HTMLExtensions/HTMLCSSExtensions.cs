/*
 * Gives MVC views a CSS helper that forwards additions and the rendered markup to the per-request
 * CSS manager in PageHelper.
 */
using System.Web.Mvc;

namespace Selmevik.Web.Base.Minifiers.UI.HTMLExtensions
{
    public class CSSHTMLHelper
    {
        public string HTML
        {
            get { return UI.PageHelper.PageHelper.CSS.CSSHTML; }
        }

        public void Add(string path)
        {
            UI.PageHelper.PageHelper.CSS.AddCSS(path);
        }

        public void Add(CSSReference css)
        {
            UI.PageHelper.PageHelper.CSS.AddCSS(css);
        }

        public void AddBlock(string block)
        {
            UI.PageHelper.PageHelper.CSS.AddCSSBlock(block);
        }
    }

    public static class HTMLCSSExtensions
    {
        public static CSSHTMLHelper CSS(this HtmlHelper helper)
        {
            // A new helper on each call holds no state; everything it adds goes to the request's
            // single shared manager.
            return new CSSHTMLHelper();
        }
    }
}
