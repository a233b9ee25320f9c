/*
 * Static access to one CSS manager and one script manager per HTTP request, each stored in
 * HttpContext.Current.Items under a fixed key and created on first use. Every add method and HTML
 * getter, including those reached from the MVC helpers and ScriptInjector, goes through these
 * properties, so everything added during a request is collected in the same manager and rendered
 * together. A current HTTP context is required.
 */
using System.Web;

namespace Selmevik.Web.Base.Minifiers.UI.PageHelper
{
    public class PageHelper 
    {
        public class CSS
        {
            /// <summary>
            /// Items key under which the request's CSS manager is stored; the script manager uses a
            /// separate key.
            /// </summary>
            private const string ContextKeyCssManager = "Utils.Web.MVC.CSSManager";

            public static string CSSHTML
            {
                get
                {
                    return CSSManager.GetCSSHTML();
                }
            }

            internal static CSSManager CSSManager
            {
                get
                {
                    // Lazily creates the manager and stores it in the request's Items, so later
                    // calls in the same request reuse it and the next request starts empty.
                    CSSManager cssManager = HttpContext.Current.Items[ContextKeyCssManager] as CSSManager;
                    if (cssManager == null)
                    {
                        cssManager = new CSSManager();
                        HttpContext.Current.Items[ContextKeyCssManager] = cssManager;
                    }
                    return cssManager;
                }
            }

            public static void AddCSSBlock(string css)
            {
                // The text goes to the manager as an inline block, whereas the string overload of
                // AddCSS wraps its argument as a file reference.
                CSSManager.AddCSS(css);
            }

            public static void AddCSS(string path)
            {
                CSSManager.AddCSS(new CSSReference(path));
            }

            public static void AddCSS(CSSReference css)
            {
                CSSManager.AddCSS(css);
            }
        }

        public class Scripts
        {
            private const string ContextKeyScriptManager = "Utils.Web.MVC.ScriptManager";

            public static string ScriptHTML
            {
                get
                {
                    return ScriptManager.GetScriptHTML();
                }
            }

            internal static ScriptManager ScriptManager
            {
                get
                {
                    // Same per-request lazy creation as the CSS manager, under its own key.
                    ScriptManager scriptManager = HttpContext.Current.Items[ContextKeyScriptManager] as ScriptManager;
                    if (scriptManager == null)
                    {
                        scriptManager = new ScriptManager();
                        HttpContext.Current.Items[ContextKeyScriptManager] = scriptManager;
                    }
                    return scriptManager;
                }
            }

            public static void AddScriptBlock(string script)
            {
                // Inline script text is passed as-is, not wrapped in a JSReference as
                // AddScript(string) does.
                ScriptManager.AddScript(script);
            }

            public static void AddScript(string path)
            {
                ScriptManager.AddScript(new JSReference(path));
            }

            public static void AddScript(JSReference js)
            {
                ScriptManager.AddScript(js);
            }

        }
    }
}
