/*
 * Event post body carrying free-form string-to-string data, tagged with discriminator value
 * "none".
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using VideoOS.EventServer.Common.RestApi.Helpers;

namespace VideoOS.EventServer.Events.RestApi.Dto.WellKnown
{
    [DiscriminatorValue("none")]
    public class PostNoSchemaDataEventBody : PostEventBody
    {
        /// <summary>
        /// Required.Default lets "data" be omitted or null, so Data may be null.
        /// </summary>
        [JsonProperty("data", Required = Required.Default)]
        public Dictionary<string, string> Data { get; set; }
    }
}
