/*
 * A saved view point on a map: its own Id, the owning map's Id, a name and note, a viewport
 * rectangle and a zoom value, two camera display flags, and the Ids of layers to hide. Incoming
 * properties it does not recognize go to UnknownData, and no unknown-type placeholder is offered.
 */
using System;
using Newtonsoft.Json;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Interfaces;

namespace VideoOS.GisMapSharedData.DataContracts.Map
{
    [ClassDataProperty("MapViewPointData")]
    public class MapViewPointData : IUnknownDataProperties, IUnknownInstance
    {
        [DataProperty]
        [JsonProperty("id")]
        public Guid Id { get; set; }

        [DataProperty]
        [JsonProperty("mapId")]
        public Guid MapId { get; set; }

        [DataProperty]
        [JsonProperty("name")]
        public string Name { get; set; }

        [DataProperty]
        [JsonProperty("note")]
        public string Note { get; set; }

        /// <summary>
        /// The JSON key is viewPort with a capital P, not the viewport key used by MapSettingsData,
        /// and renaming the property would leave the key unchanged.
        /// </summary>
        [DataProperty]
        [JsonProperty("viewPort")]
        public Rectangle Viewport { get; set; }

        [DataProperty]
        [JsonProperty("zoom")]
        public double Zoom { get; set; }

        /// <summary>
        /// Both camera flags are false until set.
        /// </summary>
        [DataProperty]
        [JsonProperty("isCameraBackgroundDiskVisible")]
        public bool IsCameraBackgroundDiskVisible { get; set; }

        [DataProperty]
        [JsonProperty("isCameraTitleVisible")]
        public bool IsCameraTitleVisible { get; set; }

        /// <summary>
        /// This array of layer Ids stays null until set, which differs from an empty array.
        /// </summary>
        [DataProperty]
        [JsonProperty("hiddenLayersIds")]
        public Guid[] HiddenLayersIds { get; set; }

        #region IUnknownDataProperties Members

        /// <summary>
        ///   All the properties not understood from the received response.
        /// </summary>
        [JsonIgnore]
        public DataProperty[] UnknownData { get; set; }

        #endregion

        #region IUnknownInstance Members

        [JsonIgnore]
        IUnknownClassData IUnknownInstance.UnknownInstance
        {
            // Returns null, so this contract offers no placeholder for an unrecognized type.
            get { return null; }
        }

        #endregion
    }
}
