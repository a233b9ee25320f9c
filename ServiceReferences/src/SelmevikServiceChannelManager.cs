namespace Selmevik.Web.Plugin.ServiceReferences
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;

    using Selmevik.Common;
    using Selmevik.Web.Plugin.ServiceReferences.AccountAPI;
    using Selmevik.Web.Plugin.ServiceReferences.CoreAPI;
    using Selmevik.Web.Plugin.ServiceReferences.SelmevikBillingApi;
    using Selmevik.Web.Plugin.ServiceReferences.UserAPI;

    /// <summary>
    /// Gives the channels to the backend services. Each channel comes from the client endpoint of
    /// the application's configuration named after its contract (ICoreApi, ISelmevikBillingApi,
    /// ISelmevikAccountApi, ISelmevikUserApi). Within an execution context (a request under
    /// SelmevikServiceChannel) the channels and their factories are kept in the context: one
    /// channel a contract is shared by the request, and every channel opened for the request is
    /// closed when the context ends (or aborted after a communication failure). The factories are
    /// kept per context rather than for the application because Mono's channel Abort also aborts
    /// its factory, which would break the channels of every other request. Without a context each
    /// call gives a new channel with a factory of its own that nothing closes.
    /// </summary>
    public static class SelmevikServiceChannelManager
    {
        /// <param name="useContextChannel">
        /// True for the core channel shared by the request; false for a new channel of the caller's
        /// own, for instance to replace one that has faulted.
        /// </param>
        public static ICoreApi GetCoreService(bool useContextChannel = true)
        {
            return GetService<ICoreApi>(useContextChannel);
        }

        /// <param name="useContextChannel">
        /// True for the billing channel shared by the request; false for a new channel of the
        /// caller's own.
        /// </param>
        public static ISelmevikBillingApi GetBilingService(bool useContextChannel = true)
        {
            return GetService<ISelmevikBillingApi>(useContextChannel);
        }

        public static ISelmevikAccountApi GetAccountService()
        {
            return GetService<ISelmevikAccountApi>(true);
        }

        public static ISelmevikUserApi GetUserService()
        {
            return GetService<ISelmevikUserApi>(true);
        }

        private static T GetService<T>(bool useContextChannel) where T : class
        {
            var context = ExecutionContext.Current;
            if (context == null)
            {
                return OpenChannel(new ChannelFactory<T>(typeof(T).Name));
            }

            ContextChannels channels;
            lock (context)
            {
                channels = context.GetExtension<ContextChannels>();
                if (channels == null)
                {
                    channels = new ContextChannels();
                    context.AddExtension(channels);
                }
            }

            return channels.GetChannel<T>(useContextChannel);
        }

        private static T OpenChannel<T>(ChannelFactory<T> factory)
        {
            var channel = factory.CreateChannel();
            ((ICommunicationObject)channel).Open();
            return channel;
        }

        /// <summary>
        /// The channels of one execution context, with a factory a contract.
        /// </summary>
        private sealed class ContextChannels : IWcfChannelManager, IDisposable
        {
            private readonly Dictionary<Type, ChannelFactory> factories = new Dictionary<Type, ChannelFactory>();
            private readonly Dictionary<Type, ICommunicationObject> shared = new Dictionary<Type, ICommunicationObject>();

            public T GetChannel<T>(bool useShared) where T : class
            {
                lock (this.factories)
                {
                    ICommunicationObject channel;
                    if (useShared && this.shared.TryGetValue(typeof(T), out channel) && channel.State == CommunicationState.Opened)
                    {
                        return (T)channel;
                    }

                    ChannelFactory factory;
                    if (!this.factories.TryGetValue(typeof(T), out factory))
                    {
                        factory = new ChannelFactory<T>(typeof(T).Name);
                        this.factories.Add(typeof(T), factory);
                    }

                    var result = OpenChannel((ChannelFactory<T>)factory);
                    if (useShared)
                    {
                        this.shared[typeof(T)] = (ICommunicationObject)result;
                    }

                    return result;
                }
            }

            /// <summary>
            /// Aborts the factories and with them their channels.
            /// </summary>
            public void AbortChannel()
            {
                foreach (var factory in this.TakeFactories())
                {
                    factory.Abort();
                }
            }

            /// <summary>
            /// Closes the factories, which close their open channels.
            /// </summary>
            public void Dispose()
            {
                foreach (var factory in this.TakeFactories())
                {
                    try
                    {
                        factory.Close();
                    }
                    catch (Exception)
                    {
                        // A channel that cannot close cleanly (faulted, the service gone, a call
                        // timed out) leaves the factory to be aborted instead.
                        factory.Abort();
                    }
                }
            }

            private ChannelFactory[] TakeFactories()
            {
                lock (this.factories)
                {
                    var all = new ChannelFactory[this.factories.Count];
                    this.factories.Values.CopyTo(all, 0);
                    this.factories.Clear();
                    this.shared.Clear();
                    return all;
                }
            }
        }
    }
}
