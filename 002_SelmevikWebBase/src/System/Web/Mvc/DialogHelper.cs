/*
 * Returns hidden popup markup as strings for client script to show: a notification box with a
 * close link, and a progress box without one. Arguments are placed into the markup by
 * string.Format with no encoding, so title and message may carry HTML.
 */
using System.Web.Mvc;

namespace System.Web.Mvc
{
    public static class DialogHelper
    {
        public static string NotificationDialog(this HtmlHelper helper, string title, string message, string closeIcon, string dialogIcon)
        {
            string html =
                string.Format(
                    "<div id=\"notification\" class=\"notification\" style=\"display:none;z-index:1100;\"><a class=\"close-btn\" id=\"notification-close\" href=\"javascript:void(0)\"><img src=\"{2}\" width=\"16\" height=\"16\" alt=\"Close\" title=\"Close\"/></a><h4 ><img class=\"inline-icon-24\" src=\"{3}\" width=\"24\" height=\"24\" alt=\"Information\"/> <span id=\"notification-title\">{0}</span></h4><p id=\"notification-message\">{1}</p></div>", title, message, closeIcon, dialogIcon);

            return html;
        }

        /// <summary>
        /// Reuses the notification-title and notification-message ids, so a page holding both
        /// dialogs has those ids twice.
        /// </summary>
        public static string ProgressDialog(this HtmlHelper helper, string title, string message, string dialogIcon)
        {
            string html =
                string.Format(
                    "<div id=\"progress\" class=\"notification\" style=\"display:none\"><h4><img class=\"inline-icon-24\" src=\"{2}\" width=\"24\" height=\"24\" alt=\"Information\"/> <span id=\"notification-title\">{0}</span></h4><p id=\"notification-message\">{1}</p></div>", title, message, dialogIcon);

            return html;
        }
    }
}
