/*
 * Session creation response: the request's filters and sort keys plus the new session id.
 */
using Newtonsoft.Json;

using System;

namespace VideoOS.EventServer.Events.RestApi.Dto
{
    public class PostEventSessionResponse : PostEventSessionBody
    {
        /// <summary>
        /// Id of the created session, written as "id".
        /// </summary>
        [JsonProperty("id", Required = Required.Always)]
        public Guid SessionId { get; set; }
    }
}
