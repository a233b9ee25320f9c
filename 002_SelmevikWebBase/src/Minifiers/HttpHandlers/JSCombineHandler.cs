using NUglify;

namespace Selmevik.Web.Base.Minifiers.HttpHandlers
{
    /// <summary>
    /// Combines and minifies scripts; registered at js.axd. Script paths arrive as resolved URLs
    /// (see ScriptManager), so there is no theme folder.
    /// </summary>
    public class JSCombineHandler : CombineHandlerBase
    {
        protected override string HandlerPrefix
        {
            get { return "JSCombineHandler"; }
        }

        protected override string HandlerContentType
        {
            get { return "text/javascript"; }
        }

        protected override string HandlerAllowedFileType
        {
            get { return ".js"; }
        }

        protected override string HandlerGlobalSettingKey
        {
            get { return null; }
        }

        /// <summary>
        /// Minified scripts end without a semicolon, so each file starts on a new line after one;
        /// otherwise "var x=f()" followed by "(function(){...})()" would call the result of f().
        /// </summary>
        protected override string HandlerFileSeperator
        {
            get { return "\r\n;\r\n"; }
        }

        protected override string MinifyFile(string fileContents)
        {
            var result = Uglify.Js(fileContents);
            return result.HasErrors ? fileContents : result.Code;
        }
    }
}
