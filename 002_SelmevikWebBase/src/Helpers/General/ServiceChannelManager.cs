/*
 * Builds a channel of contract T from a named binding configuration and keeps the factory and the
 * channel. OpenChannel makes the channel act as the caller by using the bootstrap token of the
 * session security token stored in the current request's Items. Dispose closes the factory, or
 * aborts it if it has faulted. The type is marked obsolete with the error flag set.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Web;
using Microsoft.IdentityModel.Claims;
using Microsoft.IdentityModel.Protocols.WSTrust;
using Microsoft.IdentityModel.Tokens;

namespace Selmevik.Web.Base.Helpers.General
{
    [Obsolete("This class is not used anymore", true)]
    public class ServiceChannelManager<T> : IDisposable
    {
        public ServiceChannelManager(string bindingConfiguration)
        {
            this.bindingConfiguration = bindingConfiguration;
        }

        public void Dispose()
        {
            this.CleanUp(true);
            GC.SuppressFinalize(this);
        }

        public T OpenChannel()
        {
            // The cached channel is reused only while its factory stays Opened; otherwise a new
            // factory and channel replace both fields.
            if (this.factory != null && this.factory.State == CommunicationState.Opened)
                return this.service;

            ChannelFactory<T> f = new ChannelFactory<T>(this.bindingConfiguration);
            ChannelFactoryOperations.ConfigureChannelFactory(f);

            SessionSecurityToken sessionSecurityToken = null;

            // The token is read only from the Items entry keyed by the assembly-qualified name of
            // SessionSecurityToken.
            if (HttpContext.Current.Items.Contains(typeof(SessionSecurityToken).AssemblyQualifiedName))
            {
                sessionSecurityToken = HttpContext.Current.Items[typeof(SessionSecurityToken).AssemblyQualifiedName] as SessionSecurityToken;
            }

            System.IdentityModel.Tokens.SecurityToken callerToken = null;

            if (sessionSecurityToken != null && ((IClaimsIdentity)sessionSecurityToken.ClaimsPrincipal.Identity).BootstrapToken != null)
                callerToken = ((IClaimsIdentity)sessionSecurityToken.ClaimsPrincipal.Identity).BootstrapToken;

            if (callerToken == null)
            {
                // The new factory is aborted before throwing, and the fields keep the previous
                // factory, because they are assigned only after the channel is created.
                f.Abort();
                throw new Exception();
            }

            T s = ChannelFactoryOperations.CreateChannelActingAs(f, callerToken);

            this.service = s;
            this.factory = f;

            return s;
        }

        /// <summary>
        /// Dispose passes true; the finalizer passes false and leaves the managed factory alone.
        /// Calls after the first do nothing.
        /// </summary>
        private void CleanUp(bool disposing)
        {
            if (!disposed)
            {
                // Nothing was opened when OpenChannel never succeeded; a faulted factory cannot
                // be closed, only aborted.
                if (disposing && this.factory != null)
                {
                    if (this.factory.State == CommunicationState.Faulted)
                        this.factory.Abort();
                    else
                        this.factory.Close();
                }
            }
            disposed = true;
        }

        ~ServiceChannelManager()
        {
            this.CleanUp(false);
        }

        private readonly string bindingConfiguration;
        private ChannelFactory<T> factory = null;
        private T service = default(T);
        private bool disposed = false;
    }
}
