using Newtonsoft.Json;
using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Interfaces;

namespace VideoOS.GisMapSharedData.DataContracts.Building
{
    /// <summary>
    /// The MapBuildingData data
    /// </summary>
    [ClassDataProperty("MapBuildingData")]
    public class MapBuildingData : IUnknownDataProperties, IUnknownInstance
    {
        /// <summary>
        /// The id of the building
        /// </summary>
        [DataProperty]
        [JsonProperty(PropertyName = "id")]
        public Guid Id { get; set; }

        /// <summary>
        /// The id of the Map where the building is located
        /// </summary>
        [DataProperty]
        [JsonProperty(PropertyName = "mapId")]
        public Guid MapId { get; set; }

        /// <summary>
        /// The name of the building
        /// </summary>
        [DataProperty]
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// The note of the building
        /// </summary>
        [DataProperty]
        [JsonProperty(PropertyName = "note")]
        public string Note { get; set; }

        /// <summary>
        /// The outline of the building
        /// </summary>
        [DataProperty]
        [JsonProperty(PropertyName = "outline")]
        public Polygon Outline { get; set; }


        /// <summary>
        /// Id of the default level
        /// </summary>
        [DataProperty]
        [JsonProperty(PropertyName = "defaultLevelId")]
        public Guid DefaultLevelId { get; set; }

        /// <summary>
        /// The Order of the building
        /// </summary>
        [DataProperty]
        [JsonProperty(PropertyName = "order")]
        public int Order { get; set; }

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
            // A new UnknownMapBuildingData is built on each read; nothing is cached, so two reads
            // never return the same object.
            get
            {
                // The returned instance carries none of this object's property values; it starts
                // with default fields.
                return new UnknownMapBuildingData();
            }
        }

        #endregion IUnknownInstance
    }

    /// <summary>
    /// Inherits all MapBuildingData properties and adds UnknownTypeName. ClassDataProperty is not
    /// inherited, because the attribute sets Inherited = false, so this subclass carries no class
    /// data name of its own.
    /// </summary>
    public class UnknownMapBuildingData : MapBuildingData, IUnknownClassData
    {
        public string UnknownTypeName { get; set; }
    }
}
