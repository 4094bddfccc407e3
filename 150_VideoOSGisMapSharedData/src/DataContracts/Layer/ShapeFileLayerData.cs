/*
 * Projection-supported layer that names a repository by Guid and gives fill and line colors as
 * strings, both null until set.
 */
using System;
using Newtonsoft.Json;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts.Layer
{
    [ClassDataProperty("ShapeFileLayerData")]
    public class ShapeFileLayerData : ProjectionSupportedLayerData
    {
        [DataProperty]
        [JsonProperty("repositoryId")]
        public Guid RepositoryId { get; set; }

        /// <summary>
        /// The color strings are stored as given, and nothing here checks their format.
        /// </summary>
        [DataProperty]
        [JsonProperty("fillColor")]
        public string FillColor { get; set; }

        [DataProperty]
        [JsonProperty("lineColor")]
        public string LineColor { get; set; }
	}
}
