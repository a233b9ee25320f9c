// Stand-in data: a user of the sign-in and user servers, with the operations the authorization
// server grants it.
namespace Backend
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class UserRecord
    {
        public string Name { get; set; }

        public string Password { get; set; }

        /// <summary>The account the user belongs to.</summary>
        public AccountRecord Account { get; set; }

        /// <summary>Such as AccountOwner or Reseller.</summary>
        public List<string> Groups { get; } = new List<string>();

        public bool AllowedAccessControlPanel { get; set; }

        /// <summary>The user's identity properties (first name, e-mail...).</summary>
        public Dictionary<string, string> Properties { get; } = new Dictionary<string, string>();

        public List<Grant> Grants { get; } = new List<Grant>();

        /// <summary>
        /// True when the user belongs to the reseller of the given root domain; an empty domain or
        /// "*" stands for any reseller.
        /// </summary>
        public bool IsOfReseller(string rootDomain)
        {
            var own = this.Account.ResellerRootDomain;
            return string.IsNullOrEmpty(rootDomain) || rootDomain == "*" || own == "*"
                || string.Equals(own, rootDomain, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Whether the user is granted every operation: on the account (by a grant on it or on an
        /// account above it) when one is given, otherwise within the scope (an empty scope is
        /// matched by the grants that name neither an account nor a scope).
        /// </summary>
        public bool IsGranted(IList<string> operations, AccountRecord account, string scope, out string reason)
        {
            var granted = new HashSet<string>(
                this.Grants.Where(g => account != null
                        ? g.Account != null && account.IsWithin(g.Account)
                        : g.Account == null && string.Equals(g.Scope ?? string.Empty, scope ?? string.Empty, StringComparison.OrdinalIgnoreCase))
                    .SelectMany(g => g.Operations),
                StringComparer.OrdinalIgnoreCase);
            var missing = operations.Where(o => !granted.Contains(o)).ToList();
            reason = missing.Count == 0 ? null : string.Format(
                "User {0} is not granted {1} {2}.",
                this.Name,
                string.Join(", ", missing),
                account != null ? "on account " + account.Name : string.IsNullOrEmpty(scope) ? "outside a scope" : "in scope " + scope);
            return missing.Count == 0;
        }
    }

    /// <summary>Operations granted on an account (and those below it), in a scope, or with neither.</summary>
    public class Grant
    {
        public List<string> Operations { get; } = new List<string>();

        public AccountRecord Account { get; set; }

        public string Scope { get; set; }
    }
}
