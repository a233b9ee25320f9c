// Stand-in for Microsoft.JScript's GlobalObject: JScript's global functions that the project calls.
using System;
using System.Globalization;
using System.Text;

namespace Microsoft.JScript
{
    public class GlobalObject
    {
        /// <summary>
        /// JScript's unescape: "%uXXXX" becomes that UTF-16 unit and "%XX" that Latin-1 character;
        /// any other '%' is kept as it is. Unlike Uri.UnescapeDataString, "%XX" is not read as UTF-8.
        /// </summary>
        public static string unescape(object @string)
        {
            var text = Convert.ToString(@string, CultureInfo.InvariantCulture);
            var result = new StringBuilder(text.Length);
            for (var i = 0; i < text.Length; i++)
            {
                int code;
                if (text[i] == '%' && i + 5 < text.Length && text[i + 1] == 'u' && IsHex(text, i + 2, 4, out code))
                {
                    result.Append((char)code);
                    i += 5;
                }
                else if (text[i] == '%' && i + 2 < text.Length && IsHex(text, i + 1, 2, out code))
                {
                    result.Append((char)code);
                    i += 2;
                }
                else
                {
                    result.Append(text[i]);
                }
            }

            return result.ToString();
        }

        private static bool IsHex(string text, int start, int length, out int value)
        {
            return int.TryParse(text.Substring(start, length), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value);
        }
    }
}
