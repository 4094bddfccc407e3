/*
 * Map layer that names a repository by Guid and carries its own TransformInfo; unlike
 * CADLayerData, it has no SRID or OriginalExtent.
 */
using System;
using Newtonsoft.Json;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts.Layer
{
    [ClassDataProperty("ImageLayerData")]
    public class ImageLayerData : MapLayerData
    {
        [DataProperty]
        [JsonProperty("repositoryId")]
        public Guid RepositoryId { get; set; }

        [DataProperty]
        [JsonProperty("transformInfo")]
        public TransformInfo TransformInfo { get; set; }
    }
}
