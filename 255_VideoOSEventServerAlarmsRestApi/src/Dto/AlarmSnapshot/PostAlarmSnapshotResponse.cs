using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmSnapshot
{
    /// <summary>
    /// Returned after a snapshot is posted; "data" holds the stored analytics snapshot and must
    /// always be present.
    /// </summary>
    public class PostAlarmSnapshotResponse
    {
        /// <summary>
        /// Response data containing the analytics snapshot
        /// </summary>
        [JsonProperty("data", Required = Required.Always)]
        public Platform.EventsData.AnalyticsSnapshot Data { get; set; }
    }
}
