/*
 * Produces random integers, letter strings, simple passwords and dotted four-number strings from a
 * cryptographic generator. Every value comes through NextInt, which returns a number from min up
 * to but excluding max. Each RandomNumber and RandomString call creates and disposes its own
 * generator.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace Selmevik.Web.Plugin.HCP.Provisioning.Helpers
{
    public class RandomHelper
    {
        public static int RandomNumber(int min, int max)
        {
            using (RNGCryptoServiceProvider provider = new RNGCryptoServiceProvider())
            {
                return NextInt(provider, min, max);
            }
        }

        public static string RandomString(int size, bool lowerCase)
        {
            StringBuilder builder = new StringBuilder();
            using (RNGCryptoServiceProvider provider = new RNGCryptoServiceProvider())
            {
                for (int i = 0; i < size; i++)
                {
                    // 65 is 'A' in ASCII, so the 26 possible offsets give uppercase A to Z.
                    char ch = Convert.ToChar(65 + NextInt(provider, 0, 26));
                    builder.Append(ch);
                }
            }
            if (lowerCase)
                return builder.ToString().ToLower();
            return builder.ToString();
        }

        /// <summary>
        /// Two lowercase letters and a four-digit number, then length - 6 uppercase letters; any
        /// length of six or less yields six characters.
        /// </summary>
        public static string GeneratePassword(int length)
        {
            StringBuilder password = new StringBuilder();

            password.Append(RandomHelper.RandomString(2, true));
            password.Append(RandomHelper.RandomNumber(1000, 9999).ToString());
            if (length > 6)
                password.Append(RandomHelper.RandomString(length - 6, false));

            return password.ToString();
        }

        public static string GenerateIPAddress()
        {
            StringBuilder ipAddress = new StringBuilder();

            // We generate an IP address
            for (var i = 0; i < 4; i++)
            {
                ipAddress.Append(RandomNumber(0, 255));
                ipAddress.Append('.');
            }

            // Trim drops the dot appended after the fourth number.
            return ipAddress.ToString().Trim('.');
        }

        /// <summary>
        /// Draws at or above limit, the largest multiple of range that fits in a uint, are retried
        /// so each remainder is equally likely. For 0 and 26: 4294967295 % 26 = 21, so limit =
        /// 4294967274 = 26 × 165191049.
        /// </summary>
        private static int NextInt(RandomNumberGenerator provider, int min, int max)
        {
            if (min > max)
                throw new ArgumentOutOfRangeException("min");
            if (min == max)
                return min;

            uint range = (uint)((long)max - min);
            uint limit = uint.MaxValue - uint.MaxValue % range;
            byte[] bytes = new byte[4];
            uint value;
            do
            {
                provider.GetBytes(bytes);
                value = BitConverter.ToUInt32(bytes, 0);
            } while (value >= limit);

            return (int)(min + value % range);
        }
    }
}
