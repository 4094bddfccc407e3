/*
 * Map layer for microphone items. It names a repository by Guid and holds flags for the microphone
 * background disk and title.
 */
using System;
using Newtonsoft.Json;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts.Layer
{
    [ClassDataProperty("MicrophoneItemsLayerData")]
    public class MicrophoneItemsLayerData : MapLayerData
    {
        [DataProperty]
        [JsonProperty("repositoryId")]
        public Guid RepositoryId { get; set; }

        /// <summary>
        /// Both flags are false until set, because that is the default for bool.
        /// </summary>
        [DataProperty]
        [JsonProperty("isMicrophoneBackgroundDiskVisible")]
        public bool IsMicrophoneBackgroundDiskVisible { get; set; }

        [DataProperty]
        [JsonProperty("isMicrophoneTitleVisible")]
        public bool IsMicrophoneTitleVisible { get; set; }
    }
}
