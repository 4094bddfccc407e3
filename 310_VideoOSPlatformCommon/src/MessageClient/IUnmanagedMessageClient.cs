using System;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.WebSockets;

namespace VideoOS.Platform.Common.MessageClient;

/// <summary>
/// Internal API.
/// </summary>
public interface IUnmanagedMessageClient
{
    /// <summary>
    /// Event raised when receiving the session ID for the current connection.
    /// The session ID must be provided to <see cref="ConnectAsync"/> to reconnect without losing subscriptions.
    /// </summary>
    event EventHandler<Guid> SessionIdReceived;

    /// <summary>
    /// Event raised when the connection was lost.
    /// Will not be raised when calling <see cref="DisconnectAsync"/>, only when the connection is lost by other means.
    /// </summary>
    event EventHandler<WebSocketCloseStatus> UnexpectedlyDisconnected;

    /// <summary>
    /// Event raised when a message was received for any topic this client subscribes to.
    /// </summary>
    event EventHandler<NewMessageArgs> MessageReceived;

    /// <summary>
    /// The clients subscribes to message all messages send to the given topic.
    /// </summary>
    Task SubscribeAsync(string topic, CancellationToken cancellationToken);

    /// <summary>
    /// Connects to the provided URI.
    /// </summary>
    Task ConnectAsync(Uri uri, string token, Guid? sessionId, CancellationToken cancellationToken);

    /// <summary>
    /// Disconnects from the server.
    /// </summary>
    Task DisconnectAsync();

    /// <summary>
    /// The clients removed the subscription for any messages last send to the given topic.
    /// </summary>
    Task UnsubscribeAsync(string topic, CancellationToken cancellationToken);

    /// <summary>
    /// Sends the data to the given topic.
    /// </summary>
    Task PublishAsync(string topic, object data, CancellationToken cancellationToken);
}
