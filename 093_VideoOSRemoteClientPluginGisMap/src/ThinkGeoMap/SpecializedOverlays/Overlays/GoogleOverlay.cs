/*
 * Shows Google Maps tiles as a ThinkGeo overlay for a GoogleMapLayer. TryInitAsync stores the
 * host, attaches the drawing-error handler, creates a MapLayerHandler for the layer and applies
 * the layer's map type with a refresh. It then copies the Google credentials from the key manager
 * and sets the cache and proxy options. OnMapLayerUpdatedAsync acts only on MapType changes, which
 * go through the same set-type-then-refresh path. Tile drawing errors are logged, and web errors
 * are also reported to the host model.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

using Microsoft.Extensions.Logging;

using ThinkGeo.Core;

using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.Utilities;
using VideoOS.RemoteClient.Plugin.GisMap.resources;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Common;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.UI.Common.WPF.Annotations;

using GoogleMapsMapType = ThinkGeo.Core.GoogleMapsMapType;
using MapLayerMapType = VideoOS.RemoteClient.GisMapData.Common.GoogleMapsMapType;
using Strings = VideoOS.RemoteClient.Plugin.GisMap.resources.Strings;
using VideoOS.Common.Telemetry;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Overlays;
using Telemetry = VideoOS.Common.Telemetry.Telemetry;
using Application = System.Windows.Application;

public class GoogleOverlay : GoogleMapsOverlay, IMapLayerOverlay
{
    private GoogleMapLayer _googleMapLayer;
    private MapLayerHandler _mapLayerHandler;
    private readonly ILogger _logger = Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");
    protected bool _disposed;

    public GoogleOverlay()
    {
        // Selects ThinkGeo's DrawException mode for tile drawing errors, which OnDrawingException
        // (attached in TryInitAsync) then logs and reports.
        DrawingExceptionMode = DrawingExceptionMode.DrawException;
    }
        
    public bool IsSupported_DrawnEvent => false;

    public bool IsRendered => true;

    public Guid OverlayId => _googleMapLayer.Id;

    public IThinkGeoOverlaysManager Host { get; private set; }

    public async Task<bool> TryInitAsync([NotNull] IThinkGeoOverlaysManager host, IMapLayer mapLayer)
    {
        Host = host;
        // mapLayer must be a GoogleMapLayer, since the result of the as-cast is read on the next
        // line.
        _googleMapLayer = mapLayer as GoogleMapLayer;

        Name = _googleMapLayer.Name;
        AddEventHandlers();

        _mapLayerHandler = new MapLayerHandler(_googleMapLayer, this);
        await SetNewMapType(FindGoogleMapsMapType(_googleMapLayer));

        // Apply MapLicense
        OptionalFeatureKeyInfo optionalFeature = Host.HostController.Model.KeyManager.GetGoogleKeyFromOptions();
        // With a client ID, PrivateKey is used as the client private key. Without one, the same
        // PrivateKey value is sent as the API key. The signing secret is applied only when it is
        // non-blank.
        if (!string.IsNullOrWhiteSpace(optionalFeature.ClientId))
        {
            ClientId = optionalFeature.ClientId;
            PrivateKey = optionalFeature.PrivateKey;
        }
        else
        {
            ApiKey = optionalFeature.PrivateKey;
        }
        if (!string.IsNullOrWhiteSpace(optionalFeature.SigningSecret))
        {
            UriSigningSecret = optionalFeature.SigningSecret;
        }

        // Clear local ThinkGeo caching to prevent it from filling up disk and slowing system
        TileCache = null;

        // Tile requests go through the system default web proxy.
        WebProxy = WebRequest.DefaultWebProxy;
        return true;
    }

    public async Task OnMapLayerUpdatedAsync(string changedProperty)
    {
        if (changedProperty == nameof(GoogleMapLayer.MapType))
        {
            await SetNewMapType(FindGoogleMapsMapType(_googleMapLayer));
        }
    }

    /// <summary>
    /// Cancels the handler's token so a refresh still running on it can stop, then starts a new
    /// refresh with the handler's Token.
    /// </summary>
    public async Task RequestRefreshAsync()
    {
        CancellationTokenHandler.CancelToken();
        await RefreshAsync(CancellationTokenHandler.Token);
    }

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
        // Drawing errors can be raised off the UI thread, so the handler re-posts itself to the
        // dispatcher and returns. Everything below therefore runs on the UI thread.
        if (!Application.Current.Dispatcher.CheckAccess())
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart) (() => OnDrawingException(sender, e)));
            return;
        }

        // Only web failures change the model. The load state is marked complete and a localized
        // load error is reported, both queued through BeginInvoke, so they run after this handler
        // returns.
        if (e.Exception is WebException)
        {
            Application.Current.Dispatcher.BeginInvoke(() =>
            {
                Host.HostController.Model.LoadState = LoadStates.LoadComplete;
                Host.HostController.Model.ReportDataError(new Exception(Strings.LoadMapWebExceptionMessage));
            });
        }
        // Every drawing exception is logged, web or not.
        _logger.LogInformation("Google drawing exception. Exception text: {ExceptionMessage}", e.Exception.Message);
    }

    /// <summary>
    /// Maps the data layer's map type to the ThinkGeo member of the same name, for example Hybrid
    /// to Hybrid.
    /// </summary>
    private static GoogleMapsMapType FindGoogleMapsMapType(GoogleMapLayer mapLayer)
    {
        switch ((MapLayerMapType)mapLayer.MapType)
        {
            case MapLayerMapType.Roadmap:
                return GoogleMapsMapType.Roadmap;

            case MapLayerMapType.Hybrid:
                return GoogleMapsMapType.Hybrid;

            case MapLayerMapType.Terrain:
                return GoogleMapsMapType.Terrain;

            case MapLayerMapType.Satellite:
                return GoogleMapsMapType.Satellite;

            case MapLayerMapType.Custom:
                return GoogleMapsMapType.Custom;

            // Any value not listed falls back to Roadmap.
            default:
                return GoogleMapsMapType.Roadmap;
        }
    }

    /// <summary>
    /// MapType is set before the refresh so that the redraw requests tiles of the new type.
    /// </summary>
    private async Task SetNewMapType(GoogleMapsMapType newMapType)
    {
        MapType = newMapType;
        await RequestRefreshAsync();
    }

    /// <summary>
    /// Acts only on explicit disposal and only once, because _disposed is set before cleanup and a
    /// second call returns at once.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (_disposed || !disposing)
        {
            return;
        }

        _disposed = true;
        RemoveEventHandlers();
        _mapLayerHandler.Dispose();
        _googleMapLayer = null;
        base.Dispose(disposing);
    }
}
