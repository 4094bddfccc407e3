/*
 * Map point item that adds a cluster count and a building Guid to PointMapItemData, each marked
 * DataProperty and given a camelCase JSON name.
 */
using System;

using Newtonsoft.Json;

using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Item;

namespace VideoOS.GisMapSharedData.DataContracts.Drarivel
{
    [ClassDataProperty("DrarivelItemData")]
    public class DrarivelItemData: PointMapItemData
    {
        [DataProperty]
        [JsonProperty("clusterCount")]
        public int ClusterCount { get; set; }

        [DataProperty]
        [JsonProperty("buildingId")]
        public Guid BuildingId { get; set; }
    }
}
