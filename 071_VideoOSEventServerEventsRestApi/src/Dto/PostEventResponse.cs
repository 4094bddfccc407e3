/*
 * Response envelope returning the stored event after a post.
 */
using Newtonsoft.Json;

namespace VideoOS.EventServer.Events.RestApi.Dto
{
    public class PostEventResponse
    {
        /// <summary>
        /// Required; the event is always nested under "data".
        /// </summary>
        [JsonProperty("data", Required = Required.Always)]
        public EventDto Data { get; set; }
    }
}
