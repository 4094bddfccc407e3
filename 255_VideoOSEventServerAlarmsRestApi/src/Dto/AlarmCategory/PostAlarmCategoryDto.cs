using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmCategory
{
    /// <summary>
    /// Body for creating a category. There is no id here, so one is assigned on creation rather
    /// than chosen by the caller.
    /// </summary>
    public class PostAlarmCategoryDto
    {
            /// <summary>
            /// The alarm category level 
            /// </summary>
            [JsonProperty("level", Required = Required.Always)]
            public int Level { get; set; }

            /// <summary>
            /// The alarm category name
            /// </summary>
            [JsonProperty("name", Required = Required.Always)]
            public string Name { get; set; }
    }
}
