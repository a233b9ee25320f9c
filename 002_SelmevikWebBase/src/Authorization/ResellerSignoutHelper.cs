/*
 * Builds the WS-Federation sign-out request for a requested URI. Each configured reseller helper
 * is created from its type name in turn, and the first one that reports success supplies the
 * message. If no message is produced, the configured issuer and realm are rewritten so their root
 * domain matches the requested URI's, unless a global SignoutURL setting gives the realm directly.
 */
namespace Selmevik.Web.Base.Authorization
{
    using System;

    using Selmevik.Web.Base.ActionTrail;
    using Selmevik.Web.Base.Configs;
    using Selmevik.Web.Base.Helpers.General;

    using Microsoft.IdentityModel.Configuration;
    using Microsoft.IdentityModel.Protocols.WSFederation;

    public class ResellerSignoutHelper
    {
        /// <summary>
        /// Creates signout request message depending on requested uri and configuration.
        /// </summary>
        /// <param name="requestedUri">Requested URI.</param>
        /// <returns>SignOutRequestMessage.</returns>
        public static SignOutRequestMessage CreateSignoutRequestMessage(string requestedUri)
        {
            SignOutRequestMessage signoutRequestMessage = null;

            // Find reseller helper and create SignOutRequestMessage
            if (AppConfig.Instance.ResellerConfiguration != null && AppConfig.Instance.ResellerConfiguration.ResellerHelpers != null)
            {
                try
                {
                    foreach (ResellerHelper helper in AppConfig.Instance.ResellerConfiguration.ResellerHelpers)
                    {
                        // Helpers are tried in configuration order; each needs a parameterless
                        // constructor and must implement IResellerSignoutMessageHelper.
                        IResellerSignoutMessageHelper resellerSignoutMessageHelper = Activator.CreateInstance(Type.GetType(helper.Type)) as IResellerSignoutMessageHelper;
                        var successCreatingMessage = resellerSignoutMessageHelper.GetSignoutRequestMessage(requestedUri, out signoutRequestMessage);

                        if (successCreatingMessage)
                        {
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An exception from any helper ends the loop and is logged, and the fallback
                    // below runs if no message was set.
                    WebBaseLogger.LogWebBaseException(ex);
                }
            }

            // If no event is configured, continue with standard redirect to CP signout.
            if (signoutRequestMessage == null)
            {
                // Reached whenever the message is still null, whatever a helper reported; the
                // issuer from the identity model configuration is the base address.
                string cpHost = MicrosoftIdentityModelSection.DefaultServiceElement.FederatedAuthentication.WSFederation.Issuer;
                string cpSourceRootDomain = UriHelper.GetRootDomain(cpHost, 1);
                string requestedRootDomain = UriHelper.GetRootDomain(requestedUri, 1);

                var signoutUri = new Uri(cpHost.Replace(cpSourceRootDomain, requestedRootDomain));

                string realm;
                // A present, non-empty SignoutURL global setting is used unchanged as the realm;
                // otherwise the configured realm gets the same root-domain swap as the issuer.
                if (AppConfig.Instance.GlobalSettingsList["SignoutURL"] != null && AppConfig.Instance.GlobalSettingsList["SignoutURL"].Value != string.Empty)
                {
                    realm = AppConfig.Instance.GlobalSettingsList["SignoutURL"].Value;
                }
                else
                {
                    realm = MicrosoftIdentityModelSection.DefaultServiceElement.FederatedAuthentication.WSFederation.Realm.Replace(cpSourceRootDomain, requestedRootDomain);
                }

                signoutRequestMessage = new SignOutRequestMessage(signoutUri, realm);             
            }
            
            return signoutRequestMessage;
        }        
    }
}
