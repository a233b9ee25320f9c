/*
 * Replaces a null string with an empty one; other strings pass through unchanged.
 */
namespace Selmevik.Web.Base.Minifiers.Common
{
    public static class Strings
    {
        public static string MakeNotNull(string s)
        {
            return s ?? string.Empty;
        }
    }
}
