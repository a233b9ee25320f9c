using System;
using System.IO;
using System.Net;
using System.Net.Http;

namespace Selmevik.Tests
{
    /// <summary>
    /// A browser session against the site that start.sh runs: it keeps cookies and follows
    /// redirects only when asked.
    /// </summary>
    public class Site
    {
        public static readonly Uri Address = new Uri("http://127.0.0.1:8400/");

        /// <summary>The deployed site's folder (web/ of this checkout).</summary>
        public static readonly string Folder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../web"));

        public readonly CookieContainer Cookies = new CookieContainer();

        private readonly HttpClient client;

        public Site()
        {
            this.client = new HttpClient(new HttpClientHandler { CookieContainer = this.Cookies, AllowAutoRedirect = false, AutomaticDecompression = DecompressionMethods.None })
            {
                BaseAddress = Address,
                Timeout = TimeSpan.FromSeconds(120)
            };
        }

        public HttpResponseMessage Send(HttpRequestMessage request)
        {
            return this.client.SendAsync(request).Result;
        }

        public HttpResponseMessage Get(string path)
        {
            return this.Send(new HttpRequestMessage(HttpMethod.Get, path));
        }

        /// <summary>Follows at most five redirects and returns the last response.</summary>
        public HttpResponseMessage Follow(HttpResponseMessage response)
        {
            for (var i = 0; i < 5 && (int)response.StatusCode / 100 == 3; i++)
            {
                response = this.Send(new HttpRequestMessage(HttpMethod.Get, response.Headers.Location));
            }

            return response;
        }

        public string Page(string path)
        {
            return this.Follow(this.Get(path)).Content.ReadAsStringAsync().Result;
        }
    }
}
