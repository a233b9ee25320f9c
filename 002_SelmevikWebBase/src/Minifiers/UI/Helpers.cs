using System.Globalization;
using System.IO;
using System.Web.UI;

namespace Selmevik.Web.Base.Minifiers.UI
{
    public static class Helpers
    {
        /// <summary>
        /// Renders a control and its children to an HTML string.
        /// </summary>
        public static string RenderControl(Control control)
        {
            using (var stringWriter = new StringWriter(CultureInfo.InvariantCulture))
            using (var writer = new HtmlTextWriter(stringWriter))
            {
                control.RenderControl(writer);
                writer.Flush();
                return stringWriter.ToString();
            }
        }
    }
}
