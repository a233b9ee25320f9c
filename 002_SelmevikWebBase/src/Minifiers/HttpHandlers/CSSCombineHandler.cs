using NUglify;

namespace Selmevik.Web.Base.Minifiers.HttpHandlers
{
    /// <summary>
    /// Combines and minifies stylesheets; registered at css.axd. Paths are resolved inside the
    /// theme folder given by the application setting "cssMinifierRootFolder" (see CSSManager).
    /// </summary>
    public class CSSCombineHandler : CombineHandlerBase
    {
        protected override string HandlerPrefix
        {
            get { return "CSSCombineHandler"; }
        }

        protected override string HandlerContentType
        {
            get { return "text/css"; }
        }

        protected override string HandlerAllowedFileType
        {
            get { return ".css"; }
        }

        protected override string HandlerGlobalSettingKey
        {
            get { return "cssMinifierRootFolder"; }
        }

        protected override string MinifyFile(string fileContents)
        {
            var result = Uglify.Css(fileContents);
            return result.HasErrors ? fileContents : result.Code;
        }
    }
}
