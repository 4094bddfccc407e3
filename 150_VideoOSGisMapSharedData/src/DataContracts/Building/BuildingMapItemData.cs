using Newtonsoft.Json;
using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Interfaces;

namespace VideoOS.GisMapSharedData.DataContracts.Building
{
    /// <summary>
    /// The BuildingMapItemData data
    /// </summary>
    [ClassDataProperty("BuildingMapItemData")]
    public class BuildingMapItemData : IUnknownDataProperties, IUnknownInstance
    {
        /// <summary>
        /// The id of the item
        /// </summary>
        [DataProperty]
        [JsonProperty(PropertyName = "id")]
        public Guid Id { get; set; }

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
            // Returns null, so no unknown-class placeholder is offered for this type, unlike
            // MapBuildingData and MapLevelData which hand back an Unknown subclass.
            get
            {
                // Callers reading UnknownInstance through the interface must handle a null result
                // for this class.
                return null;
            }
        }

        #endregion IUnknownInstance
    }
}
