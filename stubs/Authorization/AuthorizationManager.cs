// Stand-in for the authorization service's client (Selmevik.Common.Authorization.IAuthorizationManager):
// asks the backend stand-in's Authorize URL (appSettings AuthorizationServiceUrl) whether the data
// file grants the signed-in user the operations on an account or within a scope.
namespace Selmevik.Authorization.StandIn
{
    using System.Collections.Generic;
    using System.Configuration;
    using System.Net;
    using System.Web;

    using Selmevik.Common.Authorization;

    public class AuthorizationManager : IAuthorizationManager
    {
        public bool IsAuthorized(List<string> requiredOperations, out string reason, string scope)
        {
            return this.Ask(requiredOperations, "scope", scope, out reason);
        }

        public bool IsAuthorized(List<string> requiredOperations, string accountName, out string reason)
        {
            return this.Ask(requiredOperations, "account", accountName, out reason);
        }

        /// <summary>
        /// The service answers "true", or "false" with the reason on the next line.
        /// </summary>
        private bool Ask(List<string> operations, string key, string value, out string reason)
        {
            var user = HttpContext.Current?.User?.Identity?.Name;
            if (string.IsNullOrEmpty(user))
            {
                reason = "No user is signed in.";
                return false;
            }

            var url = ConfigurationManager.AppSettings["AuthorizationServiceUrl"]
                + "?user=" + HttpUtility.UrlEncode(user)
                + "&operations=" + HttpUtility.UrlEncode(string.Join(",", operations))
                + "&" + key + "=" + HttpUtility.UrlEncode(value ?? string.Empty);
            using (var client = new WebClient())
            {
                var answer = client.DownloadString(url).Split(new[] { '\n' }, 2);
                var granted = answer[0].Trim() == "true";
                reason = granted ? string.Empty : (answer.Length > 1 ? answer[1].Trim() : "Not authorized.");
                return granted;
            }
        }
    }
}
