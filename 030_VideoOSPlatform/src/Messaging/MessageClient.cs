using System;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.Platform.Messaging
{
    /// <summary>
    /// Enumeration for the client connection state
    /// </summary>
    public enum ClientState
    {
        /// <summary>
        /// Connecting
        /// </summary>
        Connecting,

        /// <summary>
        /// Reconnecting with session
        /// </summary>
        ReconnectingWithSession,

        /// <summary>
        /// Reconnecting without session
        /// </summary>
        ReconnectingWithoutSession,

        /// <summary>
        /// Closing
        /// </summary>
        Closing,

        /// <summary>
        /// Connected
        /// </summary>
        Connected,

        /// <summary>
        /// Closed
        /// </summary>
        Closed
    }

    /// <summary>
    /// Interface for the MessageClient
    /// </summary>
    public interface IMessageClient
    {
        /// <summary>
        /// Platform Client Connection State
        /// </summary>
        ClientState State { get; }

        /// <summary>
        /// Platform Client Connection State Changed
        /// </summary>
        event EventHandler<ClientState> StateChanged;

        /// <summary>
        /// Subscribe to messages on a topic
        /// </summary>
        /// <typeparam name="T">Type of messages to subscribe to</typeparam>
        /// <param name="topic">Topic of messages</param>
        /// <param name="receiver">The message receiver callback</param>
        /// <param name="cancellationToken">The cancellation token</param>
        /// <returns>your subscription id</returns>
        Task<Guid> SubscribeAsync<T>(string topic, MessageReceiverAsync receiver, CancellationToken cancellationToken);

        /// <summary>
        /// Unsubscribe
        /// </summary>
        /// <param name="subscriptionId">Subscription id that need to cancle</param>
        /// <param name="cancellationToken">The cancellation token</param>
        Task UnsubscribeAsync(Guid subscriptionId, CancellationToken cancellationToken);

        /// <summary>
        /// Publish messages on a topic
        /// </summary>
        /// <param name="topic">Topic of messages</param>
        /// <param name="data">Data message</param>
        /// <param name="cancellationToken">The cancellation token</param>
        Task PublishAsync(string topic, object data, CancellationToken cancellationToken);
    }
}
