/*
 * Keeps resx translation files under App_Data in step with an in-session translation document.
 * Before an action, when translation is on, a session lock records the area|controller|action
 * route of the request that takes it; then, if no matching resx file exists, a TranslationDocument
 * is generated for the configured languages. After the result, the lock is released when the
 * finishing route matches the recorded one. A full document left in session is flushed to the resx
 * files if flagged and not missing any entry already on disk, and is then removed. The session
 * keys named below carry this state between the two calls.
 */
using Selmevik.Web.Base.MultilanguageEditor;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Mvc;
using System.Web.UI;

namespace Selmevik.Web.Base.ActionFilters
{
    public class TranslationHelperAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
        
            // bool.Parse accepts only "true" or "false", in any case and with surrounding spaces,
            // and throws on anything else.
            if (MultilanguageEditorConfiguration.Instance != null && MultilanguageEditorConfiguration.Instance.TranslationOn != null && bool.Parse(MultilanguageEditorConfiguration.Instance.TranslationOn))
            {
                // While the lock is true, later requests leave TranslationRouteValues alone, so it
                // keeps the route of the request that took the lock until that route's result
                // runs.
                if (filterContext.HttpContext.Session["TranslationLock"] == null || !(bool)filterContext.HttpContext.Session["TranslationLock"])
                {
                    filterContext.HttpContext.Session["TranslationLock"] = true;

                    string routeString = string.Empty;

                    if (filterContext.RouteData.DataTokens.ContainsKey("area"))
                    {
                        // Example: area Admin, controller Home and action Index build
                        // "Admin|Home|Index|", which is trimmed to "Admin|Home|Index"; without an
                        // area the result is "Home|Index".
                        routeString += filterContext.RouteData.DataTokens["area"] + "|";
                    }
                    if (filterContext.RouteData.Values.Any(k => k.Key.ToLower() == "controller"))
                    {
                        routeString += filterContext.RouteData.Values["controller"] + "|";
                    }

                    if (filterContext.RouteData.Values.Any(k => k.Key.ToLower() == "action"))
                    {
                        routeString += filterContext.RouteData.Values["action"] + "|";
                    }

                    filterContext.HttpContext.Session["TranslationRouteValues"] = routeString.Trim(new char[] { '|' });
                }
            }
            
            
            // This check runs even when translation is off: if App_Data holds any file matching
            // the configured name plus "*.resx", e.g. "Texts*.resx" for Texts.resx, generation is
            // skipped.
            var resxPath = filterContext.HttpContext.Server.MapPath("~/App_Data/" + MultilanguageEditorConfiguration.Instance.Filename);
            
            if (Directory.Exists(Path.GetDirectoryName(resxPath)) && Directory.GetFiles(Path.GetDirectoryName(resxPath), Path.GetFileNameWithoutExtension(resxPath) + "*.resx").Count() > 0)
            {
                base.OnActionExecuting(filterContext);
                return;
            }

            string root = filterContext.HttpContext.Server.MapPath("~");
            string path = filterContext.HttpContext.Server.MapPath("~/App_Data/" + MultilanguageEditorConfiguration.Instance.Filename);
            // Languages is pipe-separated, so "en|de" yields two codes.
            string[] languages = MultilanguageEditorConfiguration.Instance.Languages.Split(new char[] { '|' });
      
            TranslationDocument translationDocLocal = new TranslationDocument() { Path = path, Translations = new List<Translation>() };

            translationDocLocal.GenerateTranslationDocument(root, languages);
        
            base.OnActionExecuting(filterContext);
        }

        public override void OnResultExecuted(ResultExecutedContext filterContext)
        {          
            if (MultilanguageEditorConfiguration.Instance != null && MultilanguageEditorConfiguration.Instance.TranslationOn != null && bool.Parse(MultilanguageEditorConfiguration.Instance.TranslationOn))
            {
                string routeString = string.Empty;
                if (filterContext.RouteData.DataTokens.ContainsKey("area"))
                {
                    routeString += filterContext.RouteData.DataTokens["area"] + "|";
                }
                if (filterContext.RouteData.Values.Any(k => k.Key.ToLower() == "controller"))
                {
                    routeString += filterContext.RouteData.Values["controller"] + "|";
                }

                if (filterContext.RouteData.Values.Any(k => k.Key.ToLower() == "action"))
                {
                    routeString += filterContext.RouteData.Values["action"] + "|";
                }

                // The route is rebuilt exactly as in OnActionExecuting, so only the request
                // matching the recorded route releases the lock.
                if (filterContext.HttpContext.Session["TranslationRouteValues"].ToString() == routeString.Trim(new char[] { '|' }))
                {
                    filterContext.HttpContext.Session["TranslationLock"] = false;
                }

                if (filterContext.HttpContext.Session["TranslationDocumentFull"] != null)
                {
                    var resxPath = filterContext.HttpContext.Server.MapPath("~/App_Data/" + MultilanguageEditorConfiguration.Instance.Filename);
                    TranslationDocument documentFromResxFile = new TranslationDocument() { Path = resxPath };
                    documentFromResxFile.LoadFromResxFiles();

                    TranslationDocument updatedDocument = filterContext.HttpContext.Session["TranslationDocumentFull"] as TranslationDocument;

                    // Writing happens only if every entry on disk, matched by path, key, language
                    // and global flag, also exists in the session copy, so that copy holds at
                    // least what the files hold; otherwise it is dropped unwritten.
                    if (documentFromResxFile == null || documentFromResxFile.Translations.All(item => updatedDocument.Translations.Exists(existingItem => existingItem.Path == item.Path && existingItem.TranslationKey == item.TranslationKey && existingItem.LanguageCode == item.LanguageCode && existingItem.IsGlobalResource == item.IsGlobalResource)))
                    {
                        if (filterContext.HttpContext.Session["TranslationDocumentFlushNeeded"] != null && (bool)filterContext.HttpContext.Session["TranslationDocumentFlushNeeded"])
                        {
                            // Points the write at the configured App_Data file, whatever path the
                            // session copy carried.
                            updatedDocument.Path = resxPath;
                            updatedDocument.FlushToResxFiles();
                            filterContext.HttpContext.Session["TranslationDocumentFlushNeeded"] = false;
                        }
                    }

                    // Cleared whether or not it was written, so each session copy is considered
                    // only once.
                    filterContext.HttpContext.Session["TranslationDocumentFull"] = null;
                }
            }

            base.OnResultExecuted(filterContext);
        }
    }
}
