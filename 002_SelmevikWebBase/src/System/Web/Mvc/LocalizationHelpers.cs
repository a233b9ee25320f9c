using System.Resources;
using Selmevik.Web.Base.MultilanguageEditor;

namespace System.Web.Mvc
{
    /// <summary>
    /// Reads strings from the App_GlobalResources and App_LocalResources .resx files. Found strings
    /// go through ResourceStringDecorator, so the multilanguage editor can mark them when
    /// translation is on; otherwise they are returned as they are.
    /// </summary>
    public static class LocalizationHelpers
    {
        /// <summary>
        /// key is "&lt;resource class&gt;, &lt;resource key&gt;", e.g. "MenuRender, Home" for
        /// App_GlobalResources/MenuRender.resx. Returns null when the class or the key does not exist.
        /// </summary>
        public static string GlobalResource(string key)
        {
            var parts = key.Split(new[] { ',' }, 2);
            if (parts.Length < 2)
            {
                return null;
            }

            var classKey = parts[0].Trim();
            var resourceKey = parts[1].Trim();
            string value;
            try
            {
                value = HttpContext.GetGlobalResourceObject(classKey, resourceKey) as string;
            }
            catch (MissingManifestResourceException)
            {
                return null;
            }

            return value == null ? null : ResourceStringDecorator.DecorateString(null, resourceKey, value, classKey);
        }

        /// <summary>
        /// Returns the string with the given key from the local resources of a view of this
        /// controller (App_LocalResources/&lt;view file&gt;.resx next to the view the view engines
        /// find for viewName), or null when the view or the key does not exist.
        /// </summary>
        public static string LocalResource(this Controller controller, string viewName, string key)
        {
            var result = ViewEngines.Engines.FindView(controller.ControllerContext, viewName, null);
            var view = result.View as BuildManagerCompiledView;
            if (view == null)
            {
                return null;
            }

            result.ViewEngine.ReleaseView(controller.ControllerContext, result.View);
            string value;
            try
            {
                value = HttpContext.GetLocalResourceObject(VirtualPathUtility.ToAbsolute(view.ViewPath), key) as string;
            }
            catch (MissingManifestResourceException)
            {
                return null;
            }

            return value == null ? null : ResourceStringDecorator.DecorateString(view.ViewPath, key, value, null);
        }
    }
}
