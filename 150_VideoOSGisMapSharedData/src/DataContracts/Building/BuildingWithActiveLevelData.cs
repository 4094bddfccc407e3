using Newtonsoft.Json;
using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Interfaces;

namespace VideoOS.GisMapSharedData.DataContracts.Building
{
    /// <summary>
    /// The BuildingWithActiveLevelData data
    /// </summary>
    [ClassDataProperty("BuildingWithActiveLevelData")]
    public class BuildingWithActiveLevelData : IUnknownDataProperties, IUnknownInstance
    {
        /// <summary>
        /// The id of the building
        /// </summary>
        [DataProperty]
        [JsonProperty(PropertyName = "id")]
        public Guid Id { get; set; }

        /// <summary>
        /// The Id of the active level
        /// </summary>
        [DataProperty]
        [JsonProperty(PropertyName = "activeLevelId")]
        public Guid ActiveLevelId { get; set; }

        #region IUnknownDataProperties Members

        /// <summary>
        /// This data is not serialized or deserialized by the CommandBroker since this property is JsonIgnored
        /// </summary>
        [JsonIgnore]
        public DataProperty[] UnknownData { get; set; }
        #endregion IUnknownDataProperties Members

        #region IUnknownInstance Members

        /// <summary>
        /// This property is not serialized or deserialized by the CommandBroker since this property is JsonIgnored
        /// </summary>
        [JsonIgnore]
        IUnknownClassData IUnknownInstance.UnknownInstance
        {
            // Returns null, so this class offers no unknown-class placeholder; callers going
            // through IUnknownInstance must expect null here.
            get
            {
                // Differs from MapBuildingData and MapLevelData, which return a fresh Unknown
                // subclass instance.
                return null;
            }
        }

        #endregion IUnknownInstance
    }
}
