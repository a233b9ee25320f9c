namespace Selmevik.Common
{
    /// <summary>
    /// Keeps the WCF channels of an execution context; it is added to the context as an extension.
    /// </summary>
    public interface IWcfChannelManager
    {
        /// <summary>
        /// Aborts the open channels, for use after a fault, communication error or timeout, when
        /// closing them would fail.
        /// </summary>
        void AbortChannel();
    }
}
