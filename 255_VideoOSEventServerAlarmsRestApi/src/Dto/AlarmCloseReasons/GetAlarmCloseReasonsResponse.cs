using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmCloseReasons
{
    /// <summary>
    /// Response object for a get alarm close reasons request
    /// </summary>
    public class GetAlarmCloseReasonsResponse
    {
        /// <summary>
        /// The requested alarm close reasons config object. Null when unable to request the requested config.
        /// </summary>
        [JsonProperty("data", Required = Required.Always)]
        public AlarmCloseReasonsDto Data { get; set; }
    }
}
