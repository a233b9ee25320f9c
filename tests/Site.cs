using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Linq;
using System.Text.RegularExpressions;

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
            : this(Address)
        {
        }

        public Site(Uri address)
        {
            this.client = new HttpClient(new HttpClientHandler { CookieContainer = this.Cookies, AllowAutoRedirect = false, AutomaticDecompression = DecompressionMethods.None })
            {
                BaseAddress = address,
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

        /// <summary>
        /// Requests a page that needs sign-in, signs in at the issuer it is sent to and posts the
        /// issuer's answer back to the site, as a browser does; returns the issuer's answer to the
        /// password, or the site's last response once signed in.
        /// </summary>
        public HttpResponseMessage SignIn(string path, string user, string password)
        {
            var issuer = this.Get(path).Headers.Location;
            var form = Fields(this.Send(new HttpRequestMessage(HttpMethod.Get, issuer)));
            form["username"] = user;
            form["password"] = password;
            var answer = this.Send(new HttpRequestMessage(HttpMethod.Post, new Uri(issuer, "/SignIn")) { Content = new FormUrlEncodedContent(form) });
            if (answer.StatusCode != HttpStatusCode.OK)
            {
                return answer;
            }

            var claims = answer.Content.ReadAsStringAsync().Result;
            var target = WebUtility.HtmlDecode(Regex.Match(claims, "<form method=\"post\" action=\"([^\"]+)\"").Groups[1].Value);
            return this.Follow(this.Send(new HttpRequestMessage(HttpMethod.Post, target) { Content = new FormUrlEncodedContent(Fields(answer)) }));
        }

        /// <summary>The hidden fields of the page's form.</summary>
        public static System.Collections.Generic.Dictionary<string, string> Fields(HttpResponseMessage page)
        {
            return Regex.Matches(page.Content.ReadAsStringAsync().Result, "<input type=\"hidden\" name=\"([^\"]+)\" value=\"([^\"]*)\"")
                .Cast<Match>().ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
        }

        /// <summary>The anti-forgery token of the page's form.</summary>
        public static string Token(string page)
        {
            return Regex.Match(page, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
        }

        public string Page(string path)
        {
            return this.Follow(this.Get(path)).Content.ReadAsStringAsync().Result;
        }
    }
}
