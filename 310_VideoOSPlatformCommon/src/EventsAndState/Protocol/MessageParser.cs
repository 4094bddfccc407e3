using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace VideoOS.Platform.Common.EventsAndState.Protocol
{
    /// <summary>
    /// Reads incoming websocket messages and classifies them by the keys they contain.
    /// </summary>
    public class MessageParser : IMessageParser
    {
        public MessageType GetMessageType(JObject messageData)
        {
            // The commandId check comes first, so a message holding both commandId and events
            // counts as a response.
            if (messageData.TryGetValue("commandId", out _))
            {
                return MessageType.Response;
            }

            if (messageData.TryGetValue("events", out _))
            {
                return MessageType.Event;
            }

            return MessageType.Unknown;
        }

        /// <summary>
        /// Malformed JSON of any kind is reported as a communication content error carrying the
        /// parser's message.
        /// </summary>
        public JObject ParseMessage(string receivedMessage)
        {
            try
            {
                return JObject.Parse(receivedMessage);
            }
            catch (Exception ex)
            {
                throw new CommunicationContentDRARIVELException(FormattableString.Invariant($"Badly formed message: {ex.Message}"));
            }
        }

        /// <summary>
        /// Throws a communication content error when commandId is missing or cannot be read as an
        /// unsigned integer.
        /// </summary>
        public ulong GetCommandId(JObject responseMessage)
        {
            if (!responseMessage.TryGetValue("commandId", out var commandIdToken))
            {
                throw new CommunicationContentDRARIVELException("Missing 'commandId'");
            }

            try
            {
                return commandIdToken.Value<ulong>();
            }
            catch (Exception ex) when (ex is InvalidCastException || ex is FormatException || ex is OverflowException || ex is JsonException)
            {
                throw new CommunicationContentDRARIVELException(FormattableString.Invariant($"Invalid arguments: 'commandId' is unreadable {ex.Message}"));
            }
        }

        /// <summary>
        /// Only a status in the 2xx range counts as success; a missing or unreadable status gives
        /// false. The key is matched ignoring case.
        /// </summary>
        public bool IsSuccessStatusCode(JObject responseMessage)
        {
            if (responseMessage.TryGetValue("Status", StringComparison.OrdinalIgnoreCase, out var statusToken))
            {
                try
                {
                    var statusValue = statusToken.Value<int>();
                    return statusValue >= 200 && statusValue < 300;
                }
                catch (Exception ex) when (ex is InvalidCastException || ex is FormatException || ex is OverflowException)
                {
                }
            }

            return false;
        }
    }
}
