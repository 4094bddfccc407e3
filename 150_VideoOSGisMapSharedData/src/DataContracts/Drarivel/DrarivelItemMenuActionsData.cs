/*
 * One menu action for an item: a label, enabled, checked and checkable flags, icon bytes and child
 * actions. Because each child is again a full action, a whole menu forms a tree of these nodes.
 */
using Newtonsoft.Json;

using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Interfaces;

namespace VideoOS.GisMapSharedData.DataContracts.Drarivel
{
    [ClassDataProperty("DrarivelItemMenuActionsData")]
    public class DrarivelItemMenuActionsData : IUnknownDataProperties
    {
        [DataProperty]
        [JsonProperty("actionId")]
        public string ActionId { get; set; }

        [DataProperty]
        [JsonProperty("text")]
        public string Text { get; set; }

        [DataProperty]
        [JsonProperty("enabled")]
        public bool Enabled { get; set; }

        [DataProperty]
        [JsonProperty("checked")]
        public bool Checked { get; set; }

        [DataProperty]
        [JsonProperty("isCheckable")]
        public bool IsCheckable { get; set; }

        [DataProperty]
        [JsonProperty("icon")]
        public byte[] Icon { get; set; }

        /// <summary>
        /// The element type carries a ClassDataProperty tag, so ClassDataPropertyUtil keeps this
        /// self-referencing array in its property map.
        /// </summary>
        [DataProperty]
        [JsonProperty("subActions")]
        public DrarivelItemMenuActionsData[] SubActions { get; set; }

        [JsonIgnore]
        public DataProperty[] UnknownData { get; set; }

        /// <summary>
        /// Returns a new UnknownDrarivelItemMenuActionsData on every read, and JsonIgnore keeps it
        /// and UnknownData out of the JSON form.
        /// </summary>
        [JsonIgnore]
        IUnknownClassData IUnknownInstance.UnknownInstance => new UnknownDrarivelItemMenuActionsData();
    }
}
