/*
 * Request body that creates an event session from filter and sort lists.
 */
using Newtonsoft.Json;


namespace VideoOS.EventServer.Events.RestApi.Dto
{
    public class PostEventSessionBody
    {
        /// <summary>
        /// Required key; each entry is one filter condition.
        /// </summary>
        [JsonProperty("filterBy", Required = Required.Always)]
        public EventSessionFilter[] FilterBy { get; set; }

        /// <summary>
        /// Required key; each entry is one sort key, applied in array order.
        /// </summary>
        [JsonProperty("orderBy", Required = Required.Always)]
        public EventSessionOrderBy[] OrderBy { get; set; }
    }
}
