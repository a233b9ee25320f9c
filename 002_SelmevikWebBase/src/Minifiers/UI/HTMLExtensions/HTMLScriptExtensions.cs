/*
 * Gives MVC views a script helper that forwards script paths, references and inline blocks to the
 * per-request script manager in PageHelper, and reads back its rendered HTML.
 */
using System.Web.Mvc;

namespace Selmevik.Web.Base.Minifiers.UI.HTMLExtensions
{
    public static class ScriptExtensions
    {
        public static ScriptHTMLHelper Scripts(this HtmlHelper helper)
        {
            return new ScriptHTMLHelper();
        }
    }

    public class ScriptHTMLHelper
    {
        public string HTML
        {
            get { return UI.PageHelper.PageHelper.Scripts.ScriptHTML; }
        }

        public void Add(string path)
        {
            UI.PageHelper.PageHelper.Scripts.AddScript(path);
        }

        public void Add(string path, JavascriptFileType fileType)
        {
            // Wraps the path in a JSReference so that the file type can be set before it is
            // registered.
            UI.PageHelper.PageHelper.Scripts.AddScript(new JSReference(path) { FileType = fileType });
        }

        public void Add(JSReference js)
        {
            UI.PageHelper.PageHelper.Scripts.AddScript(js);
        }

        public void AddBlock(string block)
        {
            UI.PageHelper.PageHelper.Scripts.AddScriptBlock(block);
        }
    }
}
