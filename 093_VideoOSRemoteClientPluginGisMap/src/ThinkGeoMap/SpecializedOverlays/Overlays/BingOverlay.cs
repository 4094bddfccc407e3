/*
 * Draws Bing Maps imagery as a ThinkGeo layer overlay on top of a solid background polygon whose
 * colour comes from the theme. TryInitAsync must run before drawing, visibility changes or
 * refreshes, because it creates both layers, the map handler, the file tile caches and the Bing
 * zoom-level set. A MapType change is not applied in place; it raises ReCreate so the overlay gets
 * rebuilt. On full redraws the imagery layer is taken out of Layers when the map is zoomed in past
 * MinimumScale and put back once zoomed out, leaving only the background. Drawing errors are moved
 * onto the UI dispatcher and logged, and web failures are also reported to the model.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ThinkGeo.Core;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.Plugin.GisMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Common;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared;
using Timer = System.Timers.Timer;
using System.Windows.Controls;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings;
using System.Windows.Media;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using System.Linq;
using System.Threading;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.Buildings;
using VideoOS.RemoteClient.Plugin.GisMap.resources;
using System.Windows;
using VideoOS.Utilities.Validation;
using VideoOS.RemoteClient.Plugin.Map.Log;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Telemetry;
using VideoOS.RemoteClient.GisMapData.Utilities;
using System.Net;
using Constants = VideoOS.RemoteClient.GisMapData.Constants;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Overlays
{
    using Telemetry = VideoOS.Common.Telemetry.Telemetry;
    public class BingOverlay : LayerOverlay, IMapLayerOverlay, IReCreatableOverlay
    {
        private readonly ILogger _logger = Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");

        private BingMapLayer _bingMapLayer;

        private MapLayerHandler _mapLayerHandler;

        /// <summary>
        /// The imagery layer; DrawAsyncCore may remove it from Layers and add it back, so it can be
        /// absent from Layers while this field still holds it.
        /// </summary>
        private BingMapsAsyncLayer _bindMapsThinkGeoLayer;
        private InMemoryFeatureLayer _backgroundLayer;
        /// <summary>
        /// True while the imagery layer is out of Layers; it keeps a remove or add from running
        /// twice in a row.
        /// </summary>
        private bool _primaryBackgroundHidden;
        protected bool _disposed;

        public event EventHandler ReCreate;

        public bool IsRendered => true;

        public bool IsSupported_DrawnEvent => false;

        public Guid OverlayId => _bingMapLayer.Id;

        public IThinkGeoOverlaysManager Host { get; private set; }

        public BingOverlay()
        {
            DrawingExceptionMode = DrawingExceptionMode.ThrowException;
        }

        public async Task<bool> TryInitAsync([NotNull] IThinkGeoOverlaysManager host, [NotNull] IMapLayer mapLayer)
        {

            host.NullCheck();
            mapLayer.NullCheck();

            Host = host;
            // A mapLayer of any other type throws InvalidCastException here.
            _bingMapLayer = (BingMapLayer)mapLayer;
            Name = _bingMapLayer.Name;

            //We set the maxExtent and BackColor of bingOverlay to add a background to the
            //BingMaps layer:
            _backgroundLayer = new InMemoryFeatureLayer(new List<FeatureSourceColumn>(), new List<BaseShape>
            {
                Host.MapControl.MapExtentManager.MaxExtentInMeters // Bounded extent... Check explanation: http://wiki.thinkgeo.com/wiki/bing_maps_rest_services
            });
            // FindResource throws if the theme has no GisMapBingBackgroundColor resource.
            var fillColorWithAlpha1 = ToGeoColor(((Color)Host.MapControl.FindResource("GisMapBingBackgroundColor"))); // New color from the Theme
            _backgroundLayer.ZoomLevelSet.ZoomLevel01.DefaultAreaStyle = new AreaStyle(new GeoSolidBrush(fillColorWithAlpha1));
            // The ZoomLevel01 style applies through Level20, so the fill shows at every one of
            // those zoom levels.
            _backgroundLayer.ZoomLevelSet.ZoomLevel01.ApplyUntilZoomLevel = ApplyUntilZoomLevel.Level20;
            Layers.Add(_backgroundLayer);

            _bindMapsThinkGeoLayer = new BingMapsAsyncLayer(Host.HostController.Model.KeyManager.GetBingKeyFromOptions());
            _bindMapsThinkGeoLayer.WebProxy = WebRequest.DefaultWebProxy;
            Layers.Add(_bindMapsThinkGeoLayer);
            AddEventHandlers();
            _mapLayerHandler = new MapLayerHandler(_bingMapLayer, this);

            // The tile cache path depends on the map type, so the type must be resolved first;
            // each type gets its own cache folder.
            var newMapType = FindBingMapsMapType(_bingMapLayer);
            SetNewMapType(_bindMapsThinkGeoLayer, newMapType);
            SetTileCache(_bindMapsThinkGeoLayer, newMapType);
            await Host.MapControl.MapExtentManager.SetZoomLevelSetAsync<BingMapsZoomLevelSet>();

            return true;
        }
        
        public Task OnMapLayerUpdatedAsync(string changedProperty)
        {
            // Map type and cache are fixed at init, so only a MapType change asks the host to
            // rebuild the overlay; other properties are ignored.
            if (changedProperty == nameof(_bingMapLayer.MapType))
            {
                ReCreate?.Invoke(this, new EventArgs());
            }

            return Task.CompletedTask;
        }

        public async Task RequestRefreshAsync()
        {
            await Host.MapControl.RefreshAsync();
        }

        protected override async Task DrawAsyncCore(RectangleShape targetExtent, OverlayRefreshType overlayRefreshType, CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            // Only full reloads re-check the scale; Buffered pans keep the current layer set.
            if (overlayRefreshType == OverlayRefreshType.ReloadAll ||
                overlayRefreshType == OverlayRefreshType.Recalculate)
            {
                // Example: with MinimumScale 5000, a current scale of 4000 removes the imagery
                // layer; a later scale of 6000 adds it back on top of the background.
                if (!_primaryBackgroundHidden &&
                    Host.MapControl.MapExtentManager.CurrentScale <= MinimumScale)
                {
                    Layers.Remove(_bindMapsThinkGeoLayer);
                    _primaryBackgroundHidden = true;
                }
                else if (_primaryBackgroundHidden &&
                         Host.MapControl.MapExtentManager.CurrentScale > MinimumScale)
                {
                    Layers.Add(_bindMapsThinkGeoLayer);
                    _primaryBackgroundHidden = false;
                }
            }

            await base.DrawAsyncCore(targetExtent, overlayRefreshType, cancellationToken);
        }

        public sealed override bool IsVisible
        {
            get => base.IsVisible;
            set
            {
                // Setting the same value does nothing, so no extra zoom-level change or refresh
                // happens.
                if (base.IsVisible != value)
                {
                    _bindMapsThinkGeoLayer.IsVisible = value;
                    _backgroundLayer.IsVisible = value;

                    base.IsVisible = value;

                    if (value)
                    {
                        // Showing the overlay reapplies the Bing zoom-level set to the map.
                        Host.MapControl.MapExtentManager.SetZoomLevelSetAsync<BingMapsZoomLevelSet>();
                    }

                    RequestRefreshAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Scale threshold from client configuration; at or below it only the background layer is
        /// drawn.
        /// </summary>
        public double MinimumScale => ClientApplicationConfiguration.SmartMap_MinGeographicalLayerScale;

        private void AddEventHandlers()
        {
            DrawingException += OnDrawingException;
        }

        private void RemoveEventHandlers()
        {
            DrawingException -= OnDrawingException;
        }

        private void OnDrawingException(object sender, DrawingExceptionTileOverlayEventArgs e)
        {
            // Off the UI thread, the handler re-posts itself to the dispatcher and returns, so the
            // rest always runs on the UI thread.
            if (!System.Windows.Application.Current.Dispatcher.CheckAccess())
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(() =>
                {
                    OnDrawingException(sender, e);
                }));

                return;
            }

            // Only WebException sets the model to LoadDataError and reports the localized
            // load-failure message; other exceptions are only logged.
            if (e.Exception is WebException)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Host.HostController.Model.LoadState = LoadStates.LoadDataError;
                    Host.HostController.Model.ReportDataError(new Exception(Strings.LoadMapWebExceptionMessage));
                }));
            }

            _logger.LogInformation("Bing drawing exception. Exception text: {ExceptionMessage}", e.Exception.Message);
        }

        private static ThinkGeo.Core.BingMapsMapType FindBingMapsMapType(BingMapLayer mapLayer)
        {
            // Shaded maps to ThinkGeo's Hybrid; any value not listed falls back to Aerial.
            switch ((GisMapData.Common.BingMapsMapType)mapLayer.MapType)
            {
                case GisMapData.Common.BingMapsMapType.CanvasLight:
                    return ThinkGeo.Core.BingMapsMapType.CanvasLight;
                case GisMapData.Common.BingMapsMapType.Aerial:
                    return ThinkGeo.Core.BingMapsMapType.Aerial;
                case GisMapData.Common.BingMapsMapType.Shaded:
                    return ThinkGeo.Core.BingMapsMapType.Hybrid;
                default:
                    return ThinkGeo.Core.BingMapsMapType.Aerial;
            }
        }

        private static void SetNewMapType(BingMapsAsyncLayer bingMapsLayer, ThinkGeo.Core.BingMapsMapType newMapType)
        {
            bingMapsLayer.MapType = newMapType;
        }
        
        private void SetTileCache(BingMapsAsyncLayer bingMapsLayer, ThinkGeo.Core.BingMapsMapType newMapType)
        {
            // Example: for Aerial the path is Constants.BingTileCachePath followed by "Aerial";
            // the overlay cache and the layer cache share that folder but use different cache ids,
            // "overlay" and the type name.
            var tileCachePath = Constants.BingTileCachePath + newMapType.ToString();
            // No extra tiles are fetched around the visible extent.
            TileBuffer = 0;
            TileCache = new FileRasterTileCache(tileCachePath, "overlay");
            bingMapsLayer.TileCache = new FileRasterTileCache(tileCachePath, newMapType.ToString());
            Host.HostController.Model.UpdateLastCacheUse(tileCachePath);
        }

        private static GeoColor ToGeoColor(System.Windows.Media.Color fillColorWithAlpha1)
        {
            return new GeoColor(fillColorWithAlpha1.A, fillColorWithAlpha1.R, fillColorWithAlpha1.G, fillColorWithAlpha1.B);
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

            RemoveEventHandlers();
            // Null-conditional because TryInitAsync may never have run.
            _mapLayerHandler?.Dispose();
            _bingMapLayer = null;

            base.Dispose(disposing);
        }
        
       
    }
}
