using Newtonsoft.Json;
using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Interfaces;

namespace VideoOS.GisMapSharedData.DataContracts.Building
{
    /// <summary>
    /// The MapLevelData data
    /// </summary>
    [ClassDataProperty("MapLevelData")]
    public class MapLevelData : IUnknownDataProperties, IUnknownInstance
    {
        /// <summary>
        /// The id of the level
        /// </summary>
        [DataProperty]
        [JsonProperty(PropertyName = "id")]
        public Guid Id { get; set; }

        /// <summary>
        /// The id of the building
        /// </summary>
        [DataProperty]
        [JsonProperty(PropertyName = "buildingId")]
        public Guid BuildingId { get; set; }

        /// <summary>
        /// The name of the level
        /// </summary>
        [DataProperty]
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// The note of the level
        /// </summary>
        [DataProperty]
        [JsonProperty(PropertyName = "note")]
        public string Note { get; set; }

        /// <summary>
        /// The Order of the Level
        /// Lower orders at the end of the list - higher on top
        /// </summary>
        [DataProperty]
        [JsonProperty(PropertyName = "order")]
        public int Order { get; set; }

        /// <summary>
        /// The items of the level
        /// </summary>
        [DataProperty]
        [JsonProperty(PropertyName = "mapItems")]
        public BuildingMapItemData[] MapItems { get; set; }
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
            // A new UnknownMapLevelData is created on each read, with default fields; no values
            // are copied from this level.
            get
            {
                return new UnknownMapLevelData();
            }
        }

        #endregion IUnknownInstance
    }

    /// <summary>
    /// Carries every MapLevelData property plus UnknownTypeName. The ClassDataProperty attribute
    /// does not pass down to it, because Inherited = false.
    /// </summary>
    public class UnknownMapLevelData : MapLevelData, IUnknownClassData
    {
        public string UnknownTypeName { get; set; }
    }
}
