/*
 * Parses raw text into JSON and inspects it. A message counts as a response when it has commandId,
 * as events when it has events, and otherwise as unknown. Command ids are read as unsigned
 * integers, and a 2xx status counts as success. Parse and read failures are rewrapped as
 * CommunicationContentDRARIVELException.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using VideoOS.Platform;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Client.Protocol
{
    public class MessageParser : IMessageParser
    {
        /// <summary>
        /// Maps camel-cased response names, for example startSessionResponse, to their response
        /// classes.
        /// </summary>
        private  Dictionary<string, Type> _knownResponses = new Dictionary<string, Type>() { 
            { "StartSessionResponse".ToCamelcase(), typeof(StartSessionResponse) },
            { "SubscriptionUpdateResponse".ToCamelcase(), typeof(SubscriptionUpdateResponse) },
            { "RemoveSubscriptionResponse".ToCamelcase(), typeof(RemoveSubscriptionResponse) },
            { "GetStateResponse".ToCamelcase(), typeof(GetStateResponse) },
            };

        public MessageType GetMessageType(JObject messageData)
        {
            // This check runs before the events check, so a message with both keys counts as a
            // response. The key match is exact on the camel-cased name.
            if (messageData.TryGetValue("CommandId".ToCamelcase(), out var _))
            {
                return MessageType.Response;
            }

            if (messageData.TryGetValue("Events".ToCamelcase(), out var _))
            {
                return MessageType.Event;
            }      

            return MessageType.Unknown;
        }

        public JObject ParseMessage(string receivedMessage)
        {
            // Both JSON syntax errors and any other failure are rethrown with only the original
            // message text. The original exception is not attached.
            try
            {
                return JObject.Parse(receivedMessage);
            }
            catch (JsonReaderException jre)
            {
                throw new CommunicationContentDRARIVELException(FormattableString.Invariant($"Badly formed message: {jre.Message}"));
            }
            catch (Exception ex)
            {
                throw new CommunicationContentDRARIVELException(FormattableString.Invariant($"Badly formed message: {ex.Message}"));
            }
        }

        public ulong GetCommandId(JObject responseMessage)
        {
            try
            {
                // The exception thrown here is caught by the general catch below. It reaches the
                // caller rewrapped, with "Badly formed message:" in front of its text.
                if (!responseMessage.TryGetValue("CommandId".ToCamelcase(), out var commandIdToken))
                {
                    throw new CommunicationContentDRARIVELException("Missing 'commandId'");
                }
                return commandIdToken.Value<ulong>();
            }
            catch (JsonReaderException jre)
            {
                throw new CommunicationContentDRARIVELException(FormattableString.Invariant($"Badly formed message: {jre.Message}"));
            }
            catch (InvalidCastException ice)
            {
                throw new CommunicationContentDRARIVELException(FormattableString.Invariant($"Invalid arguments: 'commandId' is unreadable {ice.Message}"));
            }
            catch (Exception ex)
            {
                throw new CommunicationContentDRARIVELException(FormattableString.Invariant($"Badly formed message: {ex.Message}"));
            }
        }

        public bool IsSuccessStatusCode(JObject responseMessage)
        {
            // Unlike the other lookups, this key match ignores case, so both Status and status are
            // found.
            if (responseMessage.TryGetValue("Status", StringComparison.OrdinalIgnoreCase, out var statusToken))
            {
                try
                {
                    var statusValue = statusToken.Value<int>();
                    // Only 200 to 299 count as success. For example, 204 returns true, while 300
                    // or a missing key returns false.
                    if (statusValue >= 200 && statusValue < 300)
                    {
                        return true;
                    }
                }
                catch (InvalidCastException)
                {
                }
            }

            return false;
        }
    }
}
