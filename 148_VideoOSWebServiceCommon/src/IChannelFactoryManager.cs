using System.ServiceModel;
using VideoOS.WebService.Common.Framework;

namespace VideoOS.WebService.Common;

/// <summary>
/// A wrapper that manages a ChannelFactory, and allows manipulating the underlying service WCF channel (proxy connection to the service).
/// </summary>
/// <typeparam name="TChannel">The IServiceChannel of the underlying service.</typeparam>
public interface IChannelFactoryManager<TChannel> : IRetryChannel<TChannel>
    where TChannel : class
{
    /// <summary>
    /// Gets a ChannelFactory instance capable of producing channels to call the underlying service.
    /// </summary>
    ChannelFactory<TChannel> Factory { get; }

    /// <summary>
    /// Gets the current open proxy channel.
    /// </summary>
    TChannel Channel { get; }
}
