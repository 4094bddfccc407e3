/*
 * Four Position values for the upper-left, upper-right, lower-left and lower-right corners, each
 * under a camelCase JSON name.
 */
using Newtonsoft.Json;

using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Interfaces;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [ClassDataProperty("TransformInfo")]
    public class TransformInfo: IUnknownDataProperties
    {
        [DataProperty]
        [JsonProperty("upperLeft")]
        public Position UpperLeft { get; set; }

        [DataProperty]
        [JsonProperty("upperRight")]
        public Position UpperRight { get; set; }

        [DataProperty]
        [JsonProperty("lowerLeft")]
        public Position LowerLeft { get; set; }

        [DataProperty]
        [JsonProperty("lowerRight")]
        public Position LowerRight { get; set; }

        [JsonIgnore]
        public DataProperty[] UnknownData { get; set; }

        /// <summary>
        /// Unlike the other contracts shown, this type has no Unknown subclass and returns null
        /// here, so a caller reading UnknownInstance has to allow for null.
        /// </summary>
        [JsonIgnore]
        IUnknownClassData IUnknownInstance.UnknownInstance => null;
    }
}
