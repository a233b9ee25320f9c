/*
 * A non-visual WebForms control that collects script references declared in markup, plus an
 * optional inline template, and registers them with the request's script manager during OnLoad.
 * Before registering, references whose files are missing are looked up again under JSFolderPath,
 * and "~/" URLs in quotes inside the template output are resolved. The control renders nothing
 * itself and keeps no view state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.ComponentModel;
using Selmevik.Web.Base.Minifiers.UI.PageHelper;
using Selmevik.Web.Base.Minifiers.UI;
using System.Text.RegularExpressions;
using System.IO;

namespace Selmevik.Web.Base.Minifiers.UI.WebControls
{
    [
    ToolboxData("<{0}:ScriptInjector runat=server></{0}:ScriptInjector>"),
    NonVisualControl,
    PersistChildren(false),
    DefaultProperty("Scripts"),
    ParseChildren(true)
    ]
    public class ScriptInjector : Control, INamingContainer
    {
        /// <summary>
        /// Matches a quoted app-relative URL such as '~/img/a.png' or "~/x.js"; the lazy match
        /// stops at the first closing quote, which may be either kind.
        /// </summary>
        const string RegexUrlToResolve = @"(?<startquote>['""])(?<url>~/.*?)(?<endquote>[""'])";

        public ScriptInjector()
        {
            // Defaults: template URLs are resolved, and missing scripts are looked up under
            // "~/Scripts".
            ResolveJavascriptTemplateURLs = true;
            JSFolderPath = "~/Scripts";
        }

        public override bool EnableViewState { get { return false; } }

        [
        Category("Scripts"),
        PersistenceMode(PersistenceMode.InnerProperty),
        MergableProperty(false)
        ]
        public List<JSReference> Scripts { get { return ColScripts ?? (ColScripts = new List<JSReference>()); } }

        [
        TemplateContainer(typeof(DummyTemplateContainer)),
        TemplateInstance(TemplateInstance.Single),
        PersistenceMode(PersistenceMode.InnerProperty),
        MergableProperty(false)
        ]
        public ITemplate JavascriptTemplate { get; set; }

        [Category("Behaviour")]
        public string JSFolderPath { get; set; }

        [Category("Behaviour")]
        public bool ResolveJavascriptTemplateURLs { get; set; }

        protected List<JSReference> ColScripts { get; set; }

        protected void FixJavscriptReferencePaths()
        {
            if (!string.IsNullOrEmpty(JSFolderPath))
            {
                // Only path references whose file does not exist as given are retried; e.g.
                // "jquery.js" becomes "~/Scripts/jquery.js" if that file exists, and is otherwise
                // left unchanged.
                var fileReferences = Scripts.Where(js => js.IsPath && !File.Exists(URL.MapPath(js.Path)));
                foreach (var js in fileReferences)
                {
                    var path = URL.Combine(JSFolderPath, js.Path);
                    if (File.Exists(URL.MapPath(path)))
                    {
                        js.Path = path;
                    }
                }
            }
        }

        protected void AddJavascriptTemplate()
        {
            if (JavascriptTemplate != null)
            {
                // The template's output is appended after the path fixing, as the last script.
                Scripts.Add(new JSReference { Script = GetTemplateOutput(JavascriptTemplate) });
            }
        }

        protected string GetTemplateOutput(ITemplate template)
        {
            if (template == null)
                return null;

            var holder = new DummyTemplateContainer();
            template.InstantiateIn(holder);
            // A template that instantiates no controls yields null, so no script block is added.
            if (holder.Controls.Count > 0)
            {
                var res = Helpers.RenderControl(holder);
                if (ResolveJavascriptTemplateURLs)
                {
                    // For example, "var u = '~/api/x';" becomes "var u = '" +
                    // URL.ResolveURL("~/api/x") + "';", keeping the original quote characters.
                    res = Regex.Replace(res, RegexUrlToResolve, m => m.Groups["startquote"].Value + URL.ResolveURL(m.Groups["url"].Value) + m.Groups["endquote"].Value);
                }
                return res;
            }
            else return null;

        }

        /// <summary>
        /// Paths are fixed and the template is appended before all scripts are registered, so the
        /// manager receives the final list in declaration order.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            FixJavscriptReferencePaths();
            AddJavascriptTemplate();

            // Add Scripts
            Selmevik.Web.Base.Minifiers.UI.PageHelper.PageHelper.Scripts.ScriptManager.AddScripts(Scripts);
        }
    }
}
