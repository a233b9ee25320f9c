using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Selmevik.Web.Plugin.Domains.Models;
using Selmevik.Web.Plugin.HCP.Provisioning.Helpers;
using Selmevik.Web.Plugin.ServiceReferences;
using Selmevik.Web.Plugin.ServiceReferences.CoreAPI;

namespace Selmevik.Web.Plugin.Domains.DomainManager.Core.Helpers
{
    public class DomainManagerHelper
    {
        /// <summary>
        /// One page of the domain-registration contacts of an account, sorted by contact id.
        /// </summary>
        /// <param name="loggedUserAccount">True for the signed-in user's own account, false for the route's accountID.</param>
        /// <param name="includeContactsInUse">Whether to list contacts that a registered domain of the account refers to.</param>
        /// <param name="includeUnusedContacts">Whether to list contacts that no registered domain of the account refers to.</param>
        /// <param name="searchText">When not empty, only contacts with a property value containing it (any case).</param>
        /// <param name="excludedContactIds">Contact ids to leave out.</param>
        /// <param name="sortDirection">"asc" or "desc".</param>
        /// <param name="totalCount">The number of matching contacts on all pages.</param>
        public List<DomainRegContact> FetchDomainRegContactObjects(bool loggedUserAccount, Controller controller, bool includeContactsInUse, bool includeUnusedContacts,
            string searchText, List<string> excludedContactIds, string sortDirection, int start, int length, out long totalCount)
        {
            string account = loggedUserAccount ? new AccountData(controller, false).LoggedUserDetails.Number : controller.RouteData.Values["accountID"].ToString();
            ICoreApi coreApi = SelmevikServiceChannelManager.GetCoreService();

            var criteria = new[] { new ServiceSearchCriteria { ServiceName = "DomainRegContact" } };
            IEnumerable<DomainRegContact> contacts = (coreApi.FindServicesByPath(criteria, null, account, "Id", sortDirection != "desc") ?? new ProvisioningService[0])
                .Select(s => new DomainRegContact
                {
                    Id = s.properties.Where(p => p.Name == "Id").Select(p => p.propStringValue).FirstOrDefault(),
                    Properties = s.properties.ToDictionary(p => p.Name, p => p.propStringValue)
                })
                .Where(c => excludedContactIds == null || !excludedContactIds.Contains(c.Id))
                .Where(c => string.IsNullOrEmpty(searchText)
                    || c.Properties.Values.Any(v => v != null && v.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0));

            if (!includeContactsInUse || !includeUnusedContacts)
            {
                var paging = new PagingInfo();
                var contactIdsInUse = (coreApi.FindServicesByNamesForAccount(account, new[] { "DomainRegDomain" }, ref paging) ?? new ProvisioningService[0])
                    .SelectMany(d => d.properties.Where(p => p.Name == "AdminId" || p.Name == "BillingId" || p.Name == "TechId"))
                    .Select(p => p.propStringValue)
                    .ToList();
                contacts = contacts.Where(c => contactIdsInUse.Contains(c.Id) ? includeContactsInUse : includeUnusedContacts);
            }

            var result = contacts.ToList();
            totalCount = result.Count;

            return result.Skip(start).Take(length).ToList();
        }
    }
}
