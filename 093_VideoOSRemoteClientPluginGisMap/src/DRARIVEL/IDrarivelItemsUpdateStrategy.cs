using System;
using System.Collections.Generic;

using ThinkGeo.Core;

using VideoOS.GisMapSharedData.DataContracts;

namespace VideoOS.RemoteClient.Plugin.GisMap.DRARIVEL
{
	/// <summary>
	/// Describes object that controls a strategy of <see cref="IDrarivelItemOverlay"/>'s update of its content.
	/// </summary>
	internal interface IDrarivelItemsUpdateStrategy
	{
		/// <summary>
		/// Original map scale.
		/// </summary>
		double Scale { get; }

		/// <summary>
		/// Extent of the map in screen coordinates.
		/// </summary>
		Rectangle Extent { get; }

		/// <summary>
		/// Flag that shows if building-aware layer or one of its overlay is visible on the map.
		/// </summary>
		bool IsBuildingLayerVisible { get; }

		/// <summary>
		/// Collection of pairs [buildingId - homeLocationId] for all farthest buildings in the map's current extent.
		/// </summary>
		IDictionary<Guid, Guid?> BuildingsInExtent { get; }

		/// <summary>
		/// Checks whether the current extent and/or scale of the map
		/// are changed enough to trigger content update.
		/// </summary>
		/// <param name="refreshType"><see cref="OverlayRefreshType"/> of zoom/pan/etc. event.</param>
		/// <returns>True if content of map should be updated, false otherwise.</returns>
		bool IsUpdateNeeded(OverlayRefreshType refreshType);

		/// <summary>
		/// Forces content update on next map update.
		/// </summary>
		void ForceUpdate();
	}
}
