/*
 * Declares the contract for tracking buildings in the map's extent. Buildings to draw are each
 * keyed to a StreamGeometry outline; buildings in the extent that are not drawn are kept in a
 * separate list. An update takes the extent in meters, while the need-to-update check takes a
 * MapRectangle. Implementers are disposable and raise events for active-building and outline
 * changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using ThinkGeo.Core;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Common.Utils;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.Plugin.GisMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.RemoteClient.Plugin.Map.Settings;
using VideoOS.RemoteClient.Plugin.Map.Utilities;
using VideoOS.RemoteClient.UI.Common.WPF.ObservableCollections;
using VideoOS.Shared;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels.Buildings
{
    /// <summary>
    /// The buildings in the map's current extent with their selected floors (BuildingsInExtentManager).
    /// </summary>
    public interface IBuildingsInExtentManager : System.IDisposable
    {
        event EventHandler ActiveBuildingChanged;
        event EventHandler<BuildingOutlineChangedEventArgs> BuildingOutlineChanged;
        /// <summary>
        /// Each building here maps to its outline geometry, the same kind that
        /// GetBuildingOutlineGeometry returns.
        /// </summary>
        Dictionary<IMapBuilding, StreamGeometry> BuildingsInExtent { get; }
        List<IMapBuilding> BuildingsInExtentNotRender { get; }
        void ForceBuildingUpdate(bool newValue);
        StreamGeometry GetBuildingOutlineGeometry(IMapBuilding visibleBuilding);
        bool IntersectsWithActiveBuilding(IMapBuilding building);
        /// <summary>
        /// The check takes a MapRectangle, whereas UpdateBuildingsInExtent takes a RectangleShape
        /// in meters, so callers convert between the two forms.
        /// </summary>
        bool IsBuildingsUpdateNeeded(MapRectangle desiredExtent);
        bool IsInExtent(IMapBuilding building);
        void UpdateBuildingsInExtent(RectangleShape currentExtentInMeters);
        bool IsBuildingLayerVisible { get; }
    }
}
