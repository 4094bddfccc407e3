/*
 * Map layer with one flag, written to JSON as anyItemsOnMap, which is false until set.
 */
using Newtonsoft.Json;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts.Layer
{
    [ClassDataProperty("DrarivelLayerData")]
    public class DrarivelLayerData : MapLayerData
    {
        [DataProperty]
        [JsonProperty("anyItemsOnMap")]
        public bool AnyItemsOnMap { get; set; }
    }
}
