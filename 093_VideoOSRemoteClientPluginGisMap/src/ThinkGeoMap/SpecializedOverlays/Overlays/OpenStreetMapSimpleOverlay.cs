/*
 * Covers the whole map extent with one solid background rectangle instead of tiles, and draws only
 * at scales up to the configured geographic threshold. TryInitAsync builds the background layer
 * from a color resource, then sets the attribution and the OpenStreetMap zoom level set.
 * DrawAsyncCore draws it until the scale exceeds MaximumScale, and at that point raises ReCreate
 * instead. Its threshold is the same value the tile overlay uses as its minimum: the tile overlay
 * recreates at or below it, and this one recreates above it. So for projection and redraw
 * refreshes, exactly one of the two draws at any scale.
 */
extern alias VideoOsCommon;
using System;
using Microsoft.Extensions.Logging;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media;
using ThinkGeo.Core;
using VideoOS.Common.Telemetry;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.Plugin.GisMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Utilities;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Overlays
{
    using Telemetry = VideoOS.Common.Telemetry.Telemetry;
    public class OpenStreetMapSimpleOverlay : LayerOverlay
                                              , IMapLayerOverlay, IReCreatableOverlay, IScaleDependentOverlay
    {
        private readonly ILogger _logger = Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");
        private OpenStreetMapLayer _openStreetMapLayer;
        /// <summary>
        /// Holds a single rectangle covering the map's maximum extent in meters, with no attribute
        /// columns.
        /// </summary>
        private InMemoryFeatureLayer _backgroundLayer;

        #region IDisposable

        protected bool _disposed;

        #endregion

        #region Overrides of LayerOverlay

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
                    if(Host.MapControl.MapExtentManager.CurrentScale > MaximumScale)
                    {
                        ReCreate?.Invoke(this, EventArgs.Empty);
                        return;
                    }
                }

                await base.DrawAsyncCore(targetExtent, overlayRefreshType, cancellationToken);
            }
            catch(Exception)
            {}
        }
        #endregion
        #region Implementation of IMapLayerOverlay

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
        public IThinkGeoOverlaysManager Host { get; private set; }
        public sealed override bool IsVisible
        {
            get => base.IsVisible;
            set
            {
                // Same rule as in the tile overlay: an unchanged value returns early. Becoming
                // visible reinstalls the OpenStreetMap zoom level set without awaiting it, and the
                // attribution follows visibility.
                if (base.IsVisible == value)
                {
                    return;
                }
                base.IsVisible = value;
                // This should update the map extend
                if(value)
                {
                    Host.MapControl.MapExtentManager.SetZoomLevelSetAsync<OpenStreetMapsZoomLevelSet>();
                }
                Host.HostController.Model.ShowAttribution = IsVisible;
            }
        }
        public bool IsSupported_DrawnEvent => false;
        public bool IsRendered => true;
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
        public async Task<bool> TryInitAsync([NotNull] IThinkGeoOverlaysManager host, [NotNull] IMapLayer mapLayer)
        {
            // Casts the layer directly, so a layer that is not an OpenStreetMapLayer throws
            // InvalidCastException. Host must be set before the background layer is built, because
            // both its extent and its color come from the map control.
            host.NullCheck(nameof(host));
            mapLayer.NullCheck(nameof(mapLayer));
            _openStreetMapLayer = (OpenStreetMapLayer)mapLayer;

            Host = host;
            Name = _openStreetMapLayer.Name;

            // Add background layer
            _backgroundLayer = new InMemoryFeatureLayer(new System.Collections.Generic.List<FeatureSourceColumn>(), new System.Collections.Generic.List<BaseShape>{Host.MapControl.MapExtentManager.MaxExtentInMeters});
            // FindResource throws when the key is missing, so the map control's resources must
            // define this color.
            var fillColorWithAlpha1 = (Color)Host.MapControl.FindResource("GisMapOSMBackgroundColor");
            var geoColor = ToGeoColor(fillColorWithAlpha1);

            // The area style set on level 1 applies through level 20, so the same fill is used at
            // every zoom level in that range.
            _backgroundLayer.ZoomLevelSet.ZoomLevel01.DefaultAreaStyle = new AreaStyle(new GeoSolidBrush(geoColor));
            _backgroundLayer.ZoomLevelSet.ZoomLevel01.ApplyUntilZoomLevel = ApplyUntilZoomLevel.Level20;
            Layers.Add(_backgroundLayer);
     
            // Only the drawing exception handler is attached. Unlike the tile overlay, this
            // overlay has no option handler, so a server change does not raise ReCreate here.
            AddEventHandlers();

            Host.HostController.Model.Attribution = new MapAttribution("OpenStreetMap", "http://www.openstreetmap.org");
            Host.HostController.Model.ShowAttribution = _openStreetMapLayer.IsVisible;

            await Host.MapControl.MapExtentManager.SetZoomLevelSetAsync<OpenStreetMapsZoomLevelSet>();
            return true;
        }

        #endregion

        /// <summary>
        /// Raised after configuration changed to recreate this overlay
        /// </summary>
        public event EventHandler ReCreate;
        /// <summary>
        /// Maximum current scale for this map layer overlay
        /// </summary>
        public double MaximumScale => ClientApplicationConfiguration.SmartMap_MinGeographicalLayerScale;
        /// <summary>
        /// Minimum current scale for this map layer overlay
        /// </summary>
        public double MinimumScale => 0;

        /// <summary>
        /// Copies the WPF color's alpha, red, green and blue bytes unchanged into the ThinkGeo
        /// color. For example, a fill with alpha 128 keeps alpha 128.
        /// </summary>
        private static GeoColor ToGeoColor(Color fillColorWithAlpha1)
        {
            return new GeoColor(fillColorWithAlpha1.A, fillColorWithAlpha1.R, fillColorWithAlpha1.G, fillColorWithAlpha1.B);
        }

        private void AddEventHandlers()
        {
            DrawingException += OnDrawingException;
        }
        private void RemoveEventHandlers()
        {
            DrawingException -= OnDrawingException;
        }

        void OnDrawingException(object sender, DrawingExceptionTileOverlayEventArgs e)
        {
            _logger.LogInformation("OpenStreetMap drawing exception. Exception text: {ExceptionMessage}", e.Exception.Message);
        }

        protected override void Dispose(bool disposing)
        {
            // Runs once, and only for explicit disposal, detaching the drawing exception handler
            // before base disposal.
            if (_disposed || !disposing)
            {
                return;
            }

            _disposed = true;
            RemoveEventHandlers();
            base.Dispose(disposing);
        }
    }
}
