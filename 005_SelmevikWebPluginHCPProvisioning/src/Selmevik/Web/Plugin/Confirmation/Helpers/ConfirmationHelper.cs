using System;
using System.Web;
using System.Web.Caching;
using System.Web.Mvc;
using Selmevik.Web.Base.Configs;
using Selmevik.Web.Plugin.HCP.Provisioning;
using Selmevik.Web.Plugin.ServiceReferences;

namespace Selmevik.Web.Plugin.Confirmation.Helpers
{
    /// <summary>
    /// The periodic confirmation of a customer's personal information. The account API keeps the
    /// customer's state in the account's custom attributes LastConfirmation (a date), ConfirmNum
    /// and DeclineNum; an account without all three is never asked.
    /// </summary>
    public static class ConfirmationHelper
    {
        private const string ConfigurationSettingName = "PersonalInformationConfiguration";

        /// <summary>
        /// True for a request that may be sent to the confirmation page: a signed-in user's own
        /// (not child, not Ajax) request with a session, outside the Confirmation area.
        /// </summary>
        public static bool VerifyFilterContext(AuthorizationContext filterContext)
        {
            if (filterContext == null || filterContext.IsChildAction)
            {
                return false;
            }

            var httpContext = filterContext.HttpContext;
            return httpContext.Session != null
                && httpContext.User != null
                && httpContext.User.Identity.IsAuthenticated
                && !httpContext.Request.IsAjaxRequest()
                && !string.Equals(filterContext.RouteData.DataTokens["area"] as string, "Confirmation", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// True when the reseller asks for confirmations and the account's last one is at least
        /// the configured number of days old (or not a date).
        /// </summary>
        public static bool ShouldRedirect(AuthorizationContext filterContext, Guid parentAccountId, Guid accountId)
        {
            var configuration = GetPersonalInformationConfigurationFromCache(parentAccountId, SelmevikServiceChannelManager.GetBilingService());
            if (configuration.ConfirmationIntervalInDays <= 0)
            {
                return false;
            }

            var account = SelmevikServiceChannelManager.GetAccountService().GetAccountById(accountId);
            string lastConfirmation;
            if (account == null || account.CustomAttributes == null
                || !account.CustomAttributes.ContainsKey("DeclineNum") || !account.CustomAttributes.ContainsKey("ConfirmNum")
                || !account.CustomAttributes.TryGetValue("LastConfirmation", out lastConfirmation))
            {
                return false;
            }

            DateTime lastConfirmed;
            return !DateTime.TryParse(lastConfirmation, out lastConfirmed)
                || lastConfirmed.Date.AddDays(configuration.ConfirmationIntervalInDays) <= DateTime.Now.Date;
        }

        /// <summary>
        /// The configuration of the reseller (parent account): the plug-in setting
        /// "PersonalInformationConfiguration_&lt;reseller account name&gt;" when there is one, else
        /// "PersonalInformationConfiguration". Kept for ten minutes per reseller.
        /// </summary>
        public static PersonalInformationConfiguration GetPersonalInformationConfigurationFromCache(Guid parentAccountId, SelmevikBillingApi.ISelmevikBillingApi billingApi)
        {
            var cacheKey = ConfigurationSettingName + "-" + parentAccountId;
            var configuration = HttpRuntime.Cache[cacheKey] as PersonalInformationConfiguration;
            if (configuration == null)
            {
                var reseller = billingApi.GetAccountById(parentAccountId);
                var setting = reseller != null
                    ? PackageLimiter.FetchPluginParameterFromConfig(ConfigurationSettingName + "_" + reseller.Name, false) as PluginSetting
                    : null;
                configuration = new PersonalInformationConfiguration(setting ?? PackageLimiter.FetchPluginParameterFromConfig(ConfigurationSettingName, false) as PluginSetting);
                HttpRuntime.Cache.Insert(cacheKey, configuration, null, DateTime.UtcNow.AddMinutes(10), Cache.NoSlidingExpiration);
            }

            return configuration;
        }
    }
}
