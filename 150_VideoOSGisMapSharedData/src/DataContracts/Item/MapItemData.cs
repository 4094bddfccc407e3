/*
 * Base contract for every map item: an Id, the Guid of the layer that holds the item, a name and a
 * note, each mapped to a camelCase JSON key. Properties the receiver does not recognize are kept
 * in UnknownData. Through IUnknownInstance the class yields an UnknownMapItemData, the subclass
 * that records an unrecognized remote type name.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Interfaces;

namespace VideoOS.GisMapSharedData.DataContracts.Item
{
    /// <summary>
    /// KnownType lets DataContractSerializer accept these subclasses wherever a MapItemData is
    /// declared, so a new item subclass needs its own entry here to deserialize as its own type.
    /// </summary>
    [ClassDataProperty("MapItemData")]
    [KnownType(typeof(AccessControlUnitMapItemData))]
    [KnownType(typeof(CameraMapItemData))]
    [KnownType(typeof(DeviceMapItemData))]
    [KnownType(typeof(InputMapItemData))]
    [KnownType(typeof(LegacyLinkMapItemData))]
    [KnownType(typeof(LinkMapItemData))]
    [KnownType(typeof(LocationMapItemData))]
    [KnownType(typeof(MicrophoneMapItemData))]
    [KnownType(typeof(OutputMapItemData))]
    [KnownType(typeof(ViewZoneMapItemData))]
    public class MapItemData : IUnknownDataProperties, IUnknownInstance
    {
        [DataProperty]
        [JsonProperty("id")]
        public Guid Id { get; set; }

        [DataProperty]
        [JsonProperty("layerId")]
        public Guid LayerId { get; set; }

        [DataProperty]
        [JsonProperty("name")]
        public string Name { get; set; }

        [DataProperty]
        [JsonProperty("note")]
        public string Note { get; set; }

        #region IUnknownDataProperties Members

        /// <summary>
        ///   All the properties not understood from the received response.
        /// </summary>
        [JsonIgnore]
        public DataProperty[] UnknownData { get; set; }

        #endregion

        #region IUnknownInstance Members

        /// <summary>
        /// JsonIgnore keeps this member out of the JSON, and because it is an explicit interface
        /// member it can be reached only through an IUnknownInstance reference.
        /// </summary>
        [JsonIgnore]
        IUnknownClassData IUnknownInstance.UnknownInstance
        {
            // Each access builds a new, empty UnknownMapItemData, so callers never share one
            // instance.
            get { return new UnknownMapItemData(); }
        }

        #endregion

    }
}
