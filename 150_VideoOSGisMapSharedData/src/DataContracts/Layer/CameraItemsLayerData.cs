/*
 * Map layer for camera items. It names a repository by Guid and holds flags for the camera
 * background disk and title.
 */
using System;
using Newtonsoft.Json;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts.Layer
{
    [ClassDataProperty("CameraItemsLayerData")]
    public class CameraItemsLayerData : MapLayerData
    {
        [DataProperty]
        [JsonProperty("repositoryId")]
        public Guid RepositoryId { get; set; }

        /// <summary>
        /// Both flags are false until set, because that is the default for bool.
        /// </summary>
        [DataProperty]
        [JsonProperty("isCameraBackgroundDiskVisible")]
        public bool IsCameraBackgroundDiskVisible { get; set; }

        [DataProperty]
        [JsonProperty("isCameraTitleVisible")]
        public bool IsCameraTitleVisible { get; set; }
    }
}
