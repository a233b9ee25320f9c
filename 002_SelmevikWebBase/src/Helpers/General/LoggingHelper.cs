/*
 * Gathers request details for logging an unhandled MVC exception: the URL, client address,
 * referrer and user agent, plus the posted form when the request has form fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace Selmevik.Web.Base.Helpers.General
{
    public class LoggingHelper
    {
        public static Dictionary<string, object> CreateAuditLogDetails(ExceptionContext filterContext)
        {
            Dictionary<string, object> dataDict = new Dictionary<string, object>();

            dataDict.Add("url", filterContext.HttpContext.Request.Url.OriginalString);
            dataDict.Add("ip", filterContext.HttpContext.Request.UserHostAddress);
            // Stored as the Uri object, which is null when the request sent no referrer.
            dataDict.Add("referrer", filterContext.HttpContext.Request.UrlReferrer);
            dataDict.Add("user agent", filterContext.HttpContext.Request.UserAgent);

            if (filterContext.HttpContext.Request.Form != null && filterContext.HttpContext.Request.Form.Count > 0)
            {
                // Null keys are skipped because ToDictionary rejects null keys. Any field whose
                // name contains "password" in any case, such as "NewPassword", is stored as "***"
                // in place of its value.
                Dictionary<string, string> formData = filterContext.HttpContext.Request.Form.AllKeys.Where(k => k != null).ToDictionary(key => key, key => key.IndexOf("password", StringComparison.OrdinalIgnoreCase) >= 0 ? "***" : filterContext.HttpContext.Request.Form[key].ToString());
                dataDict.Add("form data", formData);
            }

            return dataDict;
        }
    }
}
