/*
 * Tracks which buildings fall in the current map extent and which of those are drawn, caching each
 * drawn building's outline as screen geometry. UpdateBuildingsInExtent rebuilds that cache, shows
 * the selected level's layers of drawn buildings and hides them for buildings that dropped out,
 * then recomputes which drawn buildings overlap the active one and records the extent it used.
 * IsBuildingsUpdateNeeded compares that recorded extent with the desired one, and a dirty flag set
 * on building collection changes forces a rebuild even when the extent is unchanged. A change of
 * active building triggers an immediate rebuild, while an outline edit refreshes only that
 * building's cached geometry. Dispose unhooks the controller handlers.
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
    public class BuildingsInExtentManager : IBuildingsInExtentManager, IDisposable
    {
        private GisMapViewModel _gisMapViewModel;
        private bool _isBuildingsUpdateNeeded;
        /// <summary>
        /// Ids of non-active drawn buildings whose screen bounds overlap the active building's
        /// bounds; refilled by UpdateBuildingsIntersectingWithActiveBuilding.
        /// </summary>
        private readonly HashSet<Guid> _buildingsIntersectingWithActiveBuilding = new HashSet<Guid>();

        /// <summary>
        /// Screen-space outline of each building drawn in the last update; each update replaces the
        /// whole dictionary, while an outline edit overwrites a single entry.
        /// </summary>
        public Dictionary<IMapBuilding, StreamGeometry> BuildingsInExtent { get; private set; } = new Dictionary<IMapBuilding, StreamGeometry>();

        /// <summary>
        /// Buildings that passed the extent filter but are not drawn, because the layer is hidden
        /// or they are too small on screen; cleared and refilled on each update.
        /// </summary>
        public List<IMapBuilding> BuildingsInExtentNotRender { get; private set; } = new List<IMapBuilding>() ;

        public BuildingsInExtentManager(GisMapViewModel gisMapViewModel)
        {
            _gisMapViewModel = gisMapViewModel;
            // The controller is captured once, so the handlers hooked below stay attached to this
            // instance until Dispose removes them.
            BuildingsController = _gisMapViewModel.GisMapModel.BuildingsController;
            AddEventHandlers();
        }

        public event EventHandler<BuildingOutlineChangedEventArgs> BuildingOutlineChanged;
        public event EventHandler ActiveBuildingChanged;

        /// <summary>
        /// Extent recorded at the end of the last update; IsBuildingsUpdateNeeded compares against
        /// it.
        /// </summary>
        internal MapRectangle ExtentInUse { get; private set; }

        public bool IsBuildingLayerVisible
        {
            get { return BuildingsController.BuildingsLayer?.IsVisible ?? false; }
        }

        private IMapExtentManager MapExtentManager
        {
            get { return _gisMapViewModel.MapExtentManager; }
        }

        private IMapBuildingsController BuildingsController { get; }

        private BulkObservableCollection<IMapBuilding> Buildings
        {
            get { return _gisMapViewModel.GisMapModel.Buildings; }
        }

        public void UpdateBuildingsInExtent(RectangleShape currentExtentInMeters)
        {
            // The flag is cleared before the work, so a collection change that arrives during the
            // update marks the cache dirty again.
            _isBuildingsUpdateNeeded = false;

            // Snapshot taken before BuildingsInExtent is replaced, so buildings that leave the
            // drawn set can have their layers hidden further down.
            var oldBuildingsToRender = BuildingsInExtent.Keys.ToList();

            // The active building is included even when its bounds lie outside the extent; the
            // other buildings are tested against MapExtentManager.CurrentExtent, not against the
            // parameter.
            var buildingsInExtent = Buildings.Where(i => i == BuildingsController.ActiveBuilding || MapExtentManager.IsIntersecting(i.Outline.GetBounds(), MapExtentManager.CurrentExtent));

            var newBuildingsToRender = new List<IMapBuilding>();
            BuildingsInExtentNotRender.Clear();

            foreach (var b in buildingsInExtent)
            {
                // A building is drawn only when the layer is visible and it is either the active
                // building or large enough on screen according to
                // SmartMap_DelayLoadBuildingMinSize; anything else goes to
                // BuildingsInExtentNotRender.
                if (BuildingsController.BuildingsLayer.IsVisible && (b == BuildingsController.ActiveBuilding ||
                                                                     MapExtentManager.IsRectangleVisibleOnScreen(currentExtentInMeters.ToGisRectangleLatLong(), b.Outline.GetBounds(), ClientApplicationConfiguration.SmartMap_DelayLoadBuildingMinSize)))
                {
                    newBuildingsToRender.Add(b);
                    // Levels are requested only once the outline is larger than the preview-load
                    // visible extent; the load is not awaited, so the update goes on without the
                    // levels.
                    if (b.IsOutlineLargerThan(b.VisibleExtentForPreviewLevelLoad(MapExtentManager.CurrentExtent.ToRect())))
                    {
                        b.LoadLevelsAsync(_gisMapViewModel.GisMapModel.LoadTokenFactory(null));
                    }
                }
                else
                {
                    BuildingsInExtentNotRender.Add(b);
                }
            }

            // Each drawn building's outline is projected to screen points using the caller's
            // extent in meters and turned into a StreamGeometry keyed by the building.
            BuildingsInExtent = newBuildingsToRender
                .ToDictionary<IMapBuilding, IMapBuilding, StreamGeometry>(building => building,
                    building => MapExtentManager.MapPolygonToScreenPoints(currentExtentInMeters, building.Outline).
                        CreateGeometry());

            // Only the selected level's layers are shown; the building's other levels are left as
            // they are.
            if (BuildingsController.BuildingsLayer != null && BuildingsController.BuildingsLayer.IsVisible)
            {
                newBuildingsToRender.ForEach(b =>
                {
                    var level = b.SelectedLevel;
                    level?.Layers.ForEach(layer => { layer.IsVisible = true; });
                });
            }

            // Buildings drawn before but not now get their selected level's layers hidden, whether
            // or not the buildings layer is visible.
            var buildingsNotIntersecting = oldBuildingsToRender.Except(newBuildingsToRender);
            buildingsNotIntersecting.ForEach(b =>
            {
                var level = b.SelectedLevel;
                level?.Layers.ForEach(layer => { layer.IsVisible = false; });
            });

            // Must run after BuildingsInExtent has been replaced, because it reads the new
            // geometries.
            UpdateBuildingsIntersectingWithActiveBuilding();

            // Records CurrentExtent rather than the meter extent passed in, matching what
            // IsBuildingsUpdateNeeded is given.
            ExtentInUse = MapExtentManager.CurrentExtent;
        }

        /// <summary>
        /// Buildings that are not drawn are ignored and get fresh geometry on the next full update;
        /// a drawn one is reprojected with CurrentExtentInMeters before the overlaps are recomputed
        /// and the event is raised.
        /// </summary>
        public void OnBuildingOutlineEdited(IMapBuilding building)
        {
            if (BuildingsInExtent.ContainsKey(building))
            {
                BuildingsInExtent[building] = MapExtentManager
                    .MapPolygonToScreenPoints(MapExtentManager.CurrentExtentInMeters, building.Outline).CreateGeometry();

                UpdateBuildingsIntersectingWithActiveBuilding();

                BuildingOutlineChanged?.Invoke(this, new BuildingOutlineChangedEventArgs(building, BuildingsInExtent[building]));
            }
        }

        /// <summary>
        /// Throws for any building not drawn in the last update, so callers check IsInExtent first.
        /// </summary>
        public StreamGeometry GetBuildingOutlineGeometry(IMapBuilding visibleBuilding)
        {
            if (BuildingsInExtent.TryGetValue(visibleBuilding, out var geometry))
            {
                return geometry;
            }

            throw new ArgumentOutOfRangeException("Only call GetBuildingOutlineGeometry with a visible building as argument");
        }

        public bool IsInExtent(IMapBuilding building)
        {
            return BuildingsInExtent.ContainsKey(building);
        }

        public bool IntersectsWithActiveBuilding(IMapBuilding building)
        {
            return _buildingsIntersectingWithActiveBuilding.Contains(building.Id);
        }

        /// <summary>
        /// Overlap is tested on the axis-aligned bounding boxes of the screen geometries, not on
        /// the exact outlines, so two L-shaped buildings whose boxes overlap count as intersecting.
        /// Nothing is recorded when there is no active building or it is not drawn.
        /// </summary>
        private void UpdateBuildingsIntersectingWithActiveBuilding()
        {
            _buildingsIntersectingWithActiveBuilding.Clear();

            if (BuildingsController.HasActiveBuilding && BuildingsInExtent.TryGetValue(BuildingsController.ActiveBuilding, out var geometry))
            {
                {
                    var activeBuildingBounds = geometry.Bounds;
                    // Buildings with IsActive set are skipped so the active building is not listed
                    // against itself.
                    BuildingsInExtent.Where(b => b.Key.IsActive == false && b.Value.Bounds.IntersectsWith(activeBuildingBounds)).
                        ForEach(pair => { _buildingsIntersectingWithActiveBuilding.Add(pair.Key.Id); });
                }
            }
        }

        /// <summary>
        /// Does nothing until the view model has an extent manager. On an ActiveBuilding change it
        /// rebuilds with the current meter extent before raising ActiveBuildingChanged, so
        /// listeners see the updated cache.
        /// </summary>
        private void BuildingsController_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (MapExtentManager == null)
            {
                return;
            }

            if (e.PropertyName == nameof(BuildingsController.ActiveBuilding))
            {
                UpdateBuildingsInExtent(MapExtentManager.CurrentExtentInMeters);
                ActiveBuildingChanged?.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Sets the dirty flag before requesting a map refresh, so IsBuildingsUpdateNeeded returns
        /// true even when the extent has not moved.
        /// </summary>
        private async void Buildings_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            _isBuildingsUpdateNeeded = true;
            await _gisMapViewModel.MapControl.RefreshAsync();
        }

        /// <summary>
        /// Lets callers set or clear the dirty flag directly; false drops a pending rebuild unless
        /// the extent also differs.
        /// </summary>
        public void ForceBuildingUpdate(bool newValue)
        {
            _isBuildingsUpdateNeeded = newValue;
        }

        /// <summary>
        /// Always false while the controller has no buildings layer; otherwise true when dirty or
        /// when the desired extent differs from ExtentInUse under MapRectangle's != operator.
        /// </summary>
        public bool IsBuildingsUpdateNeeded(MapRectangle desiredExtent)
        {
            return BuildingsController.BuildingsLayer != null &&
                   (_isBuildingsUpdateNeeded || ExtentInUse != desiredExtent);
        }

        private void AddEventHandlers()
        {
            BuildingsController.PropertyChanged += BuildingsController_PropertyChanged;
            BuildingsController.Buildings.CollectionChanged += Buildings_CollectionChanged;
        }

        private void RemoveEventHandlers()
        {
            BuildingsController.PropertyChanged -= BuildingsController_PropertyChanged;
            BuildingsController.Buildings.CollectionChanged -= Buildings_CollectionChanged;
        }

        internal bool _isDisposed;

        /// <summary>
        /// Only the disposing path sets the flag and unhooks the handlers; repeated calls return
        /// early, and a call with disposing false changes nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_isDisposed)
            {
                return;
            }

            if (disposing)
            {
                _isDisposed = true;
                RemoveEventHandlers();
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
