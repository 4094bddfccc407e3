/*
 * Routes incoming text messages to processors registered for each message type. Each string is
 * parsed to JSON, the parser reads its type, and the processor registered for that type gets the
 * parsed object. Parse failures and unregistered types are logged as warnings and dropped with a
 * completed task. Processors must be registered before messages arrive, because the lookup happens
 * for every message.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using VideoOS.Diagnostics.Logging;
using VideoOS.Common.WebSockets;
using VideoOS.Platform.Common.EventsAndState.Protocol;

using Newtonsoft.Json.Linq;

namespace VideoOS.Platform.Common.EventsAndState
{
    internal class MessageDispatcher: IMessageProcessor<string>, IDisposable, IMessageDispatcher
    {
        private readonly IMessageParser _messageParser;
        private readonly ILog _logger;
        private readonly Dictionary<MessageType, IMessageProcessor<JObject>> _messageReceivers = [ ];


        public MessageDispatcher(IMessageParser messageParser, ILog logger)
        {
            _messageParser = messageParser;
            _logger = logger;
        }

        public void RegisterMessageReceiver(MessageType messageType, IMessageProcessor<JObject> messageProcessor)
        {
            // Dictionary.Add throws if a processor is already registered for this type, so each
            // type has at most one receiver.
            _messageReceivers.Add(messageType, messageProcessor);
        }

        public Task ProcessMessageAsync(string message, CancellationToken cancellationToken)
        {
            JObject parsedMessage;
            try
            {
                parsedMessage = _messageParser.ParseMessage(message);
            }
            catch (Exception ex)
            {
                // Only the first 50 characters are logged, with "..." added when the message is
                // longer. The exception is swallowed, so one malformed message does not fault the
                // caller.
                _logger.LogWarning($"EventsAndState: Invalid message  received: {message.Truncate(50)}, Exception = {ex}");
                return Task.CompletedTask;
            }

            MessageType messageType = _messageParser.GetMessageType(parsedMessage);
            if (_messageReceivers.TryGetValue(messageType, out IMessageProcessor<JObject>? messageReceiver))
            {
                // The processor's task is returned directly, so its failures surface to the
                // caller.
                return messageReceiver.ProcessMessageAsync(parsedMessage, cancellationToken);
            }
            else
            {
                _logger.LogWarning("EventsAndState: Unexpected message type received: " + message.Truncate(50));
                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// Nothing is held that needs releasing, and the registered processors are not disposed
        /// here.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
