/*
 * Pairs a required Self reference with an optional Parent that is left out of the output when
 * null.
 */
using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmDefinitions
{
    public class RelatedItemDto
    {
        [JsonProperty("self", Required = Required.Always)]
        public ItemDto Self { get; set; }

        [JsonProperty("parent", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public ItemDto Parent { get; set; }
    }
}
