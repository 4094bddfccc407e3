/*
 * Renders a world background map from a shape file as a single-tile ThinkGeo layer overlay, with a
 * hatched rectangle covering the map's maximum extent beneath the shape file's features.
 * TryInitAsync creates the layer handler, adds both layers only when a file name is set, creates
 * the drawing progress helper, and sets the zoom level set on the extent manager. Colors come from
 * WPF resources on the map control. Drawing events drive the progress helper and set IsRendered
 * once, notifying the host, and a web exception during drawing marks the model as failing to load
 * the map.
 */
using System;
using System.Threading.Tasks;
using ThinkGeo.Core;
using VideoOS.RemoteClient.GisMapData;
using static VideoOS.RemoteClient.GisMapData.Extensions;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Common;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.Utils.Extensions;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Utilities;
using VideoOS.RemoteClient.GisMapData.Common;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Overlays
{
    public class WorldMapOverlay : LayerOverlay, IMapLayerOverlay
    {
        private ShapeFileMapLayer _shapeFileMapLayer;
        private IThinkGeoOverlaysManager _host;
        private MapLayerHandler _mapLayerHandler;
        private bool _isRendered;
        private OverlayDrawingProgressHelper _overlayDrawingProgressHelper;
        private InMemoryFeatureLayer _shapeBackgroundLayer;
        private ShapeFileFeatureLayer _shapeFileFeatureLayer;
        protected bool _disposed;

        public WorldMapOverlay()
        {
            // The whole view is drawn as one image rather than in tiles.
            TileType = TileType.SingleTile;
            DrawingExceptionMode = DrawingExceptionMode.DrawException;
        }

        public bool IsSupported_DrawnEvent => true;

        public bool IsRendered => _isRendered;

        public Guid OverlayId => _shapeFileMapLayer.Id;

        public IThinkGeoOverlaysManager Host => _host;

        /// <summary>
        /// The layer is expected to be a ShapeFileMapLayer. Without a file name no layers are
        /// added, but the helper and zoom level set are still set up.
        /// </summary>
        public async Task<bool> TryInitAsync([NotNull] IThinkGeoOverlaysManager host, [NotNull] IMapLayer mapLayer)
        {
            _shapeFileMapLayer = mapLayer as ShapeFileMapLayer;
            _host = host;
            Name = _shapeFileMapLayer.Name;
            _mapLayerHandler = new MapLayerHandler(_shapeFileMapLayer, this);

            if (!string.IsNullOrEmpty(_shapeFileMapLayer.FileName))
            {
                AddShapeFileFeatureLayer();
            }

            _overlayDrawingProgressHelper = new OverlayDrawingProgressHelper(host, this);
            await Host.MapControl.MapExtentManager.SetZoomLevelSetAsync<ZoomLevelSet>();
            return true;
        }

        public Task OnMapLayerUpdatedAsync(string changedProperty)
        {
            return Task.CompletedTask;
        }

        public async Task RequestRefreshAsync()
        {
            // Refreshes the whole map control, not just this overlay.
            await Host.MapControl.RefreshAsync();
        }

        private void AddShapeFileFeatureLayer()
        {
            _shapeFileFeatureLayer = new ShapeFileFeatureLayer(_shapeFileMapLayer.FileName);
            // A projection is applied only when the helper returns one; otherwise the file's
            // coordinates are used as they are.
            var projectionConverter = ProjectionHelper.TryCreateProjection(_shapeFileMapLayer);
            if (projectionConverter is not null)
            {
                _shapeFileFeatureLayer.FeatureSource.ProjectionConverter = projectionConverter;
            }

            // The background is a single rectangle with no columns, covering the map's maximum
            // extent in meters.
            _shapeBackgroundLayer = new InMemoryFeatureLayer(new System.Collections.Generic.List<FeatureSourceColumn>(),
                new System.Collections.Generic.List<BaseShape>
                {
                    Host.MapControl.MapExtentManager.MaxExtent.ToRectangleShapeMeters()
                });

            // Must run after both layers exist, since it sets styles on each of them.
            SetStyle();

            TileCache = TileCacheHelper.CreateFileBitmapTileCache(_shapeFileMapLayer);

            // The background is added first so the shape features draw above it.
            Layers.Add(_shapeBackgroundLayer);
            Layers.Add(_shapeFileFeatureLayer);
        }

        private void SetStyle()
        {
            // First draw the base layer, otherwise there'll be a distracting noisy screen at start up
            var fillColorWithAlpha =
                ColorToGeoColor((System.Windows.Media.Color)Host.MapControl.FindResource("GisMapWorldBackgroundFillColor1"));
            var fillColorWithAlpha1 =
                ColorToGeoColor((System.Windows.Media.Color)Host.MapControl.FindResource("GisMapWorldBackgroundFillColor2"));
            var fillColorWithAlpha2 =
                ColorToGeoColor((System.Windows.Media.Color)Host.MapControl.FindResource("GisMapWorldShapeFillColor1"));
            var fillColorWithAlpha3 =
                ColorToGeoColor((System.Windows.Media.Color)Host.MapControl.FindResource("GisMapWorldShapeFillColor2"));
            var geoColor =
                ColorToGeoColor((System.Windows.Media.Color)Host.MapControl.FindResource("GisMapWorldShapeOutlineColor"));
            // Styles set on ZoomLevel01 apply through Level20, so every zoom level shares them.
            _shapeBackgroundLayer.ZoomLevelSet.ZoomLevel01.DefaultAreaStyle =
                new AreaStyle(new GeoHatchBrush(GeoHatchStyle.Cross, fillColorWithAlpha, fillColorWithAlpha1));
            _shapeBackgroundLayer.ZoomLevelSet.ZoomLevel01.ApplyUntilZoomLevel = ApplyUntilZoomLevel.Level20;

            _shapeFileFeatureLayer.ZoomLevelSet.ZoomLevel01.DefaultAreaStyle
                = new AreaStyle(new GeoPen(geoColor), new GeoHatchBrush(GeoHatchStyle.DiagonalCross, fillColorWithAlpha2, fillColorWithAlpha3));
            _shapeFileFeatureLayer.ZoomLevelSet.ZoomLevel01.DefaultLineStyle = null;

            // Point features are drawn as circles of radius 5 in the first shape fill color.
            int radius = 5;
            _shapeFileFeatureLayer.ZoomLevelSet.ZoomLevel01.DefaultPointStyle = new PointStyle(PointSymbolType.Circle, radius,
                new GeoSolidBrush(fillColorWithAlpha2));
            _shapeFileFeatureLayer.ZoomLevelSet.ZoomLevel01.ApplyUntilZoomLevel = ApplyUntilZoomLevel.Level20;
        }

        protected override void OnDrawing(DrawingOverlayEventArgs e)
        {
            base.OnDrawing(e);
            // Drawing progress is reported only while the overlay is visible.
            if (IsVisible)
            {
                _overlayDrawingProgressHelper.OnDrawing();
            }
        }

        protected override void OnDrawn(DrawnOverlayEventArgs e)
        {
            base.OnDrawn(e);
            // Only the first completed draw sets IsRendered and asks the host to update its
            // status; every draw ends the progress.
            if (!IsRendered)
            {
                _isRendered = true;
                Host.UpdateStatus();
            }

            _overlayDrawingProgressHelper.OnRendered();
            }

        /// <summary>
        /// Any drawing failure ends the progress, but only a WebException sets the model's load
        /// error state and reports the error.
        /// </summary>
        protected override void OnDrawnException(DrawnExceptionTileOverlayEventArgs e)
        {
            base.OnDrawnException(e);
            _overlayDrawingProgressHelper.OnRendered();

            if (e.Exception is System.Net.WebException webException)
            {
                Host.HostController.Model.LoadState = LoadStates.LoadMapError;
                Host.HostController.Model.ReportDataError(new Exception(resources.Strings.LoadMapWebExceptionMessage));
            }
        }

        /// <summary>
        /// Copies the alpha, red, green and blue channels unchanged into a GeoColor.
        /// </summary>
        private static GeoColor ColorToGeoColor(System.Windows.Media.Color fillColorWithAlpha1)
        {
            return new GeoColor(fillColorWithAlpha1.A, fillColorWithAlpha1.R, fillColorWithAlpha1.G,
                fillColorWithAlpha1.B);
        }

        /// <summary>
        /// Runs once and only for managed disposal: it closes and releases both layers, clears the
        /// layer list and disposes the progress helper before the base.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_disposed) return;
            if (!disposing) return;
            _disposed = true;

            _mapLayerHandler.Dispose();
            _shapeFileMapLayer = null;
            _shapeBackgroundLayer?.Close();
            _shapeBackgroundLayer = null;
            _shapeFileFeatureLayer?.Close();
            _shapeFileFeatureLayer = null;
            Layers.Clear();
            _overlayDrawingProgressHelper?.Dispose();
            base.Dispose(disposing);
        }

        public sealed override bool IsVisible
        {
            get => base.IsVisible;
            set
            {
                // Hiding the overlay ends the progress, since a hidden overlay stops reporting
                // drawing.
                base.IsVisible = value;
                if (!value)
                {
                    // map overlay is hidden, stop any drawing progress
                    _overlayDrawingProgressHelper.OnRendered();
                }
            }
        }
    }
}
