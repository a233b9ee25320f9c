// Stand-in for the sign-in server (the WS-Federation identity provider) and the authorization
// server, on one HTTP listener over the data file's users:
//   GET  /SignIn?wa=wsignin1.0&wtrealm=..&wctx=..[&wreply=..]  200, a form for user name and password
//   POST /SignIn (that form)  wrong password: 401 with the form and a message; right: 200, a page
//        whose script posts wa=wsignin1.0, wresult=<claims>..</claims> and wctx to wreply (else wtrealm)
//   GET  /SignIn?wa=wsignout1.0[&wreply=..]  302 to wreply (200 without one); no session is kept here
//   GET  /Authorize?user=..&operations=a,b&account=..  (or &scope=..)  200, "true", or "false" and a
//        line with the reason
//   POST /Invoices/Pay?id=..  marks the invoice paid: 200, or 404 for an unknown invoice
namespace Backend
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;
    using System.Threading;
    using System.Web;
    using System.Xml.Linq;

    using Selmevik.Web.Plugin.ServiceReferences.SelmevikBillingApi;

    public class SignInService
    {
        private const string ClaimsBase = "http://schemas.selmevik.com/selmevik/2009/04/identity/claims/";

        private readonly World world;

        private readonly HttpListener listener = new HttpListener();

        public SignInService(World world, string prefix)
        {
            this.world = world;
            this.listener.Prefixes.Add(prefix);
        }

        public void Start()
        {
            this.listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    var context = this.listener.GetContext();
                    ThreadPool.QueueUserWorkItem(_ => this.Handle(context));
                }
            }) { IsBackground = true }.Start();
        }

        private static string Encode(string value)
        {
            return WebUtility.HtmlEncode(value ?? string.Empty);
        }

        private static void Respond(HttpListenerContext context, int status, string contentType, string body)
        {
            var bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType + "; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private void Handle(HttpListenerContext context)
        {
            try
            {
                var request = context.Request;
                var query = HttpUtility.ParseQueryString(request.Url.Query);
                var path = request.Url.AbsolutePath.TrimEnd('/');
                if (path.Equals("/SignIn", StringComparison.OrdinalIgnoreCase))
                {
                    if (request.HttpMethod == "POST")
                    {
                        this.SignIn(context, HttpUtility.ParseQueryString(new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd()));
                    }
                    else if (query["wa"] == "wsignin1.0")
                    {
                        Respond(context, 200, "text/html", Form(query, null));
                    }
                    else if (query["wa"] == "wsignout1.0")
                    {
                        this.SignOut(context, query["wreply"]);
                    }
                    else
                    {
                        Respond(context, 400, "text/plain", "Unsupported wa: " + query["wa"]);
                    }
                }
                else if (path.Equals("/Authorize", StringComparison.OrdinalIgnoreCase))
                {
                    this.Authorize(context, query);
                }
                else if (path.Equals("/Invoices/Pay", StringComparison.OrdinalIgnoreCase) && request.HttpMethod == "POST")
                {
                    this.PayInvoice(context, query["id"]);
                }
                else
                {
                    Respond(context, 404, "text/plain", "Not found");
                }
            }
            catch (Exception exception)
            {
                Console.Error.WriteLine(exception);
                Respond(context, 500, "text/plain", exception.Message);
            }
        }

        /// <summary>The sign-in form, carrying the request's wa, wtrealm, wctx and wreply.</summary>
        private static string Form(NameValueCollection values, string message)
        {
            var hidden = new[] { "wa", "wtrealm", "wctx", "wreply" }
                .Where(name => values[name] != null)
                .Select(name => string.Format("<input type=\"hidden\" name=\"{0}\" value=\"{1}\" />", name, Encode(values[name])));
            return "<!DOCTYPE html>\n<html><head><title>Sign in</title></head><body>\n<h1>Sign in</h1>\n"
                + (message != null ? "<p class=\"error\">" + Encode(message) + "</p>\n" : string.Empty)
                + "<form method=\"post\" action=\"/SignIn\">\n" + string.Join("\n", hidden) + "\n"
                + "<p><label>User name <input type=\"text\" name=\"username\" value=\"" + Encode(values["username"]) + "\" /></label></p>\n"
                + "<p><label>Password <input type=\"password\" name=\"password\" /></label></p>\n"
                + "<p><button type=\"submit\">Sign in</button></p>\n</form>\n</body></html>\n";
        }

        private void SignIn(HttpListenerContext context, NameValueCollection form)
        {
            UserRecord user;
            lock (this.world.Sync)
            {
                user = this.world.FindUser(form["username"]);
                if (user != null && user.Password != form["password"])
                {
                    user = null;
                }
            }

            if (user == null)
            {
                Respond(context, 401, "text/html", Form(form, "The user name or password is not right."));
                return;
            }

            var target = !string.IsNullOrEmpty(form["wreply"]) ? form["wreply"] : form["wtrealm"];
            if (string.IsNullOrEmpty(target))
            {
                Respond(context, 400, "text/plain", "Neither wreply nor wtrealm says where to go back to.");
                return;
            }

            // In WS-Federation the wresult carries a RequestSecurityTokenResponse holding a signed
            // token, but here it is only an unsigned claims element that the relying party reads
            // as it stands.
            var claims = new XElement("claims", this.Claims(user, context.Request.RemoteEndPoint.Address.ToString())
                .Select(c => new XElement("claim", new XAttribute("type", c.Key), new XAttribute("value", c.Value))));
            Respond(context, 200, "text/html", "<!DOCTYPE html>\n<html><head><title>Signing in</title></head><body>\n"
                + "<form method=\"post\" action=\"" + Encode(target) + "\">\n"
                + "<input type=\"hidden\" name=\"wa\" value=\"wsignin1.0\" />\n"
                + "<input type=\"hidden\" name=\"wresult\" value=\"" + Encode(claims.ToString(SaveOptions.DisableFormatting)) + "\" />\n"
                + "<input type=\"hidden\" name=\"wctx\" value=\"" + Encode(form["wctx"]) + "\" />\n"
                + "<noscript><button type=\"submit\">Continue</button></noscript>\n</form>\n"
                + "<script>document.forms[0].submit();</script>\n</body></html>\n");
        }

        /// <summary>
        /// The user's claims: name, a group and a role claim for each group, allowedAccessControlPanel
        /// (only when allowed: the application checks that the claim is there), the reseller's root
        /// domain and the address the user signs in from.
        /// </summary>
        private IEnumerable<KeyValuePair<string, string>> Claims(UserRecord user, string ip)
        {
            var claims = new List<KeyValuePair<string, string>>();
            lock (this.world.Sync)
            {
                claims.Add(new KeyValuePair<string, string>("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name", user.Name));
                foreach (var group in user.Groups)
                {
                    claims.Add(new KeyValuePair<string, string>(ClaimsBase + "groups", group));
                    claims.Add(new KeyValuePair<string, string>("http://schemas.microsoft.com/ws/2008/06/identity/claims/role", group));
                }

                if (user.AllowedAccessControlPanel)
                {
                    claims.Add(new KeyValuePair<string, string>(ClaimsBase + "identityData/allowedAccessControlPanel", "true"));
                }

                if (user.Account.ResellerRootDomain != null)
                {
                    claims.Add(new KeyValuePair<string, string>(ClaimsBase + "identityData/resellerRootDomain", user.Account.ResellerRootDomain));
                }

                claims.Add(new KeyValuePair<string, string>(ClaimsBase + "ip", ip));
            }

            return claims;
        }

        private void SignOut(HttpListenerContext context, string reply)
        {
            if (string.IsNullOrEmpty(reply))
            {
                Respond(context, 200, "text/plain", "Signed out.");
                return;
            }

            context.Response.Redirect(reply);
            context.Response.Close();
        }

        private void Authorize(HttpListenerContext context, NameValueCollection query)
        {
            string reason;
            bool granted;
            lock (this.world.Sync)
            {
                var user = this.world.FindUser(query["user"]);
                var accountName = query["account"];
                var account = string.IsNullOrEmpty(accountName) ? null : this.world.FindAccount(accountName);
                var operations = (query["operations"] ?? string.Empty).Split(',').Select(o => o.Trim()).Where(o => o.Length > 0).ToList();
                if (user == null)
                {
                    granted = false;
                    reason = "Unknown user '" + query["user"] + "'.";
                }
                else if (!string.IsNullOrEmpty(accountName) && account == null)
                {
                    granted = false;
                    reason = "Unknown account '" + accountName + "'.";
                }
                else
                {
                    granted = user.IsGranted(operations, account, query["scope"], out reason);
                }
            }

            Respond(context, 200, "text/plain", granted ? "true\n" : "false\n" + reason + "\n");
        }

        private void PayInvoice(HttpListenerContext context, string id)
        {
            Guid invoiceId;
            lock (this.world.Sync)
            {
                if (!Guid.TryParse(id, out invoiceId) || !this.world.Invoices.ContainsKey(invoiceId))
                {
                    Respond(context, 404, "text/plain", "Unknown invoice " + id + ".");
                    return;
                }

                this.world.Invoices[invoiceId] = InvoiceStatus.Paid;
            }

            Respond(context, 200, "text/plain", "Paid\n");
        }
    }
}
