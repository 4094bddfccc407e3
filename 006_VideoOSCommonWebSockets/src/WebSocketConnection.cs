/*
 * Runs one WebSocket connection: a read loop pulls messages through the reader and hands each to
 * the message processor as its own task, while outgoing messages go through the writer. RunAsync
 * may start only once. It creates a linked cancellation source and a completion task that
 * CloseAsync waits on to learn that the read loop has stopped. CloseAsync sends a close frame and
 * cancels the loop if it does not stop in time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.Common.EnvironmentServices.WebSockets;

namespace VideoOS.Common.WebSockets
{
    public class WebSocketConnection<TIncoming, TOutgoing> : IWebSocketConnection<TOutgoing>
    {
        private readonly IWebSocketReader<TIncoming> _reader;
        private readonly IWebSocketWriter<TOutgoing> _writer;
        private readonly IWebSocket _webSocket;
        private readonly ILogger _logger;

        /// <summary>
        /// Completes as soon as the read loop exits; while it is non-null it also marks that
        /// RunAsync has started.
        /// </summary>
        private Task _connectionTask;
        private CancellationTokenSource _connectionCancellationTokenSource;

        private IMessageProcessor<TIncoming> _messageProcessor;

        public long Id { get; }

        public WebSocketConnection(IMessageProcessor<TIncoming> messageProcessor, IWebSocket webSocket, IWebSocketReader<TIncoming> reader, IWebSocketWriter<TOutgoing> writer, long id, ILogger logger)
        {
            _messageProcessor = messageProcessor;
            _webSocket = webSocket ?? throw new ArgumentNullException(nameof(webSocket));
            Id = id;
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _reader = reader ?? throw new ArgumentNullException(nameof(reader));
            _writer = writer ?? throw new ArgumentNullException(nameof(writer));
        }

        public virtual async Task RunAsync(CancellationToken cancellationToken)
        {
            if (_connectionTask != null)
            {
                throw new InvalidOperationException("Connection already running");
            }

            // Uses a TaskCompletionSource rather than the method's own task, so CloseAsync can
            // wait for the read loop alone and not for processing tasks that are still running.
            var connectionTaskCompletionSource = new TaskCompletionSource<bool>();
            _connectionTask = connectionTaskCompletionSource.Task;
            // Linked, so either the caller's token or a Cancel from CloseAsync, Dispose or the
            // loop itself stops reading.
            _connectionCancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            var connectionCancellationToken = _connectionCancellationTokenSource.Token;

            var tasks = new List<Task>();
            while (!connectionCancellationToken.IsCancellationRequested)
            {
                try
                {
                    var message = await _reader.ReadAsync(connectionCancellationToken).ConfigureAwait(false);
                    // The reader returns default when the socket is no longer open, or when a
                    // close frame, a non-text frame or an oversized message arrived, so this ends
                    // the loop.
                    if (Equals(message, default(TIncoming)))
                    {
                        _connectionCancellationTokenSource.Cancel();
                        break;
                    }

                    // Not awaited here: messages are handled concurrently, so a slow processor
                    // does not hold up reading the next message.
                    var task = ProcessIncomingMessageAsync(message, connectionCancellationToken);
                    tasks.Add(task);

                    var completedTasks = tasks.Where(t => t.IsCompleted).ToArray();
                    foreach (var completedTask in completedTasks)
                    {
                        await completedTask.ConfigureAwait(false); // re-throw any exceptions thrown in the task
                        tasks.Remove(completedTask);
                    }
                }
                catch (OperationCanceledException)
                {
                    // A cancelled read sets the source, so the while condition ends the loop.
                    _connectionCancellationTokenSource.Cancel();
                }
                catch (WebSocketException ex)
                {
                    // Socket errors are logged and the loop goes on; if the socket has left the
                    // Open and CloseSent states, the next read returns default and the loop ends.
                    var text = ex.GetType().FullName + ": " + ex.Message;
                    if (ex.InnerException != null)
                    {
                        text += " ---> " + ex.InnerException.GetType().FullName + ": " + ex.InnerException.Message;
                    }
                    _logger.LogWarning("Receiving data on connection {Id}, state of web socket is {WebSocketState}. {Exception}", Id, _webSocket.State, text);
                }
                catch (WebSocketReaderException ex)
                {
                    // Undecodable data is logged and skipped; the connection keeps reading.
                    _logger.LogWarning("{Exception}", ex.Message);
                    _logger.LogDebug("{Exception}", ex.ToString());
                }
                catch (Exception ex)
                {
                    _logger.LogError("Unexpected error in connection {Id}. State of web socket is {WebSocketState}. {Exception}", Id, _webSocket.State, ex);
                }
            }

            // Completed before waiting on in-flight tasks, because a processing task that calls
            // CloseAsync waits on _connectionTask and would otherwise sit out its full timeout.
            connectionTaskCompletionSource.SetResult(true);
            await Task.WhenAll(tasks).ConfigureAwait(false); // re-throw any exceptions thrown in the tasks
        }

        /// <summary>
        /// Writes one outgoing message. A WebSocketException with InvalidState is not caught and
        /// reaches the caller; other socket errors and InvalidOperationException are logged and
        /// swallowed.
        /// </summary>
        public async Task ProcessMessageAsync(TOutgoing response, CancellationToken cancellationToken)
        {
            try
            {
                await _writer.WriteAsync(response, cancellationToken).ConfigureAwait(false);
            }
            catch (WebSocketException ex) when (ex.WebSocketErrorCode != WebSocketError.InvalidState)
            {
                var text = ex.GetType().FullName + ": " + ex.Message;
                if (ex.InnerException != null) { text += " ---> " + ex.InnerException.GetType().FullName + ": " + ex.InnerException.Message; }
                _logger.LogWarning("Cannot send data on connection {Id}. State of web socket is {WebSocketState}. {Exception}", Id, _webSocket.State, text);
            }
            catch (InvalidOperationException ex)
            {
                var text = ex.GetType().FullName + ": " + ex.Message;
                _logger.LogWarning("Cannot send data on connection {Id}. State of web socket is {WebSocketState}. {Exception}", Id, _webSocket.State, text);
            }
        }

        /// <summary>
        /// Sends a close frame only while the socket is Open or CloseReceived. It then waits up to
        /// millisecondsTimeout for the read loop and returns if the loop ends in time; on timeout
        /// or error it cancels the loop's token. If RunAsync has not started, it returns right
        /// after sending.
        /// </summary>
        public async Task CloseAsync(CloseStatus closeStatus, int millisecondsTimeout)
        {
            try
            {
                if (_webSocket.State == WebSocketState.Open || _webSocket.State == WebSocketState.CloseReceived)
                {
                    // The reason is cut to 123 UTF-8 bytes, the room a close frame leaves after
                    // its two-byte status code.
                    await _webSocket.CloseOutputAsync(closeStatus.CloseStatusCode, TruncateString(closeStatus.CloseDescription, 123), CancellationToken.None).ConfigureAwait(false);
                }

                if (_connectionTask == null)
                {
                    return;
                }

                var resultTask = await Task.WhenAny(_connectionTask, Task.Delay(millisecondsTimeout)).ConfigureAwait(false);
                if (resultTask == _connectionTask)
                {
                    return;
                }
            }
            catch (WebSocketException ex)
            {
                var text = ex.GetType().FullName + ": " + ex.Message;
                if (ex.InnerException != null) { text += " ---> " + ex.InnerException.GetType().FullName + ": " + ex.InnerException.Message; }
                _logger.LogError("Error closing connection {Id}. {Exception}", Id, text);
            }
            catch (Exception ex)
            {
                _logger.LogError("Unexpected error closing connection {Id}. {Exception}", Id, ex);
            }

            _connectionCancellationTokenSource.Cancel();
        }

        /// <summary>
        /// Cuts text to at most maxBytes UTF-8 bytes without splitting a character; null, empty or
        /// short enough text comes back unchanged.
        /// </summary>
        private static string TruncateString(string text, int maxBytes)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            var bytes = System.Text.Encoding.UTF8.GetBytes(text);
            if (bytes.Length <= maxBytes)
            {
                return text;
            }

            var count = maxBytes;
            // bytes[count] is the first byte dropped, and while it is a continuation byte
            // (10xxxxxx) the cut moves back. Example: with maxBytes 123 and a three-byte character
            // starting at index 122, bytes[123] is a continuation byte, so count drops to 122 and
            // the result keeps bytes 0 to 121.
            while (count > 0 && (bytes[count] & 0xC0) == 0x80)
            {
                count--;
            }

            return System.Text.Encoding.UTF8.GetString(bytes, 0, count);
        }

        /// <summary>
        /// Handles one incoming message on its own task. A ProcessMessageException closes the
        /// connection with the status it carries, allowing 1000 ms. A cancellation on this token is
        /// ignored, and any other error is logged while the connection stays up.
        /// </summary>
        private async Task ProcessIncomingMessageAsync(TIncoming message, CancellationToken cancellationToken)
        {
            try
            {
                _logger.LogDebug($"Connection {Id} | {message}");
                await _messageProcessor.ProcessMessageAsync(message, cancellationToken).ConfigureAwait(false);
            }
            catch (ProcessMessageException ex)
            {
                _logger.LogWarning("Closing connection, got exception while processing incoming message in connection {Id}: {Exception}", Id, ex);
                await CloseAsync(ex.closeStatus, 1000);
            }
            catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
            {
                // method was cancelled. exit gracefully
            }
            catch (Exception ex)
            {
                _logger.LogError("Unexpected error processing message in connection {Id}: {Exception}", Id, ex);
            }
        }

        /// <summary>
        /// Cancels the read loop if RunAsync has started, then disposes the token source and the
        /// socket.
        /// </summary>
        public virtual void Dispose()
        {
            _connectionCancellationTokenSource?.Cancel();
            _connectionCancellationTokenSource?.Dispose();
            _webSocket.Dispose();
        }

    }
}
