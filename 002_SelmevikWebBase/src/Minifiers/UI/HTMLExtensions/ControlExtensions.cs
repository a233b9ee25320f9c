/*
 * Overloads of HtmlHelper.TextBox that take a CSS class as a plain argument and return the
 * rendered markup as a string rather than an MvcHtmlString.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using System.Web.Mvc.Html;

namespace Selmevik.Web.Base.Minifiers.UI.HTMLExtensions
{
    public static class ControlExtensions
    {
        public static string TextBox(this HtmlHelper helper, string name, object value, string className)
        {
            return helper.TextBox(name, value, new { @class = className }).ToString();
        }

        public static string TextBox(this HtmlHelper helper, string name, object value, string className, object htmlAttributes)
        {
            IDictionary<string, object> dict = new System.Web.Routing.RouteValueDictionary(htmlAttributes);
            // The className argument overwrites any "class" key in htmlAttributes, e.g. new {
            // @class = "a", id = "x" } with "b" renders class "b" and id "x".
            dict["class"] = className;
            return helper.TextBox(name, value, dict).ToString();

        }
    }
}
