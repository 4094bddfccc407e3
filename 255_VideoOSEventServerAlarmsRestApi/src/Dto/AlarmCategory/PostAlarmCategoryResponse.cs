using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmCategory
{
    /// <summary>
    /// Response for the result of a post alarm category
    /// </summary>
    public class PostAlarmCategoryResponse
    {
        /// <summary>
        /// The new alarm category
        /// </summary>
        [JsonProperty("data", Required = Required.Always)]
        public AlarmCategoryDto Data { get; set; }
    }

}
