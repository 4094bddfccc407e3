using Newtonsoft.Json;
using VideoOS.EventServer.Common.RestApi.Dto;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmCategory
{
    /// <summary>
    /// Response object for a get alarmCategories request
    /// </summary>
    public class GetAlarmCategoriesResponse : PagedResponse
    {
        /// <summary>
        /// The array of returned alarm categories 
        /// </summary>
        [JsonProperty("array", Required = Required.Always)]
        public AlarmCategoryDto[] Array { get; set; }
    }
}
