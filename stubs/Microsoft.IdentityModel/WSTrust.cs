// Stand-in for Windows Identity Foundation 3.5 (Microsoft.IdentityModel.Protocols.WSTrust):
// creating WCF channels that act as the signed-in user.
using System.IdentityModel.Tokens;
using System.ServiceModel;

namespace Microsoft.IdentityModel.Protocols.WSTrust
{
    public static class ChannelFactoryOperations
    {
        /// <summary>
        /// Prepares the factory for act-as channels. The bindings of this stand-in carry no issued
        /// tokens, so there is nothing to change on the factory.
        /// </summary>
        public static void ConfigureChannelFactory<T>(ChannelFactory<T> channelFactory)
        {
        }

        /// <summary>
        /// Creates a channel on behalf of the user the token stands for. Without an issuer of
        /// act-as tokens the channel is a plain one of the factory.
        /// </summary>
        public static T CreateChannelActingAs<T>(ChannelFactory<T> factory, SecurityToken actAs)
        {
            return factory.CreateChannel();
        }
    }
}
