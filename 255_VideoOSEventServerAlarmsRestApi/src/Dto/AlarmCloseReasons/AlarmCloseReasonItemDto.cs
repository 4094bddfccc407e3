using Newtonsoft.Json;
using VideoOS.EventServer.Common.RestApi.Helpers;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmCloseReasons
{
    /// <summary>
    /// One close reason, pairing a code with its display text and a comment. All three are required
    /// and must be present in the JSON.
    /// </summary>
    [ModelName("AlarmCloseReasonItem")]
    public class AlarmCloseReasonItemDto
    {
        /// <summary>
        /// The close reason code
        /// </summary>
        [JsonProperty("code", Required = Required.Always)]
        public string Code { get; set; }

        /// <summary>
        /// The close reason
        /// </summary>
        [JsonProperty("data", Required = Required.Always)]
        public string Data { get; set; }

        /// <summary>
        /// The close reason comment
        /// </summary>
        [JsonProperty("comment", Required = Required.Always)]
        public string Comment { get; set; }
    }
}
