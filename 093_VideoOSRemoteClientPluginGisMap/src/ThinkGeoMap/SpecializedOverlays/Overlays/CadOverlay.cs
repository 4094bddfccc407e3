/*
 * Shows a CAD drawing file as a single-tile map overlay and, when its layer sits on a building
 * level, clips it to that building's outline. TryInitAsync binds the overlay to its host and map
 * layer, builds or reuses the CAD feature layer, and subscribes to building outline and
 * active-building changes for building layers. Later map layer property changes go through
 * OnMapLayerUpdatedAsync, which rebuilds the feature layer and refreshes. After each base draw,
 * DrawAsyncCore recomputes the clip geometry and sets it on every child canvas. TryInitAsync must
 * run before other members, which dereference the fields it sets with the null-forgiving operator.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using VideoOS.RemoteClient.GisMapData;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.MapLevels;
using VideoOS.RemoteClient.Plugin.GisMap.resources;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Common;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.Buildings;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared;

#nullable enable
namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Overlays;
using Application = System.Windows.Application;

using ThinkGeo.Core;
using VideoOS.RemoteClient.Plugin.GisMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.Utilities.Validation;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Utilities;

public class CadOverlay: LayerOverlay, IDelayLoadOverlay

{
    private CadMapLayer? _cadMapLayer;
    private IThinkGeoOverlaysManager? _host;
    private MapLayerHandler? _mapLayerHandler;
    /// <summary>
    /// Set to true on the first Drawn event, so Host.UpdateStatus is called only once per overlay.
    /// </summary>
    private bool _isRendered;
    /// <summary>
    /// Extent of the last Default or Cache refresh. Together with _buildingClipping, it decides
    /// whether other refresh types must recompute the clip.
    /// </summary>
    private RectangleShape? _lastRedrawExtent;
    /// <summary>
    /// Clip geometry last applied to the child canvases; null means the drawing is not clipped.
    /// </summary>
    private Geometry? _buildingClipping;
    private OverlayDrawingProgressHelper? _overlayDrawingProgressHelper;
    private CadFeatureLayer? _cadFeatureLayer;
    /// <summary>
    /// Assigned in TryInitAsync; until then it is null despite the non-nullable type.
    /// </summary>
    private IBuildingsInExtentManager _buildingsInExtentManager = default!;
    protected bool _disposed;

    public CadOverlay()
    {
        // The whole visible extent is drawn as one image instead of a grid of tiles.
        TileType = TileType.SingleTile;
        // Drawing failures do not propagate as exceptions; they are reported through the
        // DrawingException event handled in OnDrawingException.
        DrawingExceptionMode = DrawingExceptionMode.DrawException;
    }

    /// <summary>
    /// Valid only after TryInitAsync has set the host.
    /// </summary>
    private IThinkGeoMapExtentManager MapExtentManager => Host!.MapControl.MapExtentManager;

    public bool IsSupported_DrawnEvent => true;

    public bool IsRendered => _isRendered;

    /// <summary>
    /// Throws before TryInitAsync and after Dispose, because the map layer is null then.
    /// </summary>
    public Guid OverlayId => _cadMapLayer!.Id;

    public IThinkGeoOverlaysManager Host => _host!;

    public IGisMapModel Model { get; private set; } = default!;
    /// <summary>
    /// Always completes synchronously with true. The cast means any map layer that is not a
    /// CadMapLayer throws InvalidCastException. Event subscriptions made here for building layers
    /// are removed in Dispose under the same Level != null condition.
    /// </summary>
    public Task<bool> TryInitAsync([NotNull] IThinkGeoOverlaysManager host, IMapLayer mapLayer)
    {
        host.NullCheck(nameof(host));
        _cadMapLayer = (CadMapLayer)mapLayer;
        _host = host;
        Model = _host.HostController.Model;
        Name = _cadMapLayer.Name;
        AddEventHandlers();

        _mapLayerHandler = new MapLayerHandler(_cadMapLayer, this);

        _buildingsInExtentManager = Host.HostController.ViewModel.BuildingsInExtentManager;

        // With an empty file name, no feature layer is created now; a later FileName update adds
        // one through OnMapLayerUpdatedAsync.
        if (!string.IsNullOrEmpty(_cadMapLayer.FileName))
        {
            AddCadFeatureLayer();
        }

        _overlayDrawingProgressHelper = new OverlayDrawingProgressHelper(host, this);

        if (IsInBuilding)
        {
            _buildingsInExtentManager.BuildingOutlineChanged += BuildingsInExtentManager_BuildingOutlineChanged;
            _buildingsInExtentManager.ActiveBuildingChanged += BuildingsInExtentManager_ActiveBuildingChanged;
        }

        return Task.FromResult(true);
    }

    public async Task OnMapLayerUpdatedAsync(string? changedProperty)
    {
        // The three property checks are independent, and any other property name is ignored.
        if (changedProperty == nameof(CadMapLayer.FileName) && !string.IsNullOrEmpty(_cadMapLayer!.FileName))
        {
            // The old layer is removed before the new one is added, so the overlay never draws two
            // copies of the drawing.
            if (_cadFeatureLayer != null && Layers.Contains(_cadFeatureLayer))
            {
                Layers.Remove(_cadFeatureLayer);
            }
            
            AddCadFeatureLayer();

            await RequestRefreshAsync();
        }

        if (changedProperty == nameof(CadMapLayer.IsRepositionMode))
        {
            // The IsVisible setter also forces false during reposition mode, so the overlay stays
            // hidden while the preview bitmap is shown.
            IsVisible = !_cadMapLayer!.IsRepositionMode;
            if (_cadMapLayer!.IsRepositionMode)
            {
                await PreviewHelper.GeneratePreviewBitmapAsync(_cadMapLayer, _cadFeatureLayer!);
            }
        }

        if (changedProperty == nameof(CadMapLayer.TransformInfo))
        {
            if (_cadFeatureLayer != null && Layers.Contains(_cadFeatureLayer))
            {
                Layers.Remove(_cadFeatureLayer);
            }

            // Cached tiles still hold the drawing at its old position. They are cleared so the
            // transformed drawing is not covered by stale images.
            if (ClientApplicationConfiguration.SmartMap_CadTileCacheEnabled)
            {
                TileCacheHelper.ClearTileCache(_cadMapLayer!, TileCache);
            }

            AddCadFeatureLayer();

            await RequestRefreshAsync();
        }
    }
    /// <summary>
    /// Cancels any in-flight refresh before starting a new one, so overlapping requests do not both
    /// finish drawing.
    /// </summary>
    public async Task RequestRefreshAsync()
    {
        CancellationTokenHandler.CancelToken();
        await RefreshAsync(CancellationTokenHandler.Token);
    }

    protected override async Task DrawAsyncCore(RectangleShape targetExtent, OverlayRefreshType refreshType, CancellationToken cancellationToken)
    {
        // A draw that was cancelled before it started leaves the previous image and clipping
        // untouched.
        if (cancellationToken.IsCancellationRequested)
        {
            return;
        }

        await base.DrawAsyncCore(targetExtent, refreshType, cancellationToken);
        // The clip is applied after the base draw, so it covers the canvases present once drawing
        // has finished.
        UpdateBuildingRelatedProperties(targetExtent, refreshType);
    }

    private void AddEventHandlers()
    {
        DrawingException += OnDrawingException;
    }

    private void RemoveEventHandlers()
    {
        DrawingException -= OnDrawingException;
    }

    private void OnDrawingException(object? sender, DrawingExceptionTileOverlayEventArgs e)
    {
        // This event can be raised off the UI thread. The handler calls itself again through the
        // dispatcher, because it touches the model and the progress helper.
        if (!Application.Current.Dispatcher.CheckAccess())
        {
            //dispatcher thread
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, () => OnDrawingException(sender, e));
        }
        else
        {
            // Progress ends even on failure, so the overlay is not left waiting for a render that
            // will never come.
            _overlayDrawingProgressHelper!.OnRendered();

            // Only web failures change the model's load state; other drawing exceptions just end
            // the progress.
            if (e.Exception is System.Net.WebException)
            {
                Model.LoadState = LoadStates.WebLoadError;
                Model.ReportDataError(new Exception(Strings.LoadMapWebExceptionMessage));
            }
        }
    }

    private void AddCadFeatureLayer()
    {
        // A prerendered layer from the host is reused as-is, which skips the projection setup and
        // the extent calculation below.
        var prerenderedCadFeatureLayer = _host!.TryGetAndRemovePrerenderedOverlay(_cadMapLayer!.Id);
        if (prerenderedCadFeatureLayer != null)
        {
            _cadFeatureLayer = (CadFeatureLayer)prerenderedCadFeatureLayer;
            if (ClientApplicationConfiguration.SmartMap_CadTileCacheEnabled)
            {
                TileCache = TileCacheHelper.CreateFileBitmapTileCache(_cadMapLayer!);
            }

            Layers.Add(_cadFeatureLayer);

            return;
        }

        var cadFeatureLayer = CreateCadFeatureLayer(_cadMapLayer!.FileName);
        var projectionConverter = ProjectionHelper.TryCreateProjection(_cadMapLayer);
        if (projectionConverter != null)
        {
            cadFeatureLayer.FeatureSource.ProjectionConverter = projectionConverter;
        }
        
        // The extent is computed only the first time, while it is still empty. The map is then
        // saved so the computed extent persists.
        if (_cadMapLayer.Extent == MapRectangle.Empty)
        {
            _cadMapLayer.Extent = CalculateLayerExtent(cadFeatureLayer, cadFeatureLayer.FeatureSource.ProjectionConverter);
            Model.SaveMap(Model.UiContext!);
        }

        if (ClientApplicationConfiguration.SmartMap_CadTileCacheEnabled)
        {
            TileCache = TileCacheHelper.CreateFileBitmapTileCache(_cadMapLayer);
        }

        _cadFeatureLayer = cadFeatureLayer;

        Layers.Add(_cadFeatureLayer);
    }

    /// <summary>
    /// Strokes from the drawing are added or replaced by the overlay's styling rather than kept as
    /// defined in the file.
    /// </summary>
    internal static CadFeatureLayer CreateCadFeatureLayer(string fileName)
    {
        return new CadFeatureLayer(fileName)
        {
            StylingType = CadStylingType.AddOrReplaceStroke
        };
    }

    protected override void OnDrawing(DrawingOverlayEventArgs e)
    {
        base.OnDrawing(e);
        // Hidden overlays do not start progress tracking, so they never hold the map's progress
        // open.
        if (IsVisible)
        {
            _overlayDrawingProgressHelper!.OnDrawing();
        }
    }

    protected override void OnDrawn(DrawnOverlayEventArgs e)
    {
        base.OnDrawn(e);

        // The first successful draw marks the overlay rendered and notifies the host.
        if (!IsRendered)
        {
            _isRendered = true;
            Host.UpdateStatus();
        }

        _overlayDrawingProgressHelper!.OnRendered();
    }

    private static MapRectangle CalculateLayerExtent(Layer layer, ProjectionConverter? projectionConverter)
    {
        // The layer must be open before GetBoundingBox can read the file's bounds.
        layer.Open();

        var extentInLayerProjection = layer.GetBoundingBox();
        if (projectionConverter != null)
        {
            // Bounds are converted into the map's internal projection before conversion to a
            // latitude/longitude rectangle.
            extentInLayerProjection = projectionConverter.ConvertToInternalProjection(extentInLayerProjection);
        }

        return extentInLayerProjection.ToGisRectangleLatLong();
    }

    private MapBuildingsController BuildingsController => (MapBuildingsController)_host!.HostController.Model.BuildingsController;

    private bool IsInBuilding => _cadMapLayer!.Level != null;

    private bool IsSetupMode => _host!.HostController.ViewModel.IsApplicationInSetupMode;

    private bool IsOnSelectedLevelInAVisibleBuilding => IsInBuilding
                                                        && _cadMapLayer!.Level.IsSelected
                                                        && _buildingsInExtentManager.IsInExtent(_cadMapLayer.Level.Building);

    private bool IsInActiveBuildingSelectedLevelInSetup => IsInBuilding
                                                        && _cadMapLayer!.Level.Building.IsActive
                                                        && _cadMapLayer!.Level.IsSelected
                                                        && IsSetupMode;

    /// <summary>
    /// True when this layer's building is not the active one, an active building exists, and the
    /// two outlines overlap.
    /// </summary>
    private bool IsBuildingIntersectingWithActiveBuilding => !_cadMapLayer!.Level.Building.IsActive
                                                            && _cadMapLayer!.Level.Building.Host.HasActiveBuilding
                                                            && _buildingsInExtentManager.IntersectsWithActiveBuilding(_cadMapLayer.Level.Building);

    /// <summary>
    /// Redraws the current extent with a Default refresh, which also recomputes the clip, but only
    /// for a layer on the selected level of a building in view.
    /// </summary>
    private async void BuildingsInExtentManager_ActiveBuildingChanged(object? sender, EventArgs e)
    {
        if (IsOnSelectedLevelInAVisibleBuilding)
        {
            await DrawAsyncCore(MapExtentManager.CurrentExtentInMeters, OverlayRefreshType.Default, CancellationTokenHandler.Token);
        }
    }

    /// <summary>
    /// Only the clip geometry is recomputed; the drawing itself is not redrawn.
    /// </summary>
    private void BuildingsInExtentManager_BuildingOutlineChanged(object? sender, BuildingOutlineChangedEventArgs e)
    {
        if (IsOnSelectedLevelInAVisibleBuilding)
        {
            UpdateBuildingRelatedProperties(MapExtentManager.CurrentExtentInMeters, OverlayRefreshType.Default);
        }
    }

    private void UpdateBuildingRelatedProperties(RectangleShape targetExtent, OverlayRefreshType refreshType)
    {
        if (IsInBuilding)
        {
            // Default and Cache refreshes always record the extent and recompute the clip. Any
            // other refresh type recomputes only if no clip or extent exists yet. For example, a
            // refresh of another type after a Default one keeps the clip already set.
            if (refreshType == OverlayRefreshType.Default || refreshType == OverlayRefreshType.Cache)
            {
                _lastRedrawExtent = targetExtent;
                ApplyBuildingClipping(GetBuildingClipping());
            }
            else if (_buildingClipping == null || _lastRedrawExtent == null)
            {
                ApplyBuildingClipping(GetBuildingClipping());
            }
        }
    }

    /// <summary>
    /// The checks run in order. A setup-mode selected level of the active building is unclipped,
    /// and a layer not on a selected level in view gets null. A building overlapping the active one
    /// is clipped to its outline minus the active building's area. Otherwise the clip is a copy of
    /// its own outline, so the manager's geometry instance is not set as Clip.
    /// </summary>
    private Geometry? GetBuildingClipping()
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
            return Geometry.Combine(
                _buildingsInExtentManager.GetBuildingOutlineGeometry(_cadMapLayer!.Level.Building)!,
                _buildingsInExtentManager.BuildingsInExtent[BuildingsController.ActiveBuilding],
                GeometryCombineMode.Exclude,
                null);
        }

        return _buildingsInExtentManager.GetBuildingOutlineGeometry(_cadMapLayer!.Level.Building)?.Clone();
    }

    private void ApplyBuildingClipping(Geometry? buildingClipping)
    {
        // Every child is cast to Canvas. A null clip removes clipping from all of them.
        foreach (var child in OverlayCanvas.Children)
        {
            ((Canvas)child).Clip = buildingClipping;
        }

        _buildingClipping = buildingClipping;
    }

    protected override void Dispose(bool disposing)
    {
        // Repeated calls, and calls made without disposing, do nothing.
        if (_disposed || !disposing)
        {
            return;
        }

        _disposed = true;

        if (_cadMapLayer?.Level != null)
        {
            _buildingsInExtentManager.BuildingOutlineChanged -= BuildingsInExtentManager_BuildingOutlineChanged;
            _buildingsInExtentManager.ActiveBuildingChanged -= BuildingsInExtentManager_ActiveBuildingChanged;
        }

        RemoveEventHandlers();
        _mapLayerHandler!.Dispose();
        _cadMapLayer = null;
        // The feature layer is closed before the overlay drops its reference to it.
        _cadFeatureLayer?.Close();
        _cadFeatureLayer = null;
        Layers.Clear();
        _overlayDrawingProgressHelper?.Dispose();

        base.Dispose(disposing);
    }

    public sealed override bool IsVisible
    {
        get => base.IsVisible;
        set
        {
            // In reposition mode the overlay stays hidden whatever value is assigned.
            if (_cadMapLayer!.IsRepositionMode)
            {
                base.IsVisible = false;
            }
            else
            {
                base.IsVisible = value;
                // Hiding counts as rendered, so progress that started before the hide does not
                // stay pending.
                if (!value)
                {
                    _overlayDrawingProgressHelper!.OnRendered();
                }
            }
        }
    }
}
