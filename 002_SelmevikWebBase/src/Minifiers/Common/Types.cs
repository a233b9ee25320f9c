/*
 * Each converter turns the value into text with the invariant culture and parses it with TryParse,
 * so a decimal comma or a local date format is not read as such. A value that is already a bool or
 * DateTime is returned without parsing.
 */
using System;
using System.Globalization;

namespace Selmevik.Web.Base.Minifiers.Common
{
    /// <summary>
    /// Lenient conversions of setting and query string values; a value that cannot be converted
    /// gives the default.
    /// </summary>
    public static class Types
    {
        public static bool ToBoolean(object value)
        {
            return ToBoolean(value, false);
        }

        /// <summary>
        /// Accepts a bool, "true"/"false" in any case, or a number (non-zero is true), so the
        /// handler's "m=1" reads as true.
        /// </summary>
        public static bool ToBoolean(object value, bool defaultValue)
        {
            if (value is bool)
            {
                return (bool)value;
            }

            // A null value becomes an empty string here and so gives the default.
            var text = Convert.ToString(value, CultureInfo.InvariantCulture);
            if (string.IsNullOrEmpty(text))
            {
                return defaultValue;
            }

            bool result;
            if (bool.TryParse(text.Trim(), out result))
            {
                return result;
            }

            decimal number;
            // NumberStyles.Number accepts surrounding white space, a sign and thousands
            // separators, so "-1" and "1,000" read as true, "0.00" as false, and "yes" gives the
            // default.
            return decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out number) ? number != 0 : defaultValue;
        }

        public static int ToInt(object value)
        {
            return ToInt(value, 0);
        }

        public static int ToInt(object value, int defaultValue)
        {
            int result;
            // NumberStyles.Integer allows no decimal point or thousands separators, so "1.0" and
            // "1,000" give the default, as does any number outside the int range.
            return int.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        public static decimal ToDecimal(object value, decimal defaultValue)
        {
            decimal result;
            return decimal.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Number, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        public static DateTime? ToDate(object value, DateTime defaultValue)
        {
            if (value is DateTime)
            {
                return (DateTime)value;
            }

            DateTime result;
            // The result is never null here, because a value that cannot be parsed gives
            // defaultValue.
            return DateTime.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.None, out result) ? result : defaultValue;
        }
    }
}
