/*
 * Map-wide view settings: a viewport rectangle and upper and lower zoom limits as doubles. It
 * keeps unrecognized incoming properties in UnknownData but, unlike the item and layer contracts,
 * offers no placeholder for an unknown type.
 */
using Newtonsoft.Json;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Interfaces;

namespace VideoOS.GisMapSharedData.DataContracts.Map
{
    [ClassDataProperty("MapSettingsData")]
    public class MapSettingsData : IUnknownDataProperties, IUnknownInstance
    {
        [DataProperty]
        [JsonProperty("viewport")]
        public Rectangle Viewport { get; set; }

        /// <summary>
        /// Nothing here checks that ZoomMin stays at or below ZoomMax, and both are 0 until set.
        /// </summary>
        [DataProperty]
        [JsonProperty("zoomMax")]
        public double ZoomMax { get; set; }

        [DataProperty]
        [JsonProperty("zoomMin")]
        public double ZoomMin { get; set; }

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
            // Returns null, so no placeholder instance exists for this contract.
            get { return null; }
        }

        #endregion
    }
}
