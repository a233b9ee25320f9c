/*
 * Renders an in-page translation editor for MVC views and keeps a per-session translation document
 * in step with the .resx files that views read their strings from. DecorateString decorates one
 * resource string. It reads that string's value in every configured language from local or global
 * .resx files, caches the files in session, merges the values into the session's
 * TranslationDocument, and returns the string with a status marker and a four-digit number in
 * front. UntraslatedResources emits the editor dialogs and a list of the current route's strings,
 * each link carrying its per-language values as attributes. The dialog posts edited values as JSON
 * to ResourceUpdateHandler, which reloads the document from disk, applies them under a lock and
 * rewrites the files. Translation is the record shared by all three and is matched by a hash of
 * its path and key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Resources;
using System.Web;
using System.Web.Mvc;
using Selmevik.Web.Base.ActionTrail;
using System.Text.RegularExpressions;

namespace Selmevik.Web.Base.MultilanguageEditor
{
    /// <summary>
    /// Extension and helper methods that do nothing unless the configured TranslationOn value is
    /// exactly the string "true", compared case-sensitively, so "True" also leaves translation off.
    /// </summary>
    public static class ResourceStringDecorator
    {
        /// <summary>
        /// Client-side template that needs jQuery, jQuery UI dialogs and a global JSON object. The
        /// placeholders ##AJAX_URL##, ##COLOR_TRANSLATED## and ##COLOR_PARTLYTRANSLATED## are
        /// filled in by UntraslatedResources. showDialog stores the clicked string's identity in
        /// Translation.* and copies each language's value into the textarea trans_&lt;code&gt;,
        /// reading it from the link's attribute named by that language code. The editor's Ok button
        /// sends one object per language, and only a plain "OK" reply recolours the link.
        /// </summary>
        private const string Javascript = @"
<script type=""text/javascript"">
var Translation = {};
Translation.translationCurrentPath = '';
Translation.translationCurrentKey = '';
Translation.translationCurrentElementId = '';
Translation.translationLanguages = '';
Translation.translationShowLanguage = '';
Translation.translationIsGlobalResource = false;
Translation.translationGlobalResourceFile = '';
Translation.assignedNumber = '';
Translation.crc32Hash = '';

$(document).ready(function() {
    // Attach dialog to edit div
    $('#translationsOverviewDiv').dialog({
        autoOpen: false,
        width: 400,
        resizable: true,
        modal: false,
        open: function() {
            $('#translationsOverviewDiv').css('z-index', 2000);
        },
        title: 'Translations Overview',
        buttons: {
            'Ok': function() {
                $(this).dialog('close');
            }
        }
    });

    $('#translationsOverviewDivEditor').dialog({
        autoOpen: false,
        width: 400,
        resizable: true,
        modal: true,
        open: function() {
            $('#translationsOverviewDivEditor').css('z-index', 2000);
        },
        title: 'Translations Overview',
        buttons: {
            'Ok': function() {
                var newValue = '';
                var languages = Translation.translationLanguages.split('|');
                var translations = Array();
                var everythingTranslated = true;
                for (var i = 0; i < languages.length; i++) {
                    var input = $('#trans_' + languages[i]).val();
                    var translation = {};
                    translation.AssignedNumber = Translation.assignedNumber;
                    translation.LanguageCode = languages[i];
                    translation.TranslationValue = input;
                    translation.Path = Translation.translationCurrentPath;
                    translation.TranslationKey = Translation.translationCurrentKey;
                    translation.IsGlobalResource = Translation.translationIsGlobalResource;
                    translation.GlobalResourceFileName = Translation.translationGlobalResourceFile;
                    translation.Crc32Hash = Translation.crc32Hash;
                    translations.push(translation);

                    if (languages[i] == Translation.translationShowLanguage) {
                        newValue = input;
                    }

                    // Update element attribute
                    $('#' + Translation.translationCurrentElementId).attr(languages[i], input);

                    if (typeof(input) == 'undefined' || input == null || input == '') 
                    {
                        everythingTranslated = false;
                    }
                }

                // Save translations through ajax
                if (translations.length > 0) {
                    // JSON.stringify from json2.js
                    $.post('##AJAX_URL##' , { 'translations': JSON.stringify(translations) }, function(data) {
                        if (data == 'OK') {
                            $('#' + Translation.translationCurrentElementId).css('color', everythingTranslated ? '##COLOR_TRANSLATED##' : '##COLOR_PARTLYTRANSLATED##');
                        }
                        else {
                            alert(data);
                        }
                    });
                }

                $(this).dialog('close');
            }
        }
    });
});

function showDialog(assignedNumber, crc32Hash, languagesString, viewPath, key, originalmessage, elementId, showLanguage, isGlobalResource, globalResourceFile) {
    Translation.assignedNumber = assignedNumber;
    Translation.crc32Hash = crc32Hash;
    Translation.translationCurrentPath = viewPath;
    Translation.translationCurrentKey = key;
    Translation.translationCurrentElementId = elementId;
    Translation.translationLanguages = languagesString;
    Translation.translationShowLanguage = showLanguage;
    Translation.translationIsGlobalResource = (typeof(isGlobalResource) == 'undefined' || isGlobalResource == null) ? false : isGlobalResource;
    Translation.translationGlobalResourceFile = (typeof(globalResourceFile) == 'undefined' || globalResourceFile == null) ? '' : globalResourceFile;

    // Update strings for editor
    $('#resourceEditorTitle').html('Translation of message <b>' + originalmessage + '</b>');

    // Update existing values for translations
    var languages = languagesString.split('|');
    for (var i = 0; i < languages.length; i++) {
        // Try to get translated text for this element for this language (it is stored in attribute called by language)
        var previousValue = $('#' + elementId).attr(languages[i]);
        if (previousValue == null) {
            previousValue = '';
        }

        $('#trans_' + languages[i]).val(previousValue);
    }


    $('#translationsOverviewDivEditor').dialog('open');

    return false;
}

</script>";

        /// <summary>
        /// Returns the HTML for the translation editor and the overview list of strings whose
        /// RouteValues equal the current area|controller|action, or an empty string when
        /// translation mode is off.
        /// </summary>
        public static string UntraslatedResources(this HtmlHelper htmlhelper)
        {
            string result;
            if (MultilanguageEditorConfiguration.Instance == null || MultilanguageEditorConfiguration.Instance.TranslationOn == null || MultilanguageEditorConfiguration.Instance.TranslationOn != "true")
            {
                result = string.Empty;
            }
            else
            {
                try
                {
                    var debugOutput = new StringBuilder();
                    // Languages is a pipe-separated list such as "en|de|fr". Each code becomes a
                    // textarea id and an attribute name on the list links.
                    var languages = MultilanguageEditorConfiguration.Instance.Languages.Split('|');
                    var currentRoute = string.Empty;

                    // This is external path so it is supoused to be the same for all used resource files in this context
                    // Route is path split by dots and slashes replaced with pipe
                    if (htmlhelper.ViewContext.RouteData.DataTokens.ContainsKey("area"))
                    {
                        // Area comes from DataTokens, while controller and action come from route
                        // Values. Each present part is appended with a trailing pipe.
                        currentRoute = currentRoute + htmlhelper.ViewContext.RouteData.DataTokens["area"] + "|";
                    }

                    if (htmlhelper.ViewContext.RouteData.Values.Any(k => k.Key.ToLower() == "controller"))
                    {
                        currentRoute = currentRoute + htmlhelper.ViewContext.RouteData.Values["controller"] + "|";
                    }

                    if (htmlhelper.ViewContext.RouteData.Values.Any(k => k.Key.ToLower() == "action"))
                    {
                        currentRoute = currentRoute + htmlhelper.ViewContext.RouteData.Values["action"] + "|";
                    }

                    // For area "Admin", controller "Home" and action "Index", "Admin|Home|Index|"
                    // becomes "Admin|Home|Index". With no route parts the route stays empty and
                    // only strings with empty RouteValues are listed.
                    currentRoute = currentRoute.Trim('|');
                    var js = Javascript;
                    // The script's placeholders must be replaced before appending. Otherwise the
                    // post URL and colours reach the browser as literal ##...## text.
                    js = js.Replace("##AJAX_URL##", MultilanguageEditorConfiguration.Instance.ResourceHandlerUrl);
                    js = js.Replace("##COLOR_TRANSLATED##", MultilanguageEditorConfiguration.Instance.StyleForTranslated);
                    js = js.Replace("##COLOR_PARTLYTRANSLATED##", MultilanguageEditorConfiguration.Instance.StyleForPartlyTranslated);
                    debugOutput.Append(js);
                    // This link opens the non-modal overview dialog, and the div with id
                    // translationsOverviewDiv is appended further down.
                    debugOutput.Append("<a href='javascript:void(0)' onclick='$(\"#translationsOverviewDiv\").dialog(\"open\")'>Show translations summary</a>");
                    // Modal editor that showDialog fills and opens. resourceEditorTitle receives
                    // the message text.
                    debugOutput.Append("<div id='translationsOverviewDivEditor' style='display:none'><p id='resourceEditorTitle'></p>");

                    foreach (var l in languages)
                    {
                        // The id trans_<code> must match what the script's Ok handler and
                        // showDialog look up, e.g. trans_de for language "de".
                        debugOutput.Append(string.Format("{0}: <textarea style='display: block; width: 100%;' rows='2' id='trans_{0}'></textarea><br/>", l));
                    }

                    debugOutput.Append("</div>");
                    debugOutput.Append("<div id='translationsOverviewDiv' style='display:none'><p>Untranslated strings</p><ul>");
                    // The translation files live in App_Data under the configured Filename.
                    var transFile = HttpContext.Current.Server.MapPath("~/App_Data/" + MultilanguageEditorConfiguration.Instance.Filename);

                    // A document exists only if the folder holds at least one file named like the
                    // configured file without its extension plus any suffix and ".resx". For
                    // example, "texts.resx" gives the pattern "texts*.resx". With no such file the
                    // overview list is left empty.
                    if (Directory.Exists(Path.GetDirectoryName(transFile)) && Directory.GetFiles(Path.GetDirectoryName(transFile), Path.GetFileNameWithoutExtension(transFile) + "*.resx").Count() > 0)
                    {
                        TranslationDocument resources = null;

                        // Reuses the document DecorateString keeps in session. A freshly loaded
                        // one is not stored in session here.
                        if (HttpContext.Current.Session != null && HttpContext.Current.Session["TranslationDocumentFull"] != null)
                        {
                            resources = HttpContext.Current.Session["TranslationDocumentFull"] as TranslationDocument;
                        }
                        else
                        {
                            resources = new TranslationDocument { Path = transFile };
                            resources.LoadFromResxFiles();
                        }

                        // Must avoid duplicates in translation overview
                        var distinctTranslations = resources.Translations.GroupBy(t => t.Crc32Hash).Select(g => g.First()).ToList();
                        // Only entries stamped with exactly this route string are shown, after
                        // keeping the first entry per hash so each string appears once rather than
                        // once per language.
                        var relevantTranslations = distinctTranslations.Where(d => d.RouteValues == currentRoute).ToList();
                        foreach (Translation trans in relevantTranslations)
                        {
                            var updatedwithHash = new StringBuilder();
                            Translation transl = trans;
                            // Gathers every language entry of the same string (same hash) to build
                            // its attributes and colour.
                            var transLst = resources.Translations.Where(t => t.Crc32Hash == transl.Crc32Hash).ToList();
                            // Fully translated needs every entry Translated with a non-empty
                            // value. Partly translated needs at least one such entry. With three
                            // languages where two are filled and one is not, the link gets the
                            // partly-translated colour, and with none filled it gets the
                            // non-translated colour.
                            bool partlyTranslated = false;
                            bool fullyTranslated = true;
                            foreach (var t in transLst)
                            {
                                // Emits attributes such as de='Speichern'. showDialog reads them
                                // back with attr(languageCode), and the Ok handler rewrites them
                                // after an edit.
                                updatedwithHash.Append(" " + t.LanguageCode + "='" + HttpUtility.HtmlAttributeEncode(t.TranslationValue) + "' ");

                                if (!t.Translated)
                                {
                                    fullyTranslated = false;
                                }
                                else
                                {
                                    if (string.IsNullOrEmpty(t.TranslationValue))
                                    {
                                        fullyTranslated = false;
                                    }
                                    else
                                    {
                                        partlyTranslated = true;
                                    }
                                }
                            }

                            // The number formatted as "0000" (7 becomes "0007") is both the
                            // element id and the assignedNumber argument. Path, key, default value
                            // and global file name are JavaScript-encoded and then
                            // attribute-encoded because they sit in a quoted JS call inside a
                            // single-quoted attribute. HTML tags are stripped from the default
                            // value before encoding. The visible text is "0007 - " plus the
                            // HTML-encoded default value.
                            debugOutput.Append(string.Format("<li><a id='{0}' {7} style=\"color:{8}\" href='javascript:void(0)' onclick='showDialog(\"{0}\", \"{12}\", \"{1}\", \"{2}\", \"{3}\", \"{4}\", \"{5}\", \"{6}\", \"{10}\", \"{11}\")'>{9}</a></li>", trans.AssignedNumber.ToString("0000"), MultilanguageEditorConfiguration.Instance.Languages, HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(trans.Path)), HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(trans.TranslationKey)), HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(Regex.Replace(trans.DefaultValue ?? string.Empty, @"<(.|\n)*?>", string.Empty)))), trans.AssignedNumber.ToString("0000"), MultilanguageEditorConfiguration.Instance.ShowLanguage, updatedwithHash, fullyTranslated ? MultilanguageEditorConfiguration.Instance.StyleForTranslated : (partlyTranslated ? MultilanguageEditorConfiguration.Instance.StyleForPartlyTranslated : MultilanguageEditorConfiguration.Instance.StyleForNonTranslated), trans.AssignedNumber.ToString("0000") + " - " + HttpContext.Current.Server.HtmlEncode(trans.DefaultValue), trans.IsGlobalResource, HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(trans.GlobalResourceFileName)), trans.Crc32Hash));
                        }
                    }

                    debugOutput.Append("</ul></div>");

                    result = debugOutput.ToString();
                }
                catch (Exception e)
                {
                    // Logs the failure and rethrows it, so the view rendering fails rather than
                    // returning partial markup.
                    WebBaseLogger.LogWebBaseException(e);
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns input unchanged when translation mode is off. Otherwise it returns input
        /// prefixed with "^" or "_" and the string's four-digit number, and updates the session
        /// TranslationDocument and its flush flag as a side effect. globalResourceFile empty means
        /// a local resource of viewPath.
        /// </summary>
        public static string DecorateString(string viewPath, string key, string input, string globalResourceFile)
        {
            string result;
            if (MultilanguageEditorConfiguration.Instance == null || MultilanguageEditorConfiguration.Instance.TranslationOn == null || MultilanguageEditorConfiguration.Instance.TranslationOn != "true")
            {
                result = input;
            }
            else
            {
                // Maps each language code to its value from the .resx file. null means the file or
                // key was missing or reading it failed.
                var translatedStrings = new Dictionary<string, string>();
                var languages = MultilanguageEditorConfiguration.Instance.Languages.Split('|');
                // For local resources this is the view's physical path. For global resources it is
                // the site root, whose directory holds App_GlobalResources.
                var pathToResourceFile = HttpContext.Current.Server.MapPath(string.IsNullOrEmpty(globalResourceFile) ? viewPath : "~/");

                // Physical root that is stripped from resource paths to get the root-relative Path
                // stored on each Translation.
                var rootPath = HttpContext.Current.Server.MapPath("~");

                foreach (var lang in languages)
                {
                    // Add null value just in case of exception
                    translatedStrings.Add(lang, null);

                    // The entry for the language is added before the try, so every configured
                    // language has a key even when reading fails. A language listed twice in the
                    // configuration makes that Add throw outside the try.
                    try 
                    {
                        // For viewPath "~/Views/Home/Index.cshtml" and language "de" this gives
                        // ...\Views\Home\App_LocalResources\Index.cshtml.de.resx. For global file
                        // "Shared" it gives <root>\App_GlobalResources\Shared.de.resx, and any
                        // folder part of the global name is dropped.
                        var resourceFile = string.IsNullOrEmpty(globalResourceFile) ? Path.Combine(Path.Combine(Path.GetDirectoryName(pathToResourceFile), "App_LocalResources"), Path.GetFileName(pathToResourceFile) + "." + lang + ".resx") : Path.Combine(Path.Combine(Path.GetDirectoryName(pathToResourceFile), "App_GlobalResources"), Path.GetFileName(globalResourceFile) + "." + lang + ".resx");

                        if (!string.IsNullOrEmpty(resourceFile) && File.Exists(resourceFile))
                        {
                            // The cache is keyed by the full .resx path and lives for the session,
                            // so edits to a file after its first read are not seen in the same
                            // session.
                            if (HttpContext.Current.Session["cachedResourceFiles"] == null)
                            {
                                HttpContext.Current.Session["cachedResourceFiles"] = new Dictionary<string, Dictionary<string, string>>();
                            }

                            if (!((Dictionary<string, Dictionary<string, string>>)HttpContext.Current.Session["cachedResourceFiles"]).ContainsKey(resourceFile))
                            {
                                // Cached only once the whole file is read, so a failed read is retried.
                                var entries = new Dictionary<string, string>();

                                var rs = new ResXResourceReader(resourceFile);
                                var rsenum = rs.GetEnumerator();

                                while (rsenum.MoveNext())
                                {
                                    // Each value is stored as its ToString text. A repeated key
                                    // makes Add throw, which the surrounding catch logs, and that
                                    // language keeps null.
                                    entries.Add(rsenum.Key.ToString(), rsenum.Value.ToString());
                                }

                                rs.Close();
                                ((Dictionary<string, Dictionary<string, string>>)HttpContext.Current.Session["cachedResourceFiles"]).Add(resourceFile, entries);
                            }

                            // A key missing from the file leaves the language's value null, which
                            // later counts as untranslated.
                            if (((Dictionary<string, Dictionary<string, string>>)HttpContext.Current.Session["cachedResourceFiles"])[resourceFile].ContainsKey(key))
                            {
                                translatedStrings[lang] = ((Dictionary<string, Dictionary<string, string>>)HttpContext.Current.Session["cachedResourceFiles"])[resourceFile][key];
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        WebBaseLogger.LogWebBaseException(e);
                    }
                }

                // Set when at least one language has no value. It selects the "^" prefix.
                bool issomeMessageUntranslated = false;
                // Stays 0 when the document has no matching entry, giving the prefix number
                // "0000".
                var translId = 0;

                TranslationDocument resources = null;
                // Loads the document from App_Data only once per session and stores it there. If
                // no files exist, resources stays null and only the prefix is added.
                if (HttpContext.Current != null && HttpContext.Current.Session != null && HttpContext.Current.Session["TranslationDocumentFull"] != null)
                {
                    resources = HttpContext.Current.Session["TranslationDocumentFull"] as TranslationDocument;
                }
                else 
                {
                    var transFile = HttpContext.Current.Server.MapPath("~/App_Data/" + MultilanguageEditorConfiguration.Instance.Filename);
                    if (Directory.Exists(Path.GetDirectoryName(transFile)) && Directory.GetFiles(Path.GetDirectoryName(transFile), Path.GetFileNameWithoutExtension(transFile) + "*.resx").Count() > 0)
                    {
                        resources = new TranslationDocument { Path = transFile };
                        resources.LoadFromResxFiles();
                        HttpContext.Current.Session["TranslationDocumentFull"] = resources;                       
                    }
                }

                var changes = false;
                if (resources != null)
                {
                    // The same path as the .resx file without the language and extension. After
                    // the root is removed it becomes, for example,
                    // \Views\Home\App_LocalResources\Index.cshtml, which is the form compared
                    // against Translation.Path.
                    var parsedViewPath = string.IsNullOrEmpty(globalResourceFile) ? Path.Combine(Path.Combine(Path.GetDirectoryName(pathToResourceFile), "App_LocalResources"), Path.GetFileName(pathToResourceFile)) : Path.Combine(Path.Combine(Path.GetDirectoryName(pathToResourceFile), "App_GlobalResources"), Path.GetFileName(globalResourceFile));

                    // Find cached translation in local document
                    var transDoc = string.IsNullOrEmpty(globalResourceFile) ? resources.Translations.Where(l => l.TranslationKey == key && l.Path == parsedViewPath.Replace(rootPath, string.Empty)).ToList() : resources.Translations.Where(l => l.IsGlobalResource && l.TranslationKey == key && l.GlobalResourceFileName == globalResourceFile && l.Path == parsedViewPath.Replace(rootPath, string.Empty)).ToList();
                    // The number is taken from the first matching entry.
                    if (transDoc.Count > 0)
                    {
                        translId = transDoc[0].AssignedNumber;

                        if (string.IsNullOrEmpty(globalResourceFile))
                        {
                            // Local resources: each language's entry is updated only from this
                            // view's own .resx value.
                            foreach (var lng in translatedStrings)
                            {
                                var translForLanguage = transDoc.Find(p => p.LanguageCode == lng.Key);

                                if (translForLanguage != null)
                                {
                                    if (string.IsNullOrEmpty(translForLanguage.RouteValues))
                                    {
                                        // The route is stamped only while it is empty, so a string
                                        // shown on several routes keeps the first route that
                                        // rendered it. It comes from the session value
                                        // TranslationRouteValues.
                                        translForLanguage.RouteValues = string.Copy(HttpContext.Current.Session["TranslationRouteValues"].ToString());
                                        changes = true;
                                    }

                                    // The default value follows the latest rendered text. A null
                                    // input leaves it unchanged.
                                    if (input != null && translForLanguage.DefaultValue != input)
                                    {
                                        translForLanguage.DefaultValue = string.Copy(input);
                                        changes = true;
                                    }

                                    // An entry already marked Translated is never overwritten by
                                    // the file value. Edits saved through the handler therefore
                                    // take precedence over the .resx contents.
                                    if (!translForLanguage.Translated)
                                    {
                                        if (lng.Value != null)
                                        {
                                            translForLanguage.TranslationValue = lng.Value;
                                            translForLanguage.Translated = true;
                                            changes = true;
                                        }
                                        else
                                        {
                                            issomeMessageUntranslated = true;
                                        }
                                    }
                                }
                            }                     
                        }
                        else
                        {
                            // Global resources: the same key and file can be recorded under
                            // several view paths, so values are shared across them.
                            foreach (var lng in translatedStrings)
                            {
                                // All translated entries for this global file, key and language
                                // under any path.
                                var translationsForLanguage = resources.Translations.Where(l => l.IsGlobalResource && l.TranslationKey == key && l.GlobalResourceFileName == globalResourceFile && l.LanguageCode == lng.Key && l.Translated).ToList();
                                var translForLanguage = transDoc.Find(p => p.LanguageCode == lng.Key);

                                if (translForLanguage != null)
                                {
                                    if (string.IsNullOrEmpty(translForLanguage.RouteValues))
                                    {
                                        translForLanguage.RouteValues = string.Copy(HttpContext.Current.Session["TranslationRouteValues"].ToString());
                                        changes = true;
                                    }

                                    if (input != null && translForLanguage.DefaultValue != input)
                                    {
                                        translForLanguage.DefaultValue = string.Copy(input);
                                        changes = true;
                                    }

                                    if (!translForLanguage.Translated)
                                    {
                                        // Check if it was translated in another view. When using global resources there are dugblicates of translated values, so it puzzles the logic if that message was also translated in another view
                                        translForLanguage.TranslationValue = translationsForLanguage.Count > 0 && translationsForLanguage.Any(a => a.Translated) ? translationsForLanguage.First(a => a.Translated).TranslationValue : (lng.Value ?? string.Empty);
                                        // Translated becomes true when another view had it
                                        // translated or the file supplied a value.
                                        translForLanguage.Translated = translationsForLanguage.Count > 0 && translationsForLanguage.Any(a => a.Translated) ? true : lng.Value != null;
                                        // IsUpdated is copied from any of those entries and is
                                        // false when there are none.
                                        translForLanguage.IsUpdated = translationsForLanguage.Count > 0 && translationsForLanguage.Any(a => a.IsUpdated);

                                        // Parsed as (found elsewhere) ? false : (file value
                                        // missing). The string counts as untranslated only when
                                        // neither source has it.
                                        if (translationsForLanguage.Count > 0 && translationsForLanguage.Any(a => a.Translated) ? false : lng.Value == null)
                                        {
                                            issomeMessageUntranslated = true;
                                        }
                                    }
                                }
                            }                  
                        }
                    }
                }

                // Written back even when nothing changed, so later calls in the session reuse this
                // instance.
                HttpContext.Current.Session["TranslationDocumentFull"] = resources;

                // The flush flag is sticky. Once true it is not reset to false here, and a call
                // without changes only sets it when it is unset or false.
                if (HttpContext.Current.Session["TranslationDocumentFlushNeeded"] == null || !(bool)HttpContext.Current.Session["TranslationDocumentFlushNeeded"])
                {
                    HttpContext.Current.Session["TranslationDocumentFlushNeeded"] = changes;
                }

                // For number 12 and input "Save", this gives "^0012. Save" when a language is
                // missing and "_0012. Save" otherwise. With no document or no match it is always
                // "_0000. ...".
                result = issomeMessageUntranslated ? string.Format("^{0:0000}. {1}", translId, input) : string.Format("_{0:0000}. {1}", translId, input);
            }
            return result;
        }
    }

    /// <summary>
    /// HTTP endpoint the editor dialog posts to. It answers with plain text, and the script treats
    /// only "OK" as success and shows any other reply in an alert.
    /// </summary>
    public class ResourceUpdateHandler : IHttpHandler 
    {
        /// <summary>
        /// Saves one request's translations at a time: each loads, changes and rewrites the files.
        /// </summary>
        private static readonly object UpdateLock = new object();

        /// <summary>
        /// One instance may serve several requests. It keeps no instance state, and the lock is
        /// static.
        /// </summary>
        public bool IsReusable
        {
            get { return true; }
        }

        public void ProcessRequest(HttpContext context)
        {
            try
            {
                // The same on-switch check as the rendering code. When it fails an error text is
                // written and nothing is saved.
                if (MultilanguageEditorConfiguration.Instance == null || MultilanguageEditorConfiguration.Instance.TranslationOn == null || MultilanguageEditorConfiguration.Instance.TranslationOn != "true")
                {
                    context.Response.Write("Error, translation mode is turned off.");
                }
                else
                {
                    if (context.Request["translations"] != null)
                    {
                        try
                        {
                            var serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                            // Deserialization uses the parameterless Translation constructor and
                            // setters, so Crc32Hash, Path and the other fields come from the
                            // posted data as sent rather than being recomputed.
                            var obj = serializer.Deserialize<List<Translation>>(context.Request["translations"]);
                            // Holds the lock while files are loaded, changed and rewritten, so
                            // concurrent saves in this process run one after another.
                            lock (UpdateLock)
                            {
                                UpdateDocument(obj);
                            }

                            context.Response.Write("OK");
                        }
                        catch (Exception)
                        {
                            // Failures while parsing or saving are reported to the page as text
                            // and not rethrown.
                            context.Response.Write("Error saving changes!");
                        }
                    }
                    else
                    {
                        context.Response.Write("Error in parameters");
                    }
                }
            }
            catch (Exception)
            {
                // Writes an error text and then rethrows, so the failure also reaches the normal
                // error handling.
                context.Response.Write("Unknown error when processing request!");
                throw;
            }
        }

        /// <summary>
        /// Works on a fresh document read from the App_Data files, not on the session copy
        /// DecorateString uses. The files are written once after every posted item is applied.
        /// </summary>
        static void UpdateDocument(IEnumerable<Translation> translations)
        {
            var transFile = HttpContext.Current.Server.MapPath("~/App_Data/" + MultilanguageEditorConfiguration.Instance.Filename);

            if (Directory.Exists(Path.GetDirectoryName(transFile)) && Directory.GetFiles(Path.GetDirectoryName(transFile), Path.GetFileNameWithoutExtension(transFile) + "*.resx").Count() > 0)
            {
                var transDoc = new TranslationDocument { Path = transFile };
                transDoc.LoadFromResxFiles();

                foreach (var translationItem in translations)
                {
                    // Every posted item is marked translated and updated first, so items appended
                    // as new entries carry those flags.
                    translationItem.Translated = true;
                    translationItem.IsUpdated = true;

                    Translation transl = translationItem;
                    // Global resources: one edit updates every entry with the same language, file
                    // name and key, whatever view path it was recorded under.
                    if (translationItem.IsGlobalResource)
                    {
                        var transLst = transDoc.Translations.Where(l => l.LanguageCode == transl.LanguageCode && l.IsGlobalResource && l.GlobalResourceFileName == transl.GlobalResourceFileName && l.TranslationKey == transl.TranslationKey).ToList();
                        transLst.ForEach(s =>
                        {
                            s.TranslationValue = transl.TranslationValue;
                            s.Translated = true;
                            s.IsUpdated = true;
                        });
                    }
                    else
                    {
                        // Local resources are matched by language, hash and key.
                        var transLst = transDoc.Translations.Where(l => l.LanguageCode == transl.LanguageCode && l.Crc32Hash == transl.Crc32Hash && l.TranslationKey == transl.TranslationKey).ToList();
                        // For .ascx paths every match is updated.
                        if (translationItem.Path.EndsWith(".ascx"))
                        {
                            transLst.ForEach(s =>
                            {
                                s.TranslationValue = transl.TranslationValue;
                                s.Translated = true;
                                s.IsUpdated = true;
                            });
                        }
                        else
                        {
                            // For other paths at most one match is expected. SingleOrDefault
                            // throws on two or more, which the handler reports as "Error saving
                            // changes!", and then no files are written. With no match the posted
                            // item is added as a new entry.
                            var transItem = transLst.SingleOrDefault();
                            if (transItem != null)
                            {
                                transItem.TranslationValue = translationItem.TranslationValue;
                                transItem.Translated = true;
                                transItem.IsUpdated = true;
                            }
                            else
                            {
                                transDoc.Translations.Add(translationItem);
                            }
                        }
                    }
                }

                transDoc.FlushToResxFiles();
            }
            else
            {
                // Create new resource file
                var newTransDoc = new TranslationDocument { Translations = new List<Translation>(), Path = transFile };
                // With no existing files the new document holds exactly the posted items.
                newTransDoc.Translations.AddRange(translations);
                newTransDoc.FlushToResxFiles();
            }
        }
    }

    /// <summary>
    /// One string in one language. It is Serializable so it can be kept in session state that
    /// serializes its contents.
    /// </summary>
    [Serializable]
    public class Translation
    {
        /// <summary>
        /// The hash is built only from Path and TranslationKey, so every language entry of one
        /// string shares the same Crc32Hash.
        /// </summary>
        public Translation(int assignedNumber, string laguageCode, string path, string translationKey, string translationValue, bool translated, bool isUpdated, string defaultValue, bool isGlobalResource, string globalResourceFileName, string routeValues)
        {
            AssignedNumber = assignedNumber;
            LanguageCode = laguageCode;
            Path = path;
            TranslationKey = translationKey;
            TranslationValue = translationValue;
            Translated = translated;
            IsUpdated = isUpdated;
            DefaultValue = defaultValue;
            IsGlobalResource = isGlobalResource;
            GlobalResourceFileName = globalResourceFileName;
            RouteValues = routeValues;

            var hashString = new TranslationHashSource<string, string>(Path, TranslationKey);
            var serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            var payload = serializer.Serialize(hashString);
            var data = TranslationDocument.StrToByteArray(payload);
            var crc32 = new Crc32();

            // The key pair is serialized to JSON and turned into bytes, and each CRC byte is
            // written as two lowercase hex digits. For example, bytes 0x0A and 0xFF give "0aff".
            Crc32Hash = crc32.ComputeHash(data).Aggregate(string.Empty, (current, b) => current + b.ToString("x2").ToLower());
        }

        /// <summary>
        /// Leaves every property at its default, including a null Crc32Hash. ProcessRequest uses it
        /// through JavaScriptSerializer, which fills the properties from the posted JSON.
        /// </summary>
        public Translation()
        { 
        }

        /// <summary>
        /// Shown in the page as four digits, e.g. 7 as "0007".
        /// </summary>
        public int AssignedNumber { get; set; }

        public string LanguageCode { get; set; }

        /// <summary>
        /// Root-relative resource path without language and extension, compared in DecorateString
        /// against the path derived from the view or global file.
        /// </summary>
        public string Path { get; set; }

        public string TranslationKey { get; set; }

        public string TranslationValue { get; set; }

        /// <summary>
        /// True once a value was taken from a .resx file or saved through the editor. An empty
        /// TranslationValue still counts as not translated in the overview colour.
        /// </summary>
        public bool Translated { get; set; }

        public bool IsUpdated { get; set; }

        public string DefaultValue { get; set; }

        public bool IsGlobalResource { get; set; }

        public string GlobalResourceFileName { get; set; }

        /// <summary>
        /// Compared as an exact string with the route that UntraslatedResources builds, such as
        /// "Home|Index".
        /// </summary>
        public string RouteValues { get; set; }

        /// <summary>
        /// Lowercase hex string from the constructor, or whatever value was posted by the editor.
        /// It groups the language entries of one string.
        /// </summary>
        public string Crc32Hash { get; set; }
    }
}
