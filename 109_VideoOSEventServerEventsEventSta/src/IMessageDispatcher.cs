/*
 * Contract for routing parsed JSON messages. A processor is registered for each MessageType, such
 * as Response or Event.
 */
using VideoOS.Common.WebSockets;
using VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Client.Protocol;

using Newtonsoft.Json.Linq;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Client
{
    internal interface IMessageDispatcher
    {
        void RegisterMessageReceiver(MessageType messageType, IMessageProcessor<JObject> messageProcessor);
    }
}
