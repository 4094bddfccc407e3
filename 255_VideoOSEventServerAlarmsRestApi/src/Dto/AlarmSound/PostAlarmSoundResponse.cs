using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmSound
{
    /// <summary>
    /// Body of the response returned after an alarm sound is created; the "data" wrapper is
    /// required on output.
    /// </summary>
    public class PostAlarmSoundResponse
    {
        /// <summary>
        /// Alarm Sound object created
        /// </summary>
        [JsonProperty("data", Required = Required.Always)]
        public AlarmSoundDto Data { get; set; }
    }
}
