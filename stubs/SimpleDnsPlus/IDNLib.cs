// Stand-in for Simple DNS Plus' IDNLib: converts domain names between Unicode and their
// ASCII (punycode) form.
using System.Globalization;

namespace SimpleDnsPlus
{
    public static class IDNLib
    {
        /// <summary>
        /// "bücher.example" becomes "xn--bcher-kva.example"; ASCII labels stay as they are.
        /// </summary>
        public static string Encode(string s)
        {
            return new IdnMapping().GetAscii(s);
        }

        public static string Decode(string s)
        {
            return new IdnMapping().GetUnicode(s);
        }
    }
}
