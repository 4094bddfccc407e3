/*
 * Shows OpenStreetMap raster tiles fetched from a configured tile server and cached on disk, at
 * map scales above a configured threshold. TryInitAsync must run first. It stores the host and
 * layer, then builds the tile source, cache and attribution through UpdateOsmServerInfo. It also
 * subscribes to option changes and installs the OpenStreetMap zoom level set. Drawing then flows
 * through DrawAsyncCore, which raises ReCreate instead of drawing once the scale falls to the
 * threshold, and through GetDrawingCellsCore, which trims cells at the right edge. A change of the
 * alternative server option also raises ReCreate, because the tile source is built only during
 * initialization.
 */
extern alias VideoOsCommon;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using ThinkGeo.Core;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Managers.OptionManagers;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Controllers.Osm;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.Utilities;
using VideoOS.RemoteClient.Plugin.GisMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Common;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Utilities;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using System.Linq;
using ThinkGeo.UI.Wpf;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Telemetry;
using VideoOS.Platform;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.Shared;
using Constants = VideoOS.RemoteClient.GisMapData.Constants;
using IOptionManager = VideoOS.RemoteClient.Application.IOptionManager;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Overlays
{
    using Telemetry = VideoOS.Common.Telemetry.Telemetry;
    /// <summary>
    /// OpenStreetMaLayerOverlay built on top of XyzTileOverlay
    /// </summary>
    public class OpenStreetMapLayerOverlay : XyzTileOverlay<XyzOpenStreetMapLayer>
                                             , IMapLayerOverlay, IReCreatableOverlay, IScaleDependentOverlay
    {
        private readonly ILogger _logger = Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");
        private IControllerManager _controllerManager;
        private IOptionManager _optionManager;
        private OpenStreetMapLayer _openStreetMapLayer;
        private MapLayerHandler _mapLayerHandler;
        private IGisMapOsmController _gisMapOsmController;
        /// <summary>
        /// Pixel width and height of one tile, passed both to the base overlay and to the tile
        /// layer so the two agree on tile size.
        /// </summary>
        private const int _tileSize = 256;

        //Corrects x boundary difference between us and thinkgeo.
        //we could need to fix this in thinkgeo dll itself(i.e cannot find reasoning for such difference on it's side)
        private const double _thinkgeoBoundingBoxLinesUpperLeftPointXFixConstant = 20037430.73099975;

        /// <summary>
        /// Wrapping uses the OpenStreetMap maximum extent, and drawing exceptions are set to be
        /// ignored rather than thrown.
        /// </summary>
        public OpenStreetMapLayerOverlay() : base(_tileSize)
        {
            WrappingExtent = MaxExtents.OsmMaps;
            DrawingExceptionMode = DrawingExceptionMode.Ignore;
        }

        /// <summary>
        /// Raised after configuration changed to recreate this overlay
        /// </summary>
        public event EventHandler ReCreate;
        /// <summary>
        /// Maximum current scale for this map layer overlay
        /// </summary>
        public double MaximumScale => double.MaxValue;
        /// <summary>
        /// Drawing stops at or below this configured scale; MaximumScale is unbounded, so the
        /// overlay has only a lower limit.
        /// </summary>
        public double MinimumScale => ClientApplicationConfiguration.SmartMap_MinGeographicalLayerScale;
        /// <summary>
        /// Current MapExtentManager
        /// </summary>
        public IMapExtentManager MapExtentManager => Host.MapControl.MapExtentManager;
        public IThinkGeoMapControl MapControl => Host.MapControl;
        public bool IsSupported_DrawnEvent => false;
        public bool IsRendered => true;

        /// <summary>
        /// Used In lama for caching
        /// </summary>
        /// <remarks>
        /// Do not remove
        /// </remarks>
        public Guid OverlayId => _openStreetMapLayer.Id;
        /// <summary>
        /// Used In lama for caching
        /// </summary>
        /// <remarks>
        /// Do not remove
        /// </remarks>
        public MapLayer MapLayer => _openStreetMapLayer;

        /// <summary>
        /// Null until TryInitAsync runs; IsVisible, DrawAsyncCore, MapControl and MapExtentManager
        /// all go through it.
        /// </summary>
        public IThinkGeoOverlaysManager Host { get; private set; }

        /// <summary>
        /// Casts the layer directly, so any IMapLayer that is not an OpenStreetMapLayer throws
        /// InvalidCastException. Host and the option manager must be set before AddEventHandlers
        /// and UpdateOsmServerInfo, which use them. Returns true whenever it completes.
        /// </summary>
        public async Task<bool> TryInitAsync([NotNull] IThinkGeoOverlaysManager host, [NotNull] IMapLayer mapLayer)
        {
            host.NullCheck(nameof(host));
            mapLayer.NullCheck(nameof(mapLayer));
            _openStreetMapLayer = (OpenStreetMapLayer)mapLayer;

            Host = host;
            Name = _openStreetMapLayer.Name;
            _controllerManager = _openStreetMapLayer.Model.ControllerManager;
            _gisMapOsmController = _openStreetMapLayer.Model.GisMapOsmController;
            _mapLayerHandler = new MapLayerHandler(_openStreetMapLayer, this);
            _optionManager = _controllerManager.ApplicationController.OptionManager;

            AddEventHandlers();
            UpdateOsmServerInfo();

            Host.HostController.Model.Attribution = new MapAttribution("OpenStreetMap", "http://www.openstreetmap.org");
            Host.HostController.Model.ShowAttribution = _openStreetMapLayer.IsVisible;

            // Awaited last, so the map switches to OpenStreetMap zoom levels only after the tile
            // source and attribution are in place.
            await Host.MapControl.MapExtentManager.SetZoomLevelSetAsync<OpenStreetMapsZoomLevelSet>();
            return true;
        }
        public Task OnMapLayerUpdatedAsync(string changedProperty)
        {
            return Task.CompletedTask;
        }
        public async Task RequestRefreshAsync()
        {
            // Cancels through CancellationTokenHandler first, then refreshes with its Token.
            CancellationTokenHandler.CancelToken();
            await RefreshAsync(CancellationTokenHandler.Token);
        }
        protected override async Task DrawAsyncCore(RectangleShape targetExtent, OverlayRefreshType overlayRefreshType, CancellationToken cancellationToken)
        {
            try
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                if (overlayRefreshType == OverlayRefreshType.UpdateProjection || overlayRefreshType == OverlayRefreshType.Redraw)
                {
                    // When zoom level changes, the overlay is redrawn with OverlayRefreshType.UpdateProjection
                    // That way we can check and re-create when scale is increased above maximum
                    if (Host.MapControl.MapExtentManager.CurrentScale <= MinimumScale)
                    {
                        ReCreate?.Invoke(this, EventArgs.Empty);
                        return;
                    }
                }

                await base.DrawAsyncCore(targetExtent, overlayRefreshType, cancellationToken);
            }
            catch (Exception)
            { }
        }
        protected override TileMatrix GetTileMatrixCore(double scale)
        {
            // Builds the tile grid over the same OpenStreetMap extent that the tile layer is
            // constructed with, so the cells line up with that extent.
            return new TileMatrix(scale, TileWidth, TileHeight, MaxExtents.OsmMaps, MapArguments.MapUnit);
        }
        protected override Dictionary<string, MatrixCell> GetDrawingCellsCore(RectangleShape targetExtent, int tileBuffer)
        {
            // Copies the base cells into a new dictionary under the same keys, dropping some of
            // them when the map does not wrap the dateline.
            var baseCells = base.GetDrawingCellsCore(targetExtent, tileBuffer);
            var resultCells = new Dictionary<string, MatrixCell>();

            foreach (var cell in baseCells)
            {
                if (WrappingMode != WrappingMode.WrapDateline)
                {
                    // Wrapping not specified. 
                    // We need to crop thinkgeo bounding box not to be more then max bound,
                    // Because it is not aware of our max_lon/max_lat values.
                    if (cell.Value.BoundingBox.UpperLeftPoint.X >= _thinkgeoBoundingBoxLinesUpperLeftPointXFixConstant)
                    {
                        continue;
                    }
                }

                resultCells.Add(cell.Key, cell.Value);
            }

            return resultCells;
        }

        public sealed override bool IsVisible 
        { 
            get => base.IsVisible; 
            set
            {
                // Returning on an unchanged value avoids resetting the zoom level set and
                // attribution on repeated assignments.
                if (base.IsVisible == value)
                {
                    return;
                }
                base.IsVisible = value;
                // This should update the map extend
                if (value)
                {
                    // Not awaited, so the setter returns before the zoom level set has been
                    // applied.
                    Host.MapControl.MapExtentManager.SetZoomLevelSetAsync<OpenStreetMapsZoomLevelSet>();
                }
                // The attribution is shown only while the overlay is visible, so hiding the
                // overlay also hides it.
                Host.HostController.Model.ShowAttribution = IsVisible;
            }
        }

        private void AddEventHandlers()
        {
            DrawingException += OnDrawingException;
            _optionManager.OptionChanged += OptionManager_OptionChanged;
        }

        private void RemoveEventHandlers()
        {
            DrawingException -= OnDrawingException;
            _optionManager.OptionChanged -= OptionManager_OptionChanged;
        }

        void OnDrawingException(object sender, DrawingExceptionTileOverlayEventArgs e)
        {
            // Only logs the message; the exception is not rethrown here.
            _logger.LogInformation("OpenStreetMap drawing exception. Exception text: {ExceptionMessage}", e.Exception.Message);
        }

        private void OptionManager_OptionChanged(object sender, VideoOS.RemoteClient.Application.Data.Options.OptionChangedEventArgs e)
        {
            // Only the alternative OpenStreetMap server option matters. UpdateOsmServerInfo runs
            // only from TryInitAsync, so a new server address takes effect only through ReCreate.
            if (e.OptionIds.Contains(OptionId.GisMapAlternativeOpenStreetMapServer))
            {
                ReCreate?.Invoke(this, new EventArgs());
            }
        }

        private void UpdateOsmServerInfo()
        {
            // Reads the server address from the option manager and turns it into a tile address
            // template. The template's placeholders are filled with zoom, x and y for each tile.
            var serverAddress = _gisMapOsmController.GetOsmServerAddress(_controllerManager.ApplicationController.OptionManager);
            _gisMapOsmController.TryGetOsmServerTileAddress(serverAddress, out var tileServerAddress);

            var serverTileAddress = tileServerAddress.OriginalString;
            // The cache folder name joins the class name with the hash of the tile address string,
            // so tiles are cached per server address under the cache path.
            var uri = Path.Combine(Constants.CachePath, $"{nameof(OpenStreetMapLayerOverlay)}{serverTileAddress.GetHashCode()}");

            // Tile requests time out after 10 seconds. TileBuffer 1 draws one extra ring of tiles
            // around the visible area.
            XyzTileAsyncLayer = new XyzOpenStreetMapLayer(serverTileAddress, _tileSize) { TimeoutInSeconds = 10 };
            TileBuffer = 1;
            DrawingExceptionMode = DrawingExceptionMode.Ignore;
            TileCache = new FileRasterTileCache(uri, nameof(OpenStreetMapLayerOverlay));
            // Records on the host model that this cache folder was used.
            Host.HostController.Model.UpdateLastCacheUse(uri);
        }

        #region IDisposable

        protected bool _disposed;

        protected override void Dispose(bool disposing)
        {
            // Runs once, and only for explicit disposal. Handlers are removed before base
            // disposal, so option changes and drawing exceptions no longer reach the overlay. The
            // layer reference is then dropped.
            if (_disposed || !disposing)
            {
                return;
            }

            _disposed = true;
            RemoveEventHandlers();
            _mapLayerHandler?.Dispose();
            _openStreetMapLayer = null;
            base.Dispose(disposing);
        }

        #endregion

    }
}
