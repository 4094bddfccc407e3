using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmCategory
{
    /// <summary>
    /// Response for the result of a patch alarm category
    /// </summary>
    public class PatchAlarmCategoryResponse
    {
        // The updated alarm category data
        [JsonProperty("data", Required = Required.Always)]
        public AlarmCategoryDto Data { get; set; }
    }
}
