/*
 * Matches commands sent over the websocket with the response messages that come back, using a
 * numeric id per command. SendCommand stamps each command with a new id, registers a pending entry
 * with its own timeout timer, sends the JSON and waits. The reply arrives through
 * ProcessMessageAsync, which the dispatcher calls for Response messages. The timer path and
 * Dispose complete the same entries with an exception instead. SetOutgoingMessageProcessor must
 * have supplied a connection before SendCommand is called.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using VideoOS.Common.EnvironmentServices;
using VideoOS.Common.WebSockets;
using VideoOS.Diagnostics.Logging;
using VideoOS.Platform.Common.EventsAndState.Protocol;
using VideoOS.Platform.Util;
using I = VideoOS.Diagnostics.Logging;

namespace VideoOS.Platform.Common.EventsAndState
{
    internal class CommandHandler : ICommandHandler, IMessageProcessor<JObject>, IDisposable
    {
        /// <summary>
        /// Guards both the pending-command table and the id counter.
        /// </summary>
        private readonly object _lockObject = new object();
        /// <summary>
        /// An entry lives until the first of response, timeout or Dispose removes it under the
        /// lock, so only that one completes the caller's task.
        /// </summary>
        private readonly Dictionary<ulong, PendingCommand> _pendingcommands =
            new Dictionary<ulong, PendingCommand>();

        private readonly IFactory<ITimer> _timerFactory;
        private readonly TimeSpan _responseTimeoutTime;
        private readonly IMessageParser _messageParser;
        private readonly I::ILog _logger;
        /// <summary>
        /// Last id issued; it starts at 0, so the first command gets id 1.
        /// </summary>
        private ulong _commandId;

        // The object set with SetOutgoingMessageProcessor, representing the websocket connection.
        // It is nullable since the connection,
        // hence the IMessageProcessor, isn't created until after the handler has been created.
        private IMessageProcessor<string> _outgoingMessageProcessor = null;

        public CommandHandler(IMessageDispatcher messageDispatcher, IFactory<ITimer> timerFactory, TimeSpan responseTimeoutTime, IMessageParser messageParser, VideoOS.Diagnostics.Logging.ILog logger)
        {
            this._timerFactory = timerFactory;
            this._responseTimeoutTime = responseTimeoutTime;
            this._messageParser = messageParser;
            this._logger = logger;
            // Responses are routed to this handler from construction on, before any connection
            // exists.
            messageDispatcher.RegisterMessageReceiver(MessageType.Response, this);
        }

        public void SetOutgoingMessageProcessor(IMessageProcessor<string> outgoingMessageProcessor)
        {
            _outgoingMessageProcessor = outgoingMessageProcessor;
        }

        public async Task<JObject> SendCommand(ICommand command, CancellationToken cancellationToken)
        {
            // Reads the field once, so a disconnect that sets it to null after the check cannot
            // turn the send below into a null reference.
            IMessageProcessor<string> outgoingMessageProcessor = _outgoingMessageProcessor;
            if (outgoingMessageProcessor == null)
            {
                throw new CommunicationDRARIVELException("Client is not connected to the VMS");
            }

            TaskCompletionSource<JObject> responseSource;
            ulong id;
            lock (_lockObject)
            {
                id = ++_commandId;
                // Continuations run asynchronously, so completing the source from a timer callback
                // or the receive path does not run the caller's code inline on that thread.
                responseSource = new TaskCompletionSource<JObject>(TaskCreationOptions.RunContinuationsAsynchronously);
                // Registered before sending, so even an immediate response finds its entry.
                _pendingcommands.Add(id,
                    new PendingCommand(
                        id,
                        responseSource,
                        _timerFactory.Create(),
                        _responseTimeoutTime,
                        this));
            }

            command.CommandId = id;
            await outgoingMessageProcessor.ProcessMessageAsync(command.ToJson(), cancellationToken);
            // The token applies only to the send; this wait ends through a response, the timeout
            // or Dispose.
            var responseObject = await responseSource.Task;

            // A non-success reply is read as an ErrorResponse; if its shape does not fit, the
            // compact raw JSON goes into the exception message instead.
            if (!_messageParser.IsSuccessStatusCode(responseObject))
            {
                ErrorResponse response;
                try
                {
                    response = ResponseBase.FromJson<ErrorResponse>(responseObject);
                }
                catch (InvalidCastException)
                {
                    throw new CommunicationContentDRARIVELException(
                        $"Unexpected reponse: {responseObject.ToString(Newtonsoft.Json.Formatting.None)}");
                }

                throw new CommunicationContentDRARIVELException(response.Status, response.Error?.ErrorText);
            }

            return responseObject;
        }

        public void CommandTimeout(ulong commandId)
        {
            RespondToCommand(
                commandId,
                null,
                new TimeoutCommunicationDRARIVELException(
                    $"Command timed out before receiving response"));
        }

        /// <summary>
        /// An unknown id returns quietly. This covers a response that arrives after the timeout
        /// already removed the entry, and a duplicate response.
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
            // A response whose id cannot be read is logged and dropped, so the dispatcher never
            // gets an exception from here.
            try
            {
                var commandId = _messageParser.GetCommandId(message);
                RespondToCommand(commandId, message, null);
            }
            catch (Exception e)
            {
                _logger.LogWarning("EventsAndState: received response with invalid command id : " + e.Message);
            }
            return Task.CompletedTask;
        }

        public void Dispose()
        {
            lock (_lockObject)
            {
                // Disposing fails the callers still awaiting these commands and stops the timers.
                foreach (var command in _pendingcommands.Values)
                {
                    command.ReturnResponse(null, new CommunicationDRARIVELException("Command handler was disposed before receiving response"));
                    command.Dispose();
                }
                _pendingcommands.Clear();
            }
        }
    }
}
