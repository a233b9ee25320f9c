using System;
using System.IO;
using System.Net;
using System.Web;
using Selmevik.Web.Base.Minifiers.Common;

namespace Selmevik.Web.Base.Minifiers.UI
{
    /// <summary>
    /// Helper class to download webpages. It sends the default network credentials of the
    /// current process with each request.
    /// </summary>
    public class Download
    {
        /// <summary>
        /// Downloads a webpages HTML
        /// </summary>
        /// <param name="url">The URL of an auto-generated webpage</param>
        /// <returns>The page's HTML or null on error</returns>
        public static string DownloadWebPage(Uri url)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                // Requesting gzip works together with AutomaticDecompression, so ReadToEnd returns
                // decoded text.
                request.Headers[HttpRequestHeader.AcceptEncoding] = "gzip";
                request.Headers[HttpRequestHeader.AcceptLanguage] = "en-us";
                // The request authenticates as the account running the current process.
                request.Credentials = CredentialCache.DefaultNetworkCredentials;
                request.AutomaticDecompression = DecompressionMethods.GZip;

                using (WebResponse response = request.GetResponse())
                using (StreamReader stream = new StreamReader(response.GetResponseStream()))
                {
                    return stream.ReadToEnd();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Downloads a webpages HTML
        /// </summary>
        /// <param name="url">The URL of an auto-generated webpage</param>
        /// <returns>The page's HTML or null on error</returns>
        public static string DownloadWebPage(string url)
        {
            // Building the Uri happens outside the try, so a null or malformed string throws here
            // instead of returning null.
            return DownloadWebPage(new Uri(url));
        }
    }
}
