/*
 * Common part of server replies: the command id being answered and a numeric status. FromJson
 * converts a JObject to a response type. It rethrows any failure as
 * CommunicationContentDRARIVELException naming that type.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System;

using VideoOS.Platform;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Client.Protocol
{
    public class ResponseBase
    {
        public ulong? CommandId { get; }

        public int Status { get; }

        public ResponseBase(ulong? commandId, int status)
        {
            CommandId = commandId;
            Status = status;
        }

        public static T FromJson<T>(JObject jsonData)
        {
            try
            {
                return jsonData.ToObject<T>();
            }
            catch (Exception ex)
            {
                throw new CommunicationContentDRARIVELException("Unexpected response. Response was not of type " + typeof(T).Name, ex);
            }
        }
    }
}
