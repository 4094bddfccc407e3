/*
 * Request body for fetching Drarivel items of one kind within an area, with clustering parameters
 * and the buildings in the current extent. No property is marked Required, so Newtonsoft accepts a
 * body with any of these keys absent and leaves those properties at their defaults.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Building;

namespace VideoOS.EventServer.GisMap.Rest.Dto
{
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class GetGisDrarivelItemsByKindAndAreaRequest
    {
        /// <summary>
        /// A missing "kindId" deserializes to Guid.Empty instead of raising an error.
        /// </summary>
        [JsonProperty("kindId")]
        public Guid KindId { get; set; }
        
        [JsonProperty("area")]
        public Rectangle Area { get; set; }

        /// <summary>
        /// Missing numeric settings become zero: 0.0 for this and MinimumScaleToCluster, and 0 for
        /// ClusterLevelOffset.
        /// </summary>
        [JsonProperty("clusteringThreshold")]
        public double ClusteringThreshold { get; set; }

        [JsonProperty("minimumScaleToCluster")]
        public double MinimumScaleToCluster { get; set; }

        [JsonProperty("clusterLevelOffset")]
        public int ClusterLevelOffset { get; set; }

        /// <summary>
        /// Null when the key is absent, which differs from an empty array sent by the client.
        /// </summary>
        [JsonProperty("buildingsInExtent")]
        public BuildingWithActiveLevelData[] BuildingsInExtent { get; set; }
    }
}
