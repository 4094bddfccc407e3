using System;
using System.Collections.Generic;
using VideoOS.RemoteClient.GisMapData.Annotations;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapLayers;

namespace VideoOS.RemoteClient.GisMapData.MapBuildings
{
	/// <summary>
	/// The hiding members below only cover the MapLayer overloads. The inherited Add and AddRange
	/// for IMapBuilding stay callable.
	/// </summary>
	public class MapBuildingCollection : BulkObservableCollection<IMapBuilding>
	{
		/// <summary>
		/// AddRange is not available in this collection
		/// </summary>
		public new void AddRange([NotNull]IEnumerable<MapLayer> range)
		{
			// This always throws, whatever is passed, including null.
			throw new NotSupportedException("To add buildings, use GisMapModelController.AddBuildings instead.");
		}

		/// <summary>
		/// Add is not available in this collection
		/// </summary>
		public new void Add(MapLayer layer)
		{
			throw new NotSupportedException("To add buildings, use GisMapModelController.AddBuildings instead.");
		}

		/// <summary>
		/// Insert is not available in this collection
		/// </summary>
		public new void Insert(int pos, MapLayer layer)
		{
			throw new NotSupportedException("To insert buildings, use GisMapModelController.AddBuildings instead.");
		}

	}
}
