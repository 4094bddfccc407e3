using System;
using Newtonsoft.Json;
using VideoOS.EventServer.Common.RestApi.Helpers;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmCategory
{
        /// <summary>
        /// Category exposed over the API. Id, level and name are all required, so a partial object
        /// does not deserialise.
        /// </summary>
        [ModelName("AlarmCategory")]
        public class AlarmCategoryDto
        {
            /// <summary>
            /// The alarm category id 
            /// </summary>
            [JsonProperty("id", Required = Required.Always)]
            public System.Guid Id { get; set; }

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
