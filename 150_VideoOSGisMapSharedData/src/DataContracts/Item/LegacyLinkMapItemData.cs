/*
 * Link item that points at a target map on a target server, with a color string and an integer
 * display style.
 */
using System;
using Newtonsoft.Json;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts.Item
{
    [ClassDataProperty("LegacyLinkMapItemData")]
    public class LegacyLinkMapItemData : PointLinkMapItemData
    {
        [DataProperty]
        [JsonProperty("targetServerId")]
        public Guid TargetServerId { get; set; }

        [DataProperty]
        [JsonProperty("targetMapId")]
        public Guid TargetMapId { get; set; }


        /// <summary>
        /// Color is a plain string that stays null until set; nothing here checks its format.
        /// </summary>
        [DataProperty]
        [JsonProperty("color")]
        public string Color { get; set; }

        [DataProperty]
        [JsonProperty("displayStyleId")]
        public int DisplayStyleId { get; set; }
    }
}
