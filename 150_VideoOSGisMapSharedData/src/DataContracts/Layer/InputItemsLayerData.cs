/*
 * Map layer for input items. It names a repository by Guid and holds flags for the input
 * background disk and title.
 */
using System;
using Newtonsoft.Json;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts.Layer
{
    [ClassDataProperty("InputItemsLayerData")]
    public class InputItemsLayerData : MapLayerData
    {
        [DataProperty]
        [JsonProperty("repositoryId")]
        public Guid RepositoryId { get; set; }

        /// <summary>
        /// Both flags are false until set, because that is the default for bool.
        /// </summary>
        [DataProperty]
        [JsonProperty("isInputBackgroundDiskVisible")]
        public bool IsInputBackgroundDiskVisible { get; set; }

        [DataProperty]
        [JsonProperty("isInputTitleVisible")]
        public bool IsInputTitleVisible { get; set; }
    }
}
