using System;
using Newtonsoft.Json;
using VideoOS.EventServer.Common.RestApi.Services;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    public class ActivateGisDrarivelPluginActionRequest
    {
        /// <summary>
        /// The map item ID, or Guid.Empty for map-wide ('Selected' / 'None') item selection
        /// </summary>
        [JsonProperty("itemId")]
        public Guid ItemId { get; set; }

        /// <summary>
        /// The 'Kind' of the map item, or Guid.Empty for map-wide ('Selected' / 'None') item selection
        /// </summary>
        [JsonProperty("kindId")]
        public Guid KindId { get; set; }

        /// <summary>
        /// The ID of the plugin action to activate
        /// </summary>
        [JsonProperty("actionId")]
        public string ActionId { get; set; }
    }

    public class ActivateGisDrarivelPluginActionResponse
    {
    }
}
