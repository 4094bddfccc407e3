/*
 * Accepts web socket connections on an HTTP listener and runs each as a concurrent task until
 * cancellation. RunAsync registers the URL prefixes, makes cancellation stop the listener, and
 * starts it. HandleConnection then loops over incoming requests: it numbers each one, creates its
 * message processor and validates its headers through ValidateConnectionAsync. It then either
 * answers with an error status or upgrades the request and hands the socket and processor to
 * RunConnectionAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.Common.EnvironmentServices.Web;
using VideoOS.Common.EnvironmentServices.WebSockets;

namespace VideoOS.Common.WebSockets
{
    public sealed class WebSocketServer<TIncoming, TOutgoing>
        : WebSocketConnectionHandlerBase<TIncoming, TOutgoing>, IServerEndpoint, IDisposable
    {
        private readonly IHttpListener _httpListener;
        private readonly IIncomingMessageProcessorFactory<TIncoming, TOutgoing> _messageProcessorFactory;

        public WebSocketServer(
            IHttpListener httpListener,
            IWebSocketConnectionFactory<TIncoming, TOutgoing> webSocketConnectionFactory,
            IIncomingMessageProcessorFactory<TIncoming, TOutgoing> messageProcessorFactory,
            Microsoft.Extensions.Logging.ILogger logger)
            : base(webSocketConnectionFactory, messageProcessorFactory, logger)
        {
            _httpListener = httpListener ?? throw new ArgumentNullException(nameof(httpListener));
            _messageProcessorFactory = messageProcessorFactory;
        }

        public async Task RunAsync(IEnumerable<string> urlPrefixes, CancellationToken cancellationToken)
        {
            // Returns a running task to the caller before the listener setup and accept loop run.
            await Task.Yield();
            try
            {
                foreach (string prefix in urlPrefixes)
                {
                    _httpListener.Prefixes.Add(prefix);
                }
                // Stopping the listener makes the pending GetContextAsync fail with an
                // HttpListenerException, which HandleConnection treats as the normal exit when the
                // token is cancelled.
                cancellationToken.Register(() => _httpListener.Stop());
                _httpListener.Start();
                _logger.LogInformation("Web socket server running");
                await HandleConnection(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                _logger.LogError("Fatal error in web socket server: {Exception}", exception);
                // Logs and rethrows, so the failure still reaches whoever awaits RunAsync.
                throw;
            }
        }

        private async Task HandleConnection(CancellationToken cancellationToken)
        {
            // Tasks of running connections; finished ones are removed after each accepted
            // connection and the rest awaited when the loop exits.
            List<Task> tasks = new List<Task>();
            int connectionId = 0;
            try
            {
                while (!cancellationToken.IsCancellationRequested)
                {
                    IHttpListenerContext context = await _httpListener.GetContextAsync().ConfigureAwait(false);
                    IIncomingServerMessageProcessor<TIncoming, TOutgoing> messageProcessor = null;
                    try
                    {
                        // Ids go 1, 2, … up to Int32.MaxValue, then back to 1, so the increment
                        // never overflows; rejected requests also use up an id.
                        connectionId = connectionId < Int32.MaxValue ? connectionId + 1 : 1;
                        HttpStatus status = HttpStatus.Success;
                        try
                        {
                            messageProcessor = await _messageProcessorFactory.CreateAsync(connectionId, cancellationToken).ConfigureAwait(false);
                        }
                        catch (HttpResponseException ex)
                        {
                            // HttpResponseException carries the factory's chosen status code,
                            // which is returned to the client with a fixed description; any other
                            // failure becomes 500.
                            _logger?.LogError("Unexpected error creating message processor: {Exception}", ex);
                            status = new HttpStatus(ex.HttpStatusCode, "Unexpected error creating message processor");
                        }
                        catch (Exception ex)
                        {
                            _logger.LogError("Unexpected error creating message processor: {Exception}", ex);
                            status = new HttpStatus(System.Net.HttpStatusCode.InternalServerError, "Unexpected error creating message processor");
                        }
                        // Validation runs only after a processor was created; a failed creation
                        // leaves messageProcessor null and goes straight to the error response.
                        if (status.IsSuccess())
                        {
                            status = await ValidateConnectionAsync(messageProcessor,
                                                                   context.Request.Headers,
                                                                   cancellationToken)
                                .ConfigureAwait(false);
                        }
                        if (!status.IsSuccess())
                        {
                            // The rejection is the status code plus its description as a UTF-8
                            // body; continue then skips the upgrade and task pruning.
                            context.Response.StatusCode = (int)status.StatusCode;
                            byte[] buffer = Encoding.UTF8.GetBytes(status.StatusDescription);
                            context.Response.ContentLength64 = buffer.Length;
                            System.IO.Stream responseStream = context.Response.OutputStream;
                            responseStream.Write(buffer, 0, buffer.Length);
                            responseStream.Close();
                            context.Response.Close();
                            continue;
                        }
                        // Upgrades with no subprotocol; a WebSocketException from here is answered
                        // with 426 by the catch below, which also disposes the processor.
                        IHttpListenerWebSocketContext httpContext = await context.AcceptWebSocketAsync(null).ConfigureAwait(false);
                        // Not awaited, so the loop goes back to accepting while this connection
                        // runs; the task is kept so its outcome is observed later.
                        Task task = RunConnectionAsync(messageProcessor, httpContext.WebSocket, connectionId, cancellationToken);
                        tasks.Add(task);
                        messageProcessor = null; // ownership have been transferred to the connection (or that it has been disposed in case of exception)
                        // Awaiting a finished task rethrows any exception from that connection
                        // here; ToArray snapshots the list so entries can be removed while
                        // looping.
                        foreach (Task t in tasks.Where(t => t.IsCompleted).ToArray())
                        {
                            await t.ConfigureAwait(false);
                            tasks.Remove(t);
                        }
                    }
                    catch (System.Net.WebSockets.WebSocketException ex)
                    {
                        // Disposes the processor only when the failure came before ownership
                        // passed to the connection; after RunConnectionAsync it is already null.
                        messageProcessor?.Dispose();
                        string exception = ex.GetType().FullName + ": " + ex.Message;
                        _logger.LogWarning("Failed to accept web socket request: {Exception}", exception);
                        // Answers 426 Upgrade Required with the headers asking the client to retry
                        // as a version 13 web socket upgrade.
                        context.Response.Headers.Add("Upgrade", "websocket");
                        context.Response.Headers.Add("Connection", "Upgrade");
                        context.Response.Headers.Add("Sec-WebSocket-Version", "13");
                        context.Response.StatusCode = 426; //UpgradeRequired
                        context.Response.Close();
                    }
                    messageProcessor = null; // ownership have been transferred to the connection (or that it has been disposed in case of exception)
                }
            }
            catch (System.Net.HttpListenerException) when (cancellationToken.IsCancellationRequested)
            {
                // ignore that stop of listener is the way we get out of this method
            }
            // RunAsync completes only after every remaining connection finishes; a faulted
            // connection makes this await throw.
            await Task.WhenAll(tasks).ConfigureAwait(false);
        }

        public void Dispose()
        {
            _httpListener.Dispose();
        }
    }
}
