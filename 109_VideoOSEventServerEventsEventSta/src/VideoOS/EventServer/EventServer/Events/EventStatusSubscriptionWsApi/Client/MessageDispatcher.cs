/*
 * Takes raw text from each socket, parses it to JSON and routes it by message type to the one
 * processor registered for that type. The command and event handlers register themselves in their
 * constructors. Text that fails to parse, or has a type with no registered processor, is logged
 * with its first 50 characters and dropped. In those cases the returned task completes without
 * error.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;
using VideoOS.Common.WebSockets;
using VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Client;
using VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Client.Protocol;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Client
{
    internal class MessageDispatcher : IMessageProcessor<string>, IDisposable, IMessageDispatcher
    {
        private readonly IMessageParser _messageParser;
        private readonly ILogger _logger;
        /// <summary>
        /// One processor per type; Add throws on a duplicate type. Handlers register in their
        /// constructors, before the factory creates any socket.
        /// </summary>
        private readonly Dictionary<MessageType, IMessageProcessor<JObject>> _messageReceivers = new Dictionary<MessageType, IMessageProcessor<JObject>>();

        public MessageDispatcher(IMessageParser messageParser, ILogger logger)
        {
            _messageParser = messageParser;
            _logger = logger;
        }

        public void RegisterMessageReceiver(MessageType messageType, IMessageProcessor<JObject> messageProcessor)
        {
            _messageReceivers.Add(messageType, messageProcessor);
        }

        public Task ProcessMessageAsync(string message, CancellationToken cancellationToken)
        {
            JObject eventMessage;

            try
            {
                eventMessage = _messageParser.ParseMessage(message);
            }
            catch (Exception exception)
            {
                _logger.LogWarning("EventsAndState: Invalid message  received: {EventMessage}, Exception = {Exception}", message.Truncate(50), exception);
                
                return Task.CompletedTask;
            }

            var messageType = _messageParser.GetMessageType(eventMessage);

            if (_messageReceivers.TryGetValue(messageType, out var messageReceiver))
            {
                // The receiver's task is returned as is, so its failures reach whoever awaits this
                // call instead of being logged here.
                return messageReceiver.ProcessMessageAsync(eventMessage, cancellationToken);
            }

            _logger.LogWarning("EventsAndState: Unexpected message type received: {EventMessage}", message.Truncate(50));

            return Task.CompletedTask;
        }

        public void Dispose()
        {
        }
    }
}
