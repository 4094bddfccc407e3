/*
 * Map layer for output items. It names a repository by Guid and holds flags for the output
 * background disk and title.
 */
using System;
using Newtonsoft.Json;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts.Layer
{
    [ClassDataProperty("OutputItemsLayerData")]
    public class OutputItemsLayerData : MapLayerData
    {
        [DataProperty]
        [JsonProperty("repositoryId")]
        public Guid RepositoryId { get; set; }

        /// <summary>
        /// Both flags are false until set, because that is the default for bool.
        /// </summary>
        [DataProperty]
        [JsonProperty("isOutputBackgroundDiskVisible")]
        public bool IsOutputBackgroundDiskVisible { get; set; }

        [DataProperty]
        [JsonProperty("isOutputTitleVisible")]
        public bool IsOutputTitleVisible { get; set; }
    }
}
