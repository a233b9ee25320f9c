/*
 * Converts domain names with the SimpleDnsPlus IDNLib library, returning the input unchanged when
 * it is empty or the library throws. Encode and Decode share no state and can be called in any
 * order.
 */
using System;

namespace Selmevik.Web.Plugin.HCP.Provisioning 
{
    public class IDNConverter
    {
        public static string Encode(string stringToEncode)
        {
            string tmpString = string.Copy(stringToEncode);
            if (!string.IsNullOrEmpty(tmpString))
            {
                try
                {
                    // Any exception is swallowed, so tmpString keeps the copied input and the
                    // caller gets the original string back.
                    tmpString = string.Copy(SimpleDnsPlus.IDNLib.Encode(stringToEncode));
                }
                catch (Exception)
                {
                }
            }

            return tmpString;
        }

        public static string Decode(string stringToDecode)
        {
            string tmpString = string.Copy(stringToDecode);
            if (!string.IsNullOrEmpty(tmpString))
            {
                try
                {
                    // As in Encode, a failed decode returns the input unchanged.
                    tmpString = string.Copy(SimpleDnsPlus.IDNLib.Decode(stringToDecode));
                }
                catch (Exception)
                {
                }
            }

            return tmpString;
        }

    }
}
