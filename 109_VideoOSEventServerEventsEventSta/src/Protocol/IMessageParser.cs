/*
 * Contract for turning raw message text into a JObject and reading its type, its command id, and
 * whether its status marks success.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Client.Protocol
{
    public interface IMessageParser
    {
        MessageType GetMessageType(JObject messageData);

        ulong GetCommandId(JObject responseMessage);

        JObject ParseMessage(string receivedMessage);

        bool IsSuccessStatusCode(JObject responseMessage);
    }
}
