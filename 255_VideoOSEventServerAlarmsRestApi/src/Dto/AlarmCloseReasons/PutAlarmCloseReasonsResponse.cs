using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmCloseReasons
{
    /// <summary>
    /// Response for the result of a put alarm close reasons
    /// </summary>
    public class PutAlarmCloseReasonsResponse
    {
        /// <summary>
        /// Required.Always makes serialisation fail if Data is null, so the updated settings must
        /// be set.
        /// </summary>
        [JsonProperty("data", Required = Required.Always)]
        public AlarmCloseReasonsDto Data { get; set; }
    }
}
