using Newtonsoft.Json;
using VideoOS.EventServer.Common.RestApi.Helpers;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmCloseReasons
{
    /// <summary>
    /// Close reason settings. The "reasons" and "reasonsDetailed" fields may be null, unlike
    /// Enabled, which must always be present. Both old and detailed lists travel side by side.
    /// </summary>
    [ModelName("AlarmCloseReasons")]
    public class AlarmCloseReasonsDto
    {
        /// <summary>
        /// Whether user has to select from a list of close reasons when closing an alarm.
        /// </summary>
        [JsonProperty("enabled", Required = Required.Always)]
        public bool Enabled { get; set; }

        /// <summary>
        /// The reasons column is depreasted. Use reasonsDetailed instead for access to both the code and display text.
        /// </summary>
        [JsonProperty("reasons", Required = Required.AllowNull)]
        public string[] ReasonsOld { get; set; }

        /// <summary>
        /// Array of user defined close reasons to be used when closing an alarm. It will only contain new reasons.
        /// </summary>
        [JsonProperty("reasonsDetailed", Required = Required.AllowNull)]
        public AlarmCloseReasonItemDto[] Reasons { get; set; }
    }
}
