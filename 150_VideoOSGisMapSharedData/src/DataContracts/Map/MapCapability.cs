/*
 * A named capability paired with an integer generation, written to JSON as name and generation.
 * Incoming properties it does not recognize go to UnknownData.
 */
using Newtonsoft.Json;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Interfaces;

namespace VideoOS.GisMapSharedData.DataContracts.Map
{
    [ClassDataProperty("MapCapability")]
    public class MapCapability : IUnknownDataProperties, IUnknownInstance
    {
        [DataProperty]
        [JsonProperty("name")]
        public string Name { get; set; }

        [DataProperty]
        [JsonProperty("generation")]
        public int Generation { get; set; }

        #region IUnknownDataProperties Members

        /// <summary>
        ///   All the properties not understood from the received response.
        /// </summary>
        [JsonIgnore]
        public DataProperty[] UnknownData { get; set; }

        #endregion

        #region IUnknownInstance Members

        /// <summary>
        /// JsonIgnore keeps this member out of the JSON, and as an explicit interface member it is
        /// reached only through IUnknownInstance.
        /// </summary>
        [JsonIgnore]
        IUnknownClassData IUnknownInstance.UnknownInstance
        {
            // Returns null because, unlike the item and layer contracts, this contract has no
            // placeholder subclass for an unrecognized type name.
            get { return null; }
        }

        #endregion
    }
}
