/*
 * Draws one shapefile map layer as a ThinkGeo layer overlay and keeps it in step with its map
 * layer and with the building it may belong to. TryInitAsync binds the host and map layer, reuses
 * or builds the ShapeFileFeatureLayer, and subscribes to building events only for layers on a
 * building level. OnMapLayerUpdatedAsync rebuilds, restyles or hides the feature layer, depending
 * on which map-layer property changed. After each draw and on building events, a clipping geometry
 * is derived from the building outline and set on the canvases in OverlayCanvas. Draw events drive
 * a progress helper and the host status, and Dispose undoes the subscriptions and closes the
 * feature layer.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Media;
using ThinkGeo.Core;
using VideoOS.RemoteClient.GisMapData.Common;
using static VideoOS.RemoteClient.GisMapData.Extensions;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Common;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.Buildings;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Utilities;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Overlays
{
    /// <summary>
    /// Class for showing a Shapefile Overlay
    /// </summary>
    public class ShapeFileOverlay : LayerOverlay, IDelayLoadOverlay, IMapLayerOverlay
    {
        #region Fields

        private ShapeFileMapLayer _shapeFileMapLayer;
        private IThinkGeoOverlaysManager _host;
        private MapLayerHandler _mapLayerHandler;
        /// <summary>
        /// Extent of the last Default or External refresh; only its null state is read, to tell
        /// whether a full refresh has happened yet.
        /// </summary>
        private RectangleShape _lastRedrawExtent;
        private bool _isRendered;
        private OverlayDrawingProgressHelper _overlayDrawingProgressHelper;
        private ShapeFileFeatureLayer _shapeFileFeatureLayer;
        /// <summary>
        /// Clip last applied to the canvases; null means no clip has been applied.
        /// </summary>
        private Geometry _buildingClipping;
        private IBuildingsInExtentManager _buildingsInExtentManager;

        /// <summary>
        /// Set once so a repeated Dispose call returns early instead of unsubscribing and closing
        /// twice.
        /// </summary>
        protected bool _disposed = false;

        #endregion Fields

        #region Constructors

        public ShapeFileOverlay()
        {
            // The whole view is drawn as one tile, and drawing errors are drawn into the overlay
            // rather than thrown.
            TileType = TileType.SingleTile;
            DrawingExceptionMode = DrawingExceptionMode.DrawException;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Read through Host on every access, so it is only usable after TryInitAsync has set
        /// _host.
        /// </summary>
        private IThinkGeoMapExtentManager MapExtentManager => Host.MapControl.MapExtentManager;

        public bool IsSupported_DrawnEvent => true;

        public bool IsRendered => _isRendered;

        /// <inheritdoc cref="IMapLayerOverlay.OverlayId"/>
        public Guid OverlayId => _shapeFileMapLayer.Id;

        /// <inheritdoc cref="IDelayLoadOverlay.Host"/>
        public IThinkGeoOverlaysManager Host => _host;

        #endregion Properties

        #region IMapLayerOverlay

        /// <summary>
        /// Always completes synchronously with true. _host and _shapeFileMapLayer must be set
        /// before AddShapeFileFeatureLayer, which reads both. The building events are subscribed
        /// only when the layer has a Level, and Dispose unsubscribes under the same condition.
        /// </summary>
        public Task<bool> TryInitAsync([NotNull] IThinkGeoOverlaysManager host, IMapLayer mapLayer)
        {
            _shapeFileMapLayer = mapLayer as ShapeFileMapLayer;
            _host = host;
            Name = _shapeFileMapLayer.Name;

            // The tile cache exists only when this setting is on; a TransformInfo change clears
            // it.
            if (ClientApplicationConfiguration.SmartMap_ShapeFileTileCacheEnabled)
            {
                TileCache = TileCacheHelper.CreateFileBitmapTileCache(_shapeFileMapLayer);
            }

            _mapLayerHandler = new MapLayerHandler(_shapeFileMapLayer, this);
            _buildingsInExtentManager = Host.HostController.ViewModel.BuildingsInExtentManager;

            // With no file name, no feature layer is added until a later FileName change supplies
            // one.
            if (!string.IsNullOrEmpty(_shapeFileMapLayer.FileName))
            {
                AddShapeFileFeatureLayer();
            }

            _overlayDrawingProgressHelper = new OverlayDrawingProgressHelper(host, this);

            if (IsInBuilding)
            {
                _buildingsInExtentManager.BuildingOutlineChanged += BuildingsInExtentManager_BuildingOutlineChanged;
                _buildingsInExtentManager.ActiveBuildingChanged += BuildingsInExtentManager_ActiveBuildingChanged;
            }

            return Task.FromResult(true);
        }

        /// <summary>
        /// Dispatches on the changed property's name. A new file or a new transform replaces the
        /// feature layer, and color changes restyle the existing one in place. Entering reposition
        /// mode hides the overlay and renders a preview from the current feature layer.
        /// </summary>
        public async Task OnMapLayerUpdatedAsync(string changedProperty)
        {
            if (changedProperty == nameof(_shapeFileMapLayer.FileName)
                && !string.IsNullOrEmpty(_shapeFileMapLayer.FileName))
            {
                if (_shapeFileFeatureLayer != null && Layers.Contains(_shapeFileFeatureLayer))
                {
                    Layers.Remove(_shapeFileFeatureLayer);
                }

                AddShapeFileFeatureLayer();
            }
            else if (changedProperty is nameof(_shapeFileMapLayer.FillColor)
                        or nameof(_shapeFileMapLayer.LineColor))
            {
                if (_shapeFileFeatureLayer != null)
                {
                    SetStyle(_shapeFileMapLayer, _shapeFileFeatureLayer);
                }
            }
            else if (changedProperty == nameof(ShapeFileMapLayer.IsRepositionMode))
            {
                // The IsVisible setter forces false while IsRepositionMode is true, so this
                // assignment only takes effect when leaving reposition mode.
                IsVisible = !_shapeFileMapLayer.IsRepositionMode;

                if (_shapeFileMapLayer.IsRepositionMode)
                {
                    await PreviewHelper.GeneratePreviewBitmapAsync(_shapeFileMapLayer, _shapeFileFeatureLayer);
                }
            }
            else if (changedProperty == nameof(_shapeFileMapLayer.TransformInfo))
            {
                if (_shapeFileFeatureLayer != null && Layers.Contains(_shapeFileFeatureLayer))
                {
                    Layers.Remove(_shapeFileFeatureLayer);
                }

                if (ClientApplicationConfiguration.SmartMap_ShapeFileTileCacheEnabled)
                {
                    // Cached tiles were drawn with the old transform and would show the shapes in
                    // their previous position.
                    TileCacheHelper.ClearTileCache(_shapeFileMapLayer, TileCache);
                }

                AddShapeFileFeatureLayer();
            }
        }

        /// <summary>
        /// Cancels the handler's token first, so an earlier refresh still running sees
        /// cancellation, then refreshes with CancellationTokenHandler.Token.
        /// </summary>
        public async Task RequestRefreshAsync()
        {
            CancellationTokenHandler.CancelToken();

            await RefreshAsync(CancellationTokenHandler.Token);
        }

        #endregion IMapLayerOverlay

        /// <summary>
        /// A cancelled draw returns before drawing and before touching the clip. Otherwise the clip
        /// is updated after the base draw, so it is set on the canvases that the draw leaves in
        /// OverlayCanvas.
        /// </summary>
        protected override async Task DrawAsyncCore(RectangleShape targetExtent, OverlayRefreshType refreshType, CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            await base.DrawAsyncCore(targetExtent, refreshType, cancellationToken);
            UpdateBuildingRelatedProperties(targetExtent, refreshType);
        }

        #region Private Methods

        /// <summary>
        /// A layer prerendered by the host for this map layer's Id is taken as is, with no
        /// projection, style or extent work. A new layer gets a projection only if the helper
        /// returns one, then the colors from the map layer. Its extent is computed once, when the
        /// stored extent is empty, and the map is saved so that later loads skip this step. Either
        /// way, the layer is added to Layers last.
        /// </summary>
        private void AddShapeFileFeatureLayer()
        {
            var layer = _host.TryGetAndRemovePrerenderedOverlay(_shapeFileMapLayer.Id);

            if (layer != null)
            {
                _shapeFileFeatureLayer = (ShapeFileFeatureLayer)layer;
            }
            else
            {
                _shapeFileFeatureLayer = CreateShapeFileFeatureLayer(_shapeFileMapLayer.FileName);
                var projection = ProjectionHelper.TryCreateProjection(_shapeFileMapLayer);

                if (projection != null)
                {
                    _shapeFileFeatureLayer.FeatureSource.ProjectionConverter = projection;
                }

                SetStyle(_shapeFileMapLayer, _shapeFileFeatureLayer);

                if (_shapeFileMapLayer.Extent == MapRectangle.Empty)
                {
                    _shapeFileMapLayer.Extent = CalculateLayerExtent(_shapeFileFeatureLayer);
                    _host.HostController.Model.SaveMap(_host.HostController.Model.UiContext);
                }
            }

            Layers.Add(_shapeFileFeatureLayer);
        }

        internal static ShapeFileFeatureLayer CreateShapeFileFeatureLayer(string fileName)
        {
            return new ShapeFileFeatureLayer(fileName);
        }

        internal static void SetStyle(ShapeFileMapLayer mapLayer, ShapeFileFeatureLayer featureLayer)
        {
            // The color strings are parsed by WPF's ColorConverter, so "#80FF0000" gives A=128,
            // R=255, G=0, B=0, which are copied channel by channel into a GeoColor.
            var fillColor = (Color)ColorConverter.ConvertFromString(mapLayer.FillColor);
            var fillGeoColor = new GeoColor(fillColor.A, fillColor.R, fillColor.G, fillColor.B);
            var lineColor = (Color)ColorConverter.ConvertFromString(mapLayer.LineColor);
            var lineGeoColor = new GeoColor(lineColor.A, lineColor.R, lineColor.G, lineColor.B);
            var geoSolidBrush = new GeoSolidBrush(lineGeoColor);
            // Areas are outlined in the line color at width 1 and filled with the fill color.
            featureLayer.ZoomLevelSet.ZoomLevel01.DefaultAreaStyle =
                new AreaStyle(new GeoPen(geoSolidBrush, 1), new GeoSolidBrush(fillGeoColor));
            featureLayer.ZoomLevelSet.ZoomLevel01.DefaultLineStyle = new LineStyle(new GeoPen(lineGeoColor));
            const int pointSize = 5;
            // Points are drawn as 5-pixel circles filled with the fill color.
            featureLayer.ZoomLevelSet.ZoomLevel01.DefaultPointStyle = new PointStyle(PointSymbolType.Circle, pointSize, new GeoSolidBrush(fillGeoColor));
            // Applying the ZoomLevel01 styles up to Level20 gives the same look at every zoom
            // level from 1 to 20.
            featureLayer.ZoomLevelSet.ZoomLevel01.ApplyUntilZoomLevel = ApplyUntilZoomLevel.Level20;
        }

        protected override void OnDrawing(DrawingOverlayEventArgs e)
        {
            base.OnDrawing(e);

            // Progress is only reported while the overlay is visible, since a hidden overlay's
            // draw is not shown.
            if (this.IsVisible)
            {
                _overlayDrawingProgressHelper.OnDrawing();
            }
        }

        protected override void OnDrawn(DrawnOverlayEventArgs e)
        {
            base.OnDrawn(e);

            // Only the first completed draw sets IsRendered and notifies the host; later draws
            // skip this.
            if (!IsRendered)
            {
                _isRendered = true;
                Host.UpdateStatus();
            }

            // Every completed draw, the first included, marks the progress as finished.
            _overlayDrawingProgressHelper.OnRendered();
        }

        protected override void OnDrawnException(DrawnExceptionTileOverlayEventArgs e)
        {
            base.OnDrawnException(e);
            _overlayDrawingProgressHelper.OnRendered();

            // A WebException marks the whole map load as failed and reports the localized message;
            // any other exception only ends the progress.
            if (e.Exception is WebException)
            {
                Host.HostController.Model.LoadState = LoadStates.Error;
                Host.HostController.Model.ReportDataError(new Exception(
                    resources.Strings.LoadMapWebExceptionMessage));
            }
        }

        /// <summary>
        /// The layer is opened just long enough to read its bounding box, and the box is converted
        /// into a latitude/longitude map rectangle.
        /// </summary>
        private static MapRectangle CalculateLayerExtent(Layer layer)
        {
            layer.Open();
            var extent = layer.GetBoundingBox();
            layer.Close();

            return extent.ToGisRectangleLatLong();
        }

        #endregion Private Methods

        #region Buildings

        private MapBuildingsController BuildingsController => (MapBuildingsController)_host.HostController.Model.BuildingsController;

        /// <summary>
        /// A layer with no Level belongs to no building, and every building check below then fails
        /// or is skipped.
        /// </summary>
        private bool IsInBuilding => _shapeFileMapLayer.Level != null;

        private bool IsSetupMode => _host.HostController.ViewModel.IsApplicationInSetupMode;

        /// <summary>
        /// True only for a building layer on the selected level whose building is in the current
        /// extent.
        /// </summary>
        private bool IsOnSelectedLevelInAVisibleBuilding =>
            IsInBuilding
            && _shapeFileMapLayer.Level.IsSelected
            && _buildingsInExtentManager.IsInExtent(_shapeFileMapLayer.Level.Building);

        private bool IsInActiveBuildingSelectedLevelInSetup =>
            IsSetupMode
            && IsInBuilding
            && _shapeFileMapLayer.Level.Building.IsActive
            && _shapeFileMapLayer.Level.IsSelected;

        /// <summary>
        /// Evaluated only after IsOnSelectedLevelInAVisibleBuilding has passed, so Level is
        /// non-null here.
        /// </summary>
        private bool IsBuildingIntersectingWithActiveBuilding =>
            !_shapeFileMapLayer.Level.Building.IsActive
            && _shapeFileMapLayer.Level.Building.Host.HasActiveBuilding
            && _buildingsInExtentManager.IntersectsWithActiveBuilding(_shapeFileMapLayer.Level.Building);

        /// <summary>
        /// Redraws with the current extent and a Default refresh type, so DrawAsyncCore also
        /// recomputes the clip against the new active building.
        /// </summary>
        private async void BuildingsInExtentManager_ActiveBuildingChanged(object sender, EventArgs e)
        {
            // If nothing is selected on the current layer then don't refresh this overlay
            if (!IsOnSelectedLevelInAVisibleBuilding)
            {
                return;
            }

            await DrawAsyncCore(MapExtentManager.CurrentExtentInMeters, OverlayRefreshType.Default, CancellationTokenHandler.Token);
        }

        /// <summary>
        /// An outline change only needs a new clip, so no redraw is started.
        /// </summary>
        private void BuildingsInExtentManager_BuildingOutlineChanged(object sender, BuildingOutlineChangedEventArgs e)
        {
            // If nothing is selected on the current layer then don't refresh this overlay
            if (!IsOnSelectedLevelInAVisibleBuilding)
            {
                return;
            }

            UpdateBuildingRelatedProperties(MapExtentManager.CurrentExtentInMeters, OverlayRefreshType.Default);
        }

        /// <summary>
        /// Default and External refreshes record the extent and recompute the clip. Other refresh
        /// types keep the current clip, unless none has been applied yet or no full refresh has
        /// happened.
        /// </summary>
        private void UpdateBuildingRelatedProperties(RectangleShape targetExtent, OverlayRefreshType refreshType)
        {
            if (!IsInBuilding)
            {
                return;
            }

            if (refreshType is OverlayRefreshType.Default or OverlayRefreshType.External)
            {
                _lastRedrawExtent = targetExtent;
                ApplyBuildingClipping(GetBuildingClipping());
            }
            else if (_buildingClipping == null || _lastRedrawExtent == null)
            {
                // In some occations, the building layers will be updated with a RedrawOnly, before the scenario is ready, and the buildings are ready.
                // Don't know why, but testing this value to be safe, and when the above occurs, we update the building value before we redraw.
                ApplyBuildingClipping(GetBuildingClipping());
            }
        }

        /// <summary>
        /// The checks run in order. The active building's selected level in setup mode gets no
        /// clip, so the whole layer shows, and a layer that is not visible on a selected level also
        /// gets none. A building that overlaps the active building is clipped to its outline minus
        /// the active building's area. Any other building gets a copy of its outline, or null if it
        /// has no outline.
        /// </summary>
        private Geometry GetBuildingClipping()
        {
            if (IsInActiveBuildingSelectedLevelInSetup)
            {
                return null;
            }

            if (!IsOnSelectedLevelInAVisibleBuilding)
            {
                return null;
            }

            if (IsBuildingIntersectingWithActiveBuilding)
            {
                return Geometry.Combine(_buildingsInExtentManager.GetBuildingOutlineGeometry(_shapeFileMapLayer.Level.Building), _buildingsInExtentManager.BuildingsInExtent[BuildingsController.ActiveBuilding], GeometryCombineMode.Exclude, null);
            }

            return _buildingsInExtentManager.GetBuildingOutlineGeometry(_shapeFileMapLayer.Level.Building)?.Clone();
        }

        private void ApplyBuildingClipping(Geometry buildingClipping)
        {
            // The same geometry is set on every canvas child, and a null geometry removes the
            // clip.
            foreach (Canvas overlayCanvasChild in OverlayCanvas.Children)
            {
                overlayCanvasChild.Clip = buildingClipping;
            }

            // Stored so that redraw-only refreshes can see that a clip has already been applied.
            _buildingClipping = buildingClipping;
        }

        #endregion Buildings

        #region IDisposable Members

        protected override void Dispose(bool disposing)
        {
            if (_disposed || !disposing)
            {
                // Since this method is called from the destructor we don't dispose any
                // sub objects here since they are guaranteed to have been cleaned up.
                return;
            }

            _disposed = true;

            // Same Level test as in TryInitAsync, so only handlers that were added are removed.
            if (_shapeFileMapLayer?.Level != null)
            {
                _buildingsInExtentManager.BuildingOutlineChanged -= BuildingsInExtentManager_BuildingOutlineChanged;
                _buildingsInExtentManager.ActiveBuildingChanged -= BuildingsInExtentManager_ActiveBuildingChanged;
            }

            // The handler is disposed before the map layer reference is cleared, and the feature
            // layer is closed before Layers is emptied.
            _mapLayerHandler.Dispose();
            _shapeFileMapLayer = null;
            _shapeFileFeatureLayer?.Close();
            _shapeFileFeatureLayer = null;
            Layers.Clear();
            _overlayDrawingProgressHelper?.Dispose();

            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// Sealed, so no subclass can bypass the reposition rule. The setter reads
        /// _shapeFileMapLayer and, when hiding, the progress helper, so it relies on TryInitAsync
        /// having run.
        /// </summary>
        public sealed override bool IsVisible
        {
            get => base.IsVisible;
            set
            {
                // While repositioning, the overlay stays hidden whatever value is requested.
                if (_shapeFileMapLayer.IsRepositionMode)
                {
                    base.IsVisible = false;
                    return;
                }

                base.IsVisible = value;

                // A hidden overlay reports its progress as finished, because its OnDrawing does
                // not report progress while it is hidden.
                if (!value)
                {
                    _overlayDrawingProgressHelper.OnRendered();
                }
            }
        }
    }
}
