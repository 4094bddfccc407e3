using System;
using Newtonsoft.Json.Linq;

namespace VideoOS.Platform.Common.EventsAndState.Protocol
{
    /// <summary>
    /// Common fields of a command response: the command id it answers and an HTTP-like status.
    /// </summary>
    public class ResponseBase
    {
        public ResponseBase(ulong? commandId, int status)
        {
            CommandId = commandId;
            Status = status;
        }

        /// <summary>
        /// Nullable so a response without a command id can still be built.
        /// </summary>
        public ulong? CommandId { get; }

        public int Status { get; }

        /// <summary>
        /// Any deserialization failure becomes a communication content error naming the expected
        /// type.
        /// </summary>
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
