/*
 * Response envelope for a single event.
 */
using Newtonsoft.Json;

namespace VideoOS.EventServer.Events.RestApi.Dto
{
    public class GetEventResponse
    {
        /// <summary>
        /// Required, so serializing with a null event fails instead of emitting null.
        /// </summary>
        [JsonProperty("data", Required = Required.Always)]
        public EventDto Data { get; set; }
    }
}
