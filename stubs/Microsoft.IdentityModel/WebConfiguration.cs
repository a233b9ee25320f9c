// Stand-in for Windows Identity Foundation 3.5 (Microsoft.IdentityModel.Web.Configuration): the
// argument of FederatedAuthentication.ServiceConfigurationCreated.
using System;
using Microsoft.IdentityModel.Configuration;

namespace Microsoft.IdentityModel.Web.Configuration
{
    public class ServiceConfigurationCreatedEventArgs : EventArgs
    {
        internal ServiceConfigurationCreatedEventArgs(ServiceConfiguration serviceConfiguration)
        {
            this.ServiceConfiguration = serviceConfiguration;
        }

        /// <summary>The configuration being created; handlers may change its token handlers.</summary>
        public ServiceConfiguration ServiceConfiguration { get; }
    }
}
