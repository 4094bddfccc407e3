/*
 * Base contract for map layers: the layer Id, the Guid of its map, a name, a note, an integer
 * order and an integer modifiers value. Like MapItemData, it keeps unrecognized properties in
 * UnknownData and offers a placeholder for an unrecognized type through IUnknownInstance.
 * MapLayerData adds visibility, extent and level, and every layer type in the KnownType list is
 * MapLayerData or derives from it.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Interfaces;

namespace VideoOS.GisMapSharedData.DataContracts.Layer
{
	/// <summary>
	/// KnownType lets DataContractSerializer deserialize MapLayerData and its subclasses wherever a
	/// MapLayerBrowseData is declared, so a new layer type needs its own entry here.
	/// </summary>
	[ClassDataProperty("MapLayerBrowseData")]
    [KnownType(typeof(MapLayerData))]
    [KnownType(typeof(BingMapLayerData))]
    [KnownType(typeof(BuildingLayerData))]
    [KnownType(typeof(CADLayerData))]
    [KnownType(typeof(CameraItemsLayerData))]
    [KnownType(typeof(GoogleMapLayerData))]
    [KnownType(typeof(ImageLayerData))]
    [KnownType(typeof(InputItemsLayerData))]
    [KnownType(typeof(LegacyLinkItemsLayerData))]
    [KnownType(typeof(LinkItemsLayerData))]
    [KnownType(typeof(LocationItemsLayerData))]
    [KnownType(typeof(MicrophoneItemsLayerData))]
    [KnownType(typeof(DrarivelLayerData))]
    [KnownType(typeof(OpenStreetMapLayerData))]
    [KnownType(typeof(OutputItemsLayerData))]
    [KnownType(typeof(ProjectionSupportedLayerData))]
    [KnownType(typeof(ShapeFileLayerData))]
    [KnownType(typeof(ViewZoneItemsLayerData))]
	public class MapLayerBrowseData : IUnknownDataProperties, IUnknownInstance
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
		/// Order is a plain int, and nothing in this contract checks its range or whether it is
		/// unique among a map's layers.
		/// </summary>
		[DataProperty]
		[JsonProperty("order")]
		public int Order { get; set; }

		[DataProperty]
		[JsonProperty("modifiers")]
		public int Modifiers { get; set; }

		#region IUnknownDataProperties Members

		/// <summary>
		///   All the properties not understood from the received response.
		/// </summary>
		[JsonIgnore]
		public DataProperty[] UnknownData { get; set; }

		#endregion

		#region IUnknownInstance Members

		/// <summary>
		/// JsonIgnore keeps this member out of the JSON. MapLayerData re-implements the interface,
		/// so for MapLayerData and its subclasses the interface call goes to that class's getter
		/// instead of this one.
		/// </summary>
		[JsonIgnore]
		IUnknownClassData IUnknownInstance.UnknownInstance
		{
			// Each access returns a new UnknownMapLayerBrowseData; only objects that are not
			// MapLayerData or one of its subclasses reach this getter.
			get { return new UnknownMapLayerBrowseData(); }
		}

		#endregion
	}
}
