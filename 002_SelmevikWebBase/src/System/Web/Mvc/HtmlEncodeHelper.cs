using System;
using System.Web;
using System.Web.Mvc;

namespace System.Web.Mvc
{
    /// <summary>
    /// Html Encode/Decode Helper
    /// </summary>
    public static class HtmlEncodeHelper
    {
        /// <summary>
        /// Encode HTML special characters into HTML entities.
        /// </summary>
        public static String Encode(this HtmlHelper htmlhelper, String text)
        {
            // Characters such as < > & and quotes become entities, e.g. "a<b" gives "a&lt;b".
            return HttpUtility.HtmlEncode(text);
        }

        /// <summary>
        /// Decodes HTML encoded string.
        /// </summary>
        public static String Decode(this HtmlHelper htmlhelper,String text)
        {
            return HttpUtility.HtmlDecode(text);
        }
        
        /// <summary>
        /// Encodes a string for HTML transmission using the UTF-8 encoding scheme.
        /// </summary>
        public static String UrlEncode(this HtmlHelper htmlhelper, String text)
        {
            // Uses UTF-8 and turns spaces into '+', e.g. "a b&c" gives "a+b%26c".
            return HttpUtility.UrlEncode(text);
        }

        /// <summary>
        /// Decodes a string that was encoded for HTML transmission.
        /// </summary>
        public static String UrlDecode(this HtmlHelper htmlhelper, String text)
        {
            // Turns '+' back into a space, so it pairs with UrlEncode.
            return HttpUtility.UrlDecode(text);
        }
        
        #region Controler extensions.

        /// <summary>
        /// Encode HTML special characters into HTML entities.
        /// </summary>
        public static String Encode(this Controller controller, String text)
        {
            return HttpUtility.HtmlEncode(text);
        }

        /// <summary>
        /// Decodes HTML encoded string.
        /// </summary>
        public static String Decode(this Controller controller,String text)
        {
            return HttpUtility.HtmlDecode(text);
        }
        
        /// <summary>
        /// Encodes a string for HTML transmission using the UTF-8 encoding scheme.
        /// </summary>
        public static String UrlEncode(this Controller controller, String text)
        {
            return HttpUtility.UrlEncode(text);
        }

        /// <summary>
        /// Decodes a string that was encoded for HTML transmission.
        /// </summary>
        public static String UrlDecode(this Controller controller, String text)
        {
            return HttpUtility.UrlDecode(text);
        }

        #endregion
    }
}
