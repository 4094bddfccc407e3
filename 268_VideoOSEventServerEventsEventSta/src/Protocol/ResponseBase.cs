/*
 * Base of every reply: holds the command id and the HTTP status as a plain integer, so
 * HttpStatusCode.NotFound becomes 404. ToJson serializes the runtime object with camel-case names,
 * so subclass properties are included and null properties are written.
 */
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Protocol
{
    public class ResponseBase
    {
        public ResponseBase(ulong commandId, HttpStatusCode statusCode)
        {
            CommandId = commandId;
            Status = (int) statusCode;
        }

        public ulong? CommandId { get; }

        public int Status { get; }

        public string ToJson()
        {
            return JsonConvert.SerializeObject(this,
                new JsonSerializerSettings
                {
                    ContractResolver = new DefaultContractResolver
                    {
                        NamingStrategy = new CamelCaseNamingStrategy(true, false)
                    }
                });
        }
    }
}
