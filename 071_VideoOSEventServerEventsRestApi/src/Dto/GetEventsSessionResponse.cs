/*
 * Envelope wrapping the changes reported for an event session.
 */
using Newtonsoft.Json;

namespace VideoOS.EventServer.Events.RestApi.Dto
{
    public class GetEventsSessionResponse
    {
        /// <summary>
        /// Required; the change set is always nested under "data".
        /// </summary>
        [JsonProperty("data", Required = Required.Always)]
        public GetEventsSessionResponseData Data { get; set; }
    }
}
