/*
 * Sends commands over the socket and pairs each incoming response with the caller waiting for it.
 * SendCommand gives the command an id and parks a TaskCompletionSource with a one-shot timer in a
 * dictionary under that id. It then writes the JSON through the outgoing processor and waits. The
 * dispatcher's responses and the timer's timeouts both go through RespondToCommand, which removes
 * the entry under the lock, so whichever comes first completes the wait and the other finds
 * nothing. Dispose fails and clears whatever is still pending.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.EnvironmentServices;
using VideoOS.Common.WebSockets;
using VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Client.Protocol;
using VideoOS.Platform;
using VideoOS.Platform.Util;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Client
{
    internal class CommandHandler : ICommandHandler, IMessageProcessor<JObject>, IDisposable
    {
        /// <summary>
        /// Guarded by _lockObject together with _commandId.
        /// </summary>
        private readonly Dictionary<ulong, PendingCommand> _pendingcommands = new Dictionary<ulong, PendingCommand>();
        private readonly IFactory<ITimer> _timerFactory;
        private readonly TimeSpan _responseTimeoutTime;
        private readonly IMessageParser _messageParser;
        private readonly ILogger _logger;
        /// <summary>
        /// Pre-incremented, so the first command gets 1; after two commands it holds 2 and the next
        /// gets 3.
        /// </summary>
        private ulong _commandId;
        private readonly object _lockObject = new object();

        /// <summary>
        /// Set by the client on connect and set to null on disconnect; null makes SendCommand fail
        /// as not connected.
        /// </summary>
        private IMessageProcessor<string> _outgoingMessageProcessor;

        public CommandHandler(IMessageDispatcher messageDispatcher, IFactory<ITimer> timerFactory, TimeSpan responseTimeoutTime, IMessageParser messageParser, ILogger logger)
        {
            _timerFactory = timerFactory;
            _responseTimeoutTime = responseTimeoutTime;
            _messageParser = messageParser;
            _logger = logger;

            // Dictionary.Add in the dispatcher throws on a second registration for Response, so
            // only one command handler can be attached.
            messageDispatcher.RegisterMessageReceiver(MessageType.Response, this);
        }

        public void SetOutgoingMessageProcessor(IMessageProcessor<string> outgoingMessageProcessor)
        {
            _outgoingMessageProcessor = outgoingMessageProcessor;
        }

        public async Task<JObject> SendCommand(ICommand command, CancellationToken cancellationToken)
        {
            // Read once so the null check and the send use the same instance even if the
            // connection changes meanwhile.
            var outgoingMessageProcessor = _outgoingMessageProcessor;

            if (outgoingMessageProcessor == null)
            {
                throw new CommunicationDRARIVELException("Client is not connected to the VMS");
            }

            TaskCompletionSource<JObject> responseSource;

            ulong commandId;

            // Allocating the id and registering the entry together means the entry exists before
            // anything is sent, so even an immediate response finds it.
            lock (_lockObject)
            {
                commandId = ++_commandId;
                // Asynchronous continuations keep the awaiting caller's code from running inline
                // when the source is completed, including from inside Dispose's lock.
                responseSource = new TaskCompletionSource<JObject>(TaskCreationOptions.RunContinuationsAsynchronously);

                // The timer starts here, so the timeout covers the send as well as the wait.
                _pendingcommands.Add(commandId, new PendingCommand(commandId, responseSource, _timerFactory.Create(), _responseTimeoutTime, this));
            }

            command.CommandId = commandId;

            await outgoingMessageProcessor.ProcessMessageAsync(command.ToJson(), cancellationToken);

            // The token only covers the send; this wait ends on a matching response, on the timer
            // or on Dispose, and the last two throw here.
            var response = await responseSource.Task;

            // A delivered response with a failing status becomes an exception carrying its status
            // and error text, or the raw JSON if it can't be read as an error.
            if (!_messageParser.IsSuccessStatusCode(response))
            {
                ErrorResponse errorResponse;
                try
                {
                    errorResponse = ResponseBase.FromJson<ErrorResponse>(response);
                }
                catch (InvalidCastException)
                {
                    throw new CommunicationContentDRARIVELException("Unexpected reponse: " + response.ToString(Formatting.None));
                }

                throw new CommunicationContentDRARIVELException(errorResponse.Status, errorResponse.Error?.ErrorText);
            }

            return response;
        }

        public void CommandTimeout(ulong commandId)
        {
            RespondToCommand(commandId, null, new TimeoutCommunicationDRARIVELException("Command timed out before receiving response"));
        }

        /// <summary>
        /// Unknown ids, such as a response arriving after its timeout, return quietly; completion
        /// and timer disposal run outside the lock.
        /// </summary>
        private void RespondToCommand(ulong commandId, JObject message, Exception exception)
        {
            PendingCommand pendingCommand;
            lock (_lockObject)
            {
                if (!_pendingcommands.TryGetValue(commandId, out pendingCommand))
                {
                    return;
                }
                _pendingcommands.Remove(commandId);
            }

            pendingCommand.ReturnResponse(message, exception);
            pendingCommand.Dispose();
        }

        public Task ProcessMessageAsync(JObject message, CancellationToken cancellationToken)
        {
            try
            {
                var commandId = _messageParser.GetCommandId(message);
                
                RespondToCommand(commandId, message, null);
            }
            catch (Exception e)
            {
                // Failures are logged rather than passed back to the dispatcher.
                _logger.LogWarning("EventsAndState: received response with invalid command id : {ExceptionMessage}", e.Message);
            }

            return Task.CompletedTask;
        }

        public void Dispose()
        {
            lock (_lockObject)
            {
                // The awaiting tasks are failed and the timers disposed, so callers still
                // awaiting them get an error.
                foreach (var subscribedCommand in _pendingcommands.Values)
                {
                    subscribedCommand.ReturnResponse(null, new CommunicationDRARIVELException("Command handler was disposed before receiving response"));
                    subscribedCommand.Dispose();
                }

                _pendingcommands.Clear();
            }
        }
    }
}
