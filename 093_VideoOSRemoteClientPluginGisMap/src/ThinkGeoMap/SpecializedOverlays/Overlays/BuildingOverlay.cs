/*
 * Draws map buildings as WPF elements on a canvas placed inside the overlay canvas, and hit-tests
 * them so a click can select a building. Full redraws draw every building whose geometry the
 * BuildingsInExtentManager holds and collect nearby buildings that manager does not track yet.
 * Buffered pans shift the whole canvas by the offset from the last full-redraw extent and then add
 * nearby buildings that have come into view. Each building keeps one BuildingOverlayItem in a
 * dictionary that is reused across redraws, and while a building is active every other item is
 * clipped so the active outline stays uncovered. The manager's outline and active-building events
 * trigger redraws; TryInitAsync hooks them and Dispose unhooks them.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Media;
using ThinkGeo.Core;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using System.Linq;
using VideoOS.RemoteClient.Plugin.GisMap.Settings.MapZoomLevels;
using System.Threading;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using System.Collections.Generic;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Common;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.Buildings;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Overlays
{
    public class BuildingOverlay : Overlay, IMapLayerOverlay, IDisposable
    {
        private IThinkGeoOverlaysManager _host;
        private Canvas _buildingCanvas;
        /// <summary>
        /// Buildings near the view that are not yet drawn; DrawBuildingsOnPan removes each one once
        /// drawn, and each full redraw rebuilds the list.
        /// </summary>
        private List<IMapBuilding> _nearbyBuildings = new List<IMapBuilding>();

        /// <summary>
        /// Extent in meters at the last full redraw; pan geometry is computed against it and
        /// Buffered draws shift the canvas relative to it.
        /// </summary>
        private ThinkGeo.Core.RectangleShape _previousRedrawExtent;

        /// <summary>
        /// A rectangle from -10000 to 10000 on both axes, used as the base that the active outline
        /// is cut out of; anything outside it is not covered by the clip.
        /// </summary>
        private RectangleGeometry _largeRectangleGeometry = new RectangleGeometry(new System.Windows.Rect(new System.Windows.Point(-10000, -10000), new System.Windows.Point(10000, 10000)));

        /// <summary>
        /// Items are only added here in this class, so each building gets the same element on every
        /// redraw.
        /// </summary>
        private Dictionary<IMapBuilding, BuildingOverlayItem> _buildingItems = new Dictionary<IMapBuilding, BuildingOverlayItem>();

        private BuildingMapLayer _buildingMapLayer = null;

        private MapLayerHandler _mapLayerHandler;

        public IThinkGeoOverlaysManager Host => _host;

        public IGisMapModel Model => Host.HostController.Model;

        public MapBuildingsController BuildingsController => (MapBuildingsController)_buildingMapLayer.Model.BuildingsController;

        protected bool _disposed;

        public bool IsSupported_DrawnEvent => false;

        public bool IsRendered => true;

        public Guid OverlayId => _buildingMapLayer.Id;

        public Task<bool> TryInitAsync([NotNull] IThinkGeoOverlaysManager host, IMapLayer mapLayer)
        {
            host.NullCheck();
            // A null mapLayer also fails this test and gives ArgumentException, not a
            // null-reference error.
            if (!(mapLayer is BuildingMapLayer))
            {
                throw new ArgumentException("Expected of BuildingMapLayer-type.", nameof(mapLayer));
            }
            _buildingMapLayer = (BuildingMapLayer)mapLayer;
            _host = host;
            Name = _buildingMapLayer.Name;
            AddEventHandlers();
            _mapLayerHandler = new MapLayerHandler(_buildingMapLayer, this);
            _buildingCanvas = new Canvas();
            // Buildings go on their own child canvas, so clearing it or setting its transform
            // leaves the rest of OverlayCanvas alone.
            OverlayCanvas.Children.Add(_buildingCanvas);
            return Task.FromResult(true);
        }

        public override bool IsVisible
        {
            get => base.IsVisible;
            set
            {
                // The setter runs its side effects even when the value is unchanged.
                base.IsVisible = value;

                if (!IsVisible)
                {
                    // Hiding only detaches the drawn items; the cached items in _buildingItems are
                    // kept for reuse.
                    _buildingCanvas.Children.Clear();
                }
                else
                {
                    BuildingsInExtentManager.ForceBuildingUpdate(true);
                }

                RequestRefreshAsync().ConfigureAwait(false);
            }
        }

        public Task OnMapLayerUpdatedAsync(string changedProperty)
        {
            return Task.CompletedTask;
        }

        public async Task RequestRefreshAsync()
        {
            // Cancels outstanding work on the shared token handler, then refreshes using its
            // current token.
            GisMap.Utils.CancellationTokenHandler.CancelToken();
            await RefreshAsync(GisMap.Utils.CancellationTokenHandler.Token);
        }

        public IThinkGeoMapExtentManager MapExtentManager => Host.MapControl.MapExtentManager;

        /// <summary>
        /// Mouse input on map. Call this method to see if we clicked on a MapBuilding and if so select it.
        /// </summary>
        /// <param name="mousePositionRelativeToMap"></param>
        public bool TrySelectBuilding(System.Windows.Point mousePositionRelativeToMap)
        {
            // Hover state is not updated here; only the hit result matters.
            var hitTestResult = HitTestVisibleBuildings(mousePositionRelativeToMap, false);
            //first building or null:
            if (hitTestResult.Count == 0)
            {
                // A click on empty map clears the active building.
                BuildingsController.DeactivateActiveBuilding();
                return false;
            }

            // Returns true once a building was hit, without waiting for activation to finish.
            Task<bool> activateTask = BuildingsController.ActivateBuildingAsync(hitTestResult.First());
            return true;
        }

        public List<IMapBuilding> HitTestVisibleBuildings(System.Windows.Point mousePositionRelativeToMap, bool updateIsMouseOver = false)
        {
            var result = new List<IMapBuilding>();
            bool isMouseOverSet = false;
            var activeBuildingItemPresent = false;
            var activeBuildingItem = default(BuildingOverlayItem);
            // The active building is tested first, so it leads the result and takes hover even if
            // other items are drawn above it; its hover flag is set whatever updateIsMouseOver is.
            if (BuildingsController.HasActiveBuilding &&
                _buildingItems.TryGetValue(BuildingsController.ActiveBuilding, out activeBuildingItem))
            {
                if (activeBuildingItem.Contains(mousePositionRelativeToMap))
                {
                    result.Add(activeBuildingItem.Building);
                    activeBuildingItem.IsMouseHover = true;
                    isMouseOverSet = true;
                }
                else
                {
                    activeBuildingItem.IsMouseHover = false;
                }
            }
            // Later children are drawn on top, so Reverse tests the topmost first. Example:
            // children A, B, C with B and C under the point gives [C, B], and TrySelectBuilding
            // picks C.
            foreach (var buildingItem in _buildingCanvas.Children.OfType<BuildingOverlayItem>().Reverse())
            {
                // activeBuildingItem stays null when nothing is active, so only a real active item
                // is skipped.
                if (buildingItem == activeBuildingItem)
                {
                    //Skip it, this item is already tested
                    continue;
                }
                var contains = buildingItem.Contains(mousePositionRelativeToMap);
                if (contains)
                {
                    result.Add(buildingItem.Building);
                }

                if (updateIsMouseOver)
                {
                    // Only the first hit gets hover; every other item is cleared.
                    if (!isMouseOverSet && contains)
                    {
                        buildingItem.IsMouseHover = true;
                        isMouseOverSet = true;
                    }
                    else
                    {
                        buildingItem.IsMouseHover = false;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Get buildings from current mouse position
        /// </summary>
        public List<IMapBuilding> GetBuildingsAtMousePosition()
        {
            return HitTestVisibleBuildings(MapExtentManager.GetMousePositionOnMapScreen(), false);
        }

        private IBuildingsInExtentManager BuildingsInExtentManager => Host.HostController.ViewModel.BuildingsInExtentManager;

        protected override Task DrawAsyncCore(RectangleShape targetExtent, OverlayRefreshType overlayRefreshType, CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                return Task.CompletedTask;
            }

            // A hidden overlay draws nothing, and its canvas was already cleared by IsVisible.
            if (!IsVisible)
            {
                return Task.CompletedTask;
            }

            if (overlayRefreshType == OverlayRefreshType.ReloadAll ||
                overlayRefreshType == OverlayRefreshType.Recalculate)
            {
                // Rebuild Map Buildings
                _nearbyBuildings = GetNearbyBuildings(targetExtent.ToGisRectangleLatLong());
                RedrawBuildings(targetExtent.ToGisRectangleLatLong());
                _previousRedrawExtent = targetExtent;
                // The new geometry is drawn for the current extent, so any pan shift left over
                // must be dropped.
                _buildingCanvas.RenderTransform = null;
            }
            else if (overlayRefreshType == OverlayRefreshType.Buffered)
            {
                // Example: if the old upper-left maps to screen (120, 40) and the new one to (0,
                // 0), the canvas moves by (120, 40).
                var oldScreenPoint = MapExtentManager.WorldPointToScreenPoint(targetExtent, _previousRedrawExtent.UpperLeftPoint);
                var newScreenPoint = MapExtentManager.WorldPointToScreenPoint(targetExtent, targetExtent.UpperLeftPoint);

                var relativeMousePosition = new System.Windows.Point
                {
                    X = (oldScreenPoint.X - newScreenPoint.X),
                    Y = (oldScreenPoint.Y - newScreenPoint.Y)
                };

                // Move the existing drawings.
                _buildingCanvas.RenderTransform = new TranslateTransform(relativeMousePosition.X, relativeMousePosition.Y);

                // After the shift, nearby buildings that have just come into view are added.
                DrawBuildingsOnPan(targetExtent);
            }

            return Task.CompletedTask;
        }

        private List<IMapBuilding> GetNearbyBuildings(MapRectangle currentExtent)
        {
            // Take all buildings in Model that are not already in the InNearbyExtentManager
            return Model.Buildings.Where(building =>
                    !BuildingsInExtentManager.IsInExtent(building) &&
                    (building == BuildingsController.ActiveBuilding ||
                     MapExtentManager.IsRectangleVisibleOnScreen(currentExtent, building.Outline.GetBounds(), ClientApplicationConfiguration.SmartMap_DelayLoadBuildingMinSize, 800, 0)))
                .ToList();
        }

        private void RedrawBuildings(MapRectangle currentExtent)
        {
            // Cleared before the layer check, so a hidden buildings layer leaves nothing drawn.
            _buildingCanvas.Children.Clear();

            var layerStatus = Model.BuildingsController.BuildingsLayer;

            if (layerStatus?.IsVisible != true)
            {
                return;
            }

            var rect = currentExtent.ToRect();
            foreach (var item in BuildingsInExtentManager.BuildingsInExtent)
            {
                var building = item.Key;
                var streamGeometry = item.Value;

                //Instead of clearing the canvas and adding the new buildingOverlayItem - use them from dictionary
                var buildingOverlayItem = GetBuildingItem(building);
                buildingOverlayItem.Draw(streamGeometry);

                _buildingCanvas.Children.Add(buildingOverlayItem);

                // While another building is active, this item is clipped to everything except the
                // active outline, so it never paints over the active building.
                if (!building.IsActive && building.Host.HasActiveBuilding)
                {
                    // Clear the inactive polygons if filled.
                    buildingOverlayItem.Clip = InvertGeometry(BuildingsInExtentManager.BuildingsInExtent[BuildingsController.ActiveBuilding]);
                }
                else
                {
                    buildingOverlayItem.Clip = null;
                }
            }
        }

        private Geometry InvertGeometry(StreamGeometry streamGeometry)
        {
            // Exclude gives the large rectangle with the active building's outline cut out.
            return Geometry.Combine(_largeRectangleGeometry, BuildingsInExtentManager.BuildingsInExtent[BuildingsController.ActiveBuilding], GeometryCombineMode.Exclude, null);
        }

        private void DrawBuildingsOnPan(RectangleShape extentInMeters)
        {
            var buildingsToPaintNow = _nearbyBuildings
                .Where(building => MapExtentManager.IsRectangleVisibleOnScreen(
                    extentInMeters.ToGisRectangleLatLong(),
                    building.Outline.GetBounds(),
                    ClientApplicationConfiguration.SmartMap_DelayLoadBuildingMinSize))
                .ToList();

            foreach (var building in buildingsToPaintNow)
            {
                // Removing the building means each nearby building is added at most once until the
                // next full redraw.
                _nearbyBuildings.Remove(building);

                var buildingCanvas = GetBuildingItem(building);
                if (!_buildingCanvas.Children.Contains(buildingCanvas))
                {
                    // Geometry uses _previousRedrawExtent rather than the current extent because
                    // the whole canvas is already translated by the pan offset.
                    var streamGeometry = GeometryHelper.CreateGeometry(MapExtentManager.MapPolygonToScreenPoints(building.Outline, _previousRedrawExtent), true, true);
                    buildingCanvas.Draw(streamGeometry);

                    _buildingCanvas.Children.Add(buildingCanvas);
                }
            }
        }

        private BuildingOverlayItem GetBuildingItem(IMapBuilding building)
        {
            // Items are created lazily and cached per building.
            if (!_buildingItems.TryGetValue(building, out var buildingOverlayItem))
            {
                buildingOverlayItem = new BuildingOverlayItem(building, MapExtentManager, Host);
                _buildingItems.Add(building, buildingOverlayItem);
            }
            return buildingOverlayItem;
        }

        private void BuildingsInExtentManager_ActiveBuildingChanged(object sender, EventArgs e)
        {
            //remember our visible extent so we can move our drawings relative to it on the next redraw:
            _previousRedrawExtent = MapExtentManager.CurrentExtentInMeters;
            //reset our "draw" translate-transform. We draw at our drawExtent and then transform:
            _buildingCanvas.RenderTransform = null;
            //redraw visible buildings:
            RedrawBuildings(MapExtentManager.CurrentExtentInMeters.ToGisRectangleLatLong());
        }

        private async void BuildingsInExtentManager_VisibleBuildingOutlineChanged(object sender, BuildingOutlineChangedEventArgs e)
        {
            // An outline change forces a full ReloadAll draw of the current extent using the
            // shared token.
            await DrawAsyncCore(MapExtentManager.CurrentExtentInMeters, OverlayRefreshType.ReloadAll, GisMap.Utils.CancellationTokenHandler.Token);
        }

        private void AddEventHandlers()
        {
            BuildingsInExtentManager.BuildingOutlineChanged += BuildingsInExtentManager_VisibleBuildingOutlineChanged;
            BuildingsInExtentManager.ActiveBuildingChanged += BuildingsInExtentManager_ActiveBuildingChanged;
        }

        private void RemoveEventHandlers()
        {
            BuildingsInExtentManager.BuildingOutlineChanged -= BuildingsInExtentManager_VisibleBuildingOutlineChanged;
            BuildingsInExtentManager.ActiveBuildingChanged -= BuildingsInExtentManager_ActiveBuildingChanged;
        }

        protected override void Dispose(bool disposing)
        {
            // Repeated calls and the finalizer path (disposing false) return at once; cleanup runs
            // once.
            if (_disposed ||
                !disposing)
            {
                return;
            }

            _disposed = true;

            // Unhooking the extent-manager events stops them from calling into a disposed overlay.
            RemoveEventHandlers();
            _mapLayerHandler.Dispose();
            _buildingMapLayer = null;

            base.Dispose(disposing);
        }
    }
}
