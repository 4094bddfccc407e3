/*
 * Contract for binding a JSON message processor to one message type, so that incoming messages can
 * be routed by their type.
 */
using VideoOS.Common.WebSockets;
using VideoOS.Platform.Common.EventsAndState.Protocol;

using Newtonsoft.Json.Linq;

namespace VideoOS.Platform.Common.EventsAndState
{
    internal interface IMessageDispatcher
    {
        void RegisterMessageReceiver(MessageType messageType, IMessageProcessor<JObject> messageProcessor);
    }
}
