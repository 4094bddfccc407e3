using Newtonsoft.Json;
using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts.Item
{
    /// <summary>
    /// The data properties of the ViewZoneMapItemData data type
    /// </summary>
    [ClassDataProperty("ViewZoneMapItemData")]
    public class ViewZoneMapItemData : MapItemData
    {
        /// <summary>
        /// The Direction of the Camera
        /// </summary>
        [DataProperty]
        [JsonProperty(PropertyName = "viewDirection")]
        public double ViewDirection { get; set; }

        /// <summary>
        /// The Depth of the ViewZone
        /// </summary>
        [DataProperty]
        [JsonProperty(PropertyName = "viewDepth")]
        public double ViewDepth { get; set; }

        /// <summary>
        /// The Field of View for the ViewZone
        /// </summary>
        [DataProperty]
        [JsonProperty(PropertyName = "fieldOfView")]
        public double FieldOfView { get; set; }

        /// <summary>
        /// The camera attached to the ViewZone
        /// </summary>
        [DataProperty]
        [JsonProperty(PropertyName = "dependsOnId")]
        public Guid DependsOnId { get; set; }
    }
}
