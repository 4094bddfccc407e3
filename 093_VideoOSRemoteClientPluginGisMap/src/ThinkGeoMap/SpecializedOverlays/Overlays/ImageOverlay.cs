/*
 * Places a raster image from an ImageMapLayer on the map using four corner points. These come from
 * the layer's transform info, or from its extent when it is not transformed. The corners are
 * projected to screen points and turned into one rotate-scale-translate transform. Each image file
 * is read off the calling thread and decoded into a frozen BitmapImage. Bitmaps are cached per
 * resolution mode, and the mode is chosen from how large the image appears on screen. For layers
 * on a building level, the image is clipped to the building outline, a faint copy shows the area
 * outside it, and panning only shifts the canvas until the next full redraw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using ThinkGeo.Core;

using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Common;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.Utils.Extensions;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.Buildings;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Overlays;

public class ImageOverlay : Overlay, IDelayLoadOverlay
{
    /// <summary>
    /// Which file is shown: the small thumbnail, the large thumbnail or the full image, picked by
    /// FindDesiredResolutionMode.
    /// </summary>
    enum ResolutionMode
    {
        SmallThumb,
        LargeThumb,
        FullRes
    }
        
    public Image ImageContainer { get; private set; } = new Image();
    /// <summary>
    /// A copy of the main image that shares its source and transform. It is only put on the overlay
    /// canvas for layers with a Level, where it shows the part outside the building clip.
    /// </summary>
    public Image ImageContainerAreaOutsideBuilding { get; private set; } = new Image {Opacity = 0.3};

    private readonly Canvas ImageCanvas = new Canvas();
    private readonly Canvas ImageCanvasAreaOutsideBuilding = new Canvas();
    /// <summary>
    /// One decoded bitmap per resolution mode. It is cleared when FileName changes, because the
    /// entries belong to the old file.
    /// </summary>
    private readonly Dictionary<ResolutionMode, BitmapImage> _bitmapCache = new Dictionary<ResolutionMode, BitmapImage>();

    private ImageMapLayer _imageMapLayer;
    private IThinkGeoOverlaysManager _host;
    private MapLayerHandler _mapLayerHandler;
    /// <summary>
    /// The extent of the last full building redraw. Pan-only redraws shift the canvas relative to
    /// its upper-left point.
    /// </summary>
    private RectangleShape _lastRedrawExtent;

    /// <summary>
    /// Screen positions of the image corners for the extent last passed to
    /// InitCornerPointsFromMapLayer. They feed the scale, the rotation and the resolution choice.
    /// </summary>
    private System.Windows.Point _topLeftCorner;
    private System.Windows.Point _topRightCorner;
    private System.Windows.Point _bottomRightCorner;
    private System.Windows.Point _bottomLeftCorner;
        
    private double _scale;
    private double _rotation;
    private System.Windows.Point _translation;

    /// <summary>
    /// Set while a file is being read and decoded. LoadImage calls made meanwhile are dropped, not
    /// queued.
    /// </summary>
    private bool _isLoadingImage;
    private ResolutionMode _resolutionMode;
    private IBuildingsInExtentManager _buildingsInExtentManager;
    protected bool _disposed;

    /// <summary>
    /// Only the main image canvas is added here. The outside-building canvas is added in
    /// TryInitAsync, and only for level layers.
    /// </summary>
    public ImageOverlay()
    {
        ImageCanvas.Children.Add(ImageContainer);
        OverlayCanvas.Children.Add(ImageCanvas);
    }
        
    public bool IsSupported_DrawnEvent => false;

    public bool IsRendered => true;

    public Guid OverlayId => _imageMapLayer.Id;

    public IThinkGeoOverlaysManager Host => _host;

    private IThinkGeoMapExtentManager MapExtentManager => Host.MapControl.MapExtentManager;
        
    private MapBuildingsController BuildingsController => _host.HostController.Model.BuildingsController as MapBuildingsController;
        
    public BitmapImage SourceImage { get; private set; }

    public async Task<bool> TryInitAsync([NotNull] IThinkGeoOverlaysManager host, IMapLayer mapLayer)
    {
        _imageMapLayer = mapLayer as ImageMapLayer;
        _host = host;

        Name = _imageMapLayer.Name;
            
        _mapLayerHandler = new MapLayerHandler(_imageMapLayer, this);
            
        _buildingsInExtentManager = Host.HostController.ViewModel.BuildingsInExtentManager;
        _lastRedrawExtent = _imageMapLayer.Extent.ToRectangleShapeMeters();
            
        // Corner points must be computed before LoadImage, because FindDesiredResolutionMode reads
        // them. With no FileName, SourceImage stays null and DrawAsyncCore stops after the
        // building updates.
        if (!string.IsNullOrEmpty(_imageMapLayer.FileName))
        {
            InitCornerPointsFromMapLayer(MapExtentManager.CurrentExtentInMeters);
            await LoadImage(MapExtentManager.CurrentExtentInMeters, FindDesiredResolutionMode(MapExtentManager.CurrentExtentInMeters));
        }
                
        _lastRedrawExtent = mapLayer.Extent.ToRectangleShapeMeters();

        if (_imageMapLayer.Level != null)
        {
            ImageCanvasAreaOutsideBuilding.Children.Add(ImageContainerAreaOutsideBuilding);
            // Inserted at index 0 so that the faint outside copy is drawn beneath the main image
            // canvas.
            OverlayCanvas.Children.Insert(0, ImageCanvasAreaOutsideBuilding);
            _buildingsInExtentManager.BuildingOutlineChanged += BuildingsInExtentManager_BuildingOutlineChanged;
            _buildingsInExtentManager.ActiveBuildingChanged += BuildingsInExtentManager_ActiveBuildingChanged;
        }

        return true;
    }

    /// <summary>
    /// Every property change ends with a map refresh. Only FileName reloads the image, and only
    /// IsRepositionMode changes visibility.
    /// </summary>
    public async Task OnMapLayerUpdatedAsync(string changedProperty)
    {
        if (changedProperty == nameof(ImageMapLayer.FileName))
        {
            _bitmapCache.Clear();
            InitCornerPointsFromMapLayer(MapExtentManager.CurrentExtentInMeters);
            await LoadImage(MapExtentManager.CurrentExtentInMeters, FindDesiredResolutionMode(MapExtentManager.CurrentExtentInMeters));
        }
        else if (changedProperty == nameof(ImageMapLayer.IsRepositionMode))
        {
            IsVisible = !_imageMapLayer.IsRepositionMode;
        }
        await MapExtentManager.RequestRefreshAsync();
    }

    private async Task LoadImage(RectangleShape extentInMeters, ResolutionMode desiredResolution)
    {
        // An early return here leaves _resolutionMode unchanged. The next full draw still sees a
        // different desired mode and asks again.
        if (_isLoadingImage)
        {
            return;
        }
        _resolutionMode = desiredResolution;

        // A cached bitmap is applied at once, with no file read and no _isLoadingImage change.
        if (_bitmapCache.TryGetValue(desiredResolution, out var bitmapImage))
        {
            SetBitmapImage(bitmapImage, extentInMeters);
            return;
        }
        _isLoadingImage = true;
        var filename = GetImageFilename(desiredResolution);
        // The file is copied into memory on a pool thread. The continuation runs on the
        // synchronization context that was current when LoadImage started, so when called from the
        // UI thread the WPF objects are built and updated there.
        await Task.Run(async () =>
        {
            var memStream = new MemoryStream();
            using (var fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                await fs.CopyToAsync(memStream);
            }
            memStream.Seek(0, SeekOrigin.Begin);
            return memStream;
        }).ContinueWith(async (task) =>
        {
            // If the file read failed, task.Result rethrows inside this try. The finally block
            // still clears _isLoadingImage and requests a refresh.
            try
            {
                if (task.Result != null && !_disposed)
                {
                    if (!task.IsFaulted)
                    {
                        bitmapImage = new BitmapImage();
                        bitmapImage.BeginInit();
                        // OnLoad decodes the whole stream during EndInit, so the memory stream can
                        // be disposed below. Freeze makes the bitmap read-only so it can be
                        // shared.
                        bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                        bitmapImage.StreamSource = task.Result;
                        bitmapImage.EndInit();
                        bitmapImage.Freeze();

                        SetBitmapImage(bitmapImage, extentInMeters);

                        // Guards Add, which throws on a duplicate key.
                        if (!_bitmapCache.ContainsKey(desiredResolution))
                        {
                            _bitmapCache.Add(desiredResolution, bitmapImage);
                        }
                    }
                    task.Result.Dispose();
                }
            }
            finally
            {
                _isLoadingImage = false;
                await RequestRefreshAsync();
            }
        },TaskScheduler.FromCurrentSynchronizationContext());
    }
        
    public async Task RequestRefreshAsync()
    {
        CancellationTokenHandler.CancelToken();
        await RefreshAsync(CancellationTokenHandler.Token);
    }

    /// <summary>
    /// Falls back to the full file when the matching thumbnail name is empty. For example,
    /// LargeThumb with no ThumbnailLargeFileName loads FileName and caches it under LargeThumb.
    /// </summary>
    private string GetImageFilename(ResolutionMode desiredResolution)
    {
        if (desiredResolution == ResolutionMode.SmallThumb && !string.IsNullOrEmpty(_imageMapLayer.ThumbnailSmallFileName))
        {
            return _imageMapLayer.ThumbnailSmallFileName;
        }
        if (desiredResolution == ResolutionMode.LargeThumb && !string.IsNullOrEmpty(_imageMapLayer.ThumbnailLargeFileName))
        {
            return _imageMapLayer.ThumbnailLargeFileName;
        }
        return _imageMapLayer.FileName;
    }

    /// <summary>
    /// Building outline and active-building changes force a Default redraw, so the clip and the
    /// outside copy's visibility are recomputed.
    /// </summary>
    private async void BuildingsInExtentManager_ActiveBuildingChanged(object sender, EventArgs e)
    {
        await DrawAsyncCore(MapExtentManager.CurrentExtentInMeters, OverlayRefreshType.Default, CancellationTokenHandler.Token);
    }

    private async void BuildingsInExtentManager_BuildingOutlineChanged(object sender, BuildingOutlineChangedEventArgs eventArgs)
    {
        await DrawAsyncCore(MapExtentManager.CurrentExtentInMeters, OverlayRefreshType.Default, CancellationTokenHandler.Token);
    }

    private void UpdateBuildingRelatedProperties(RectangleShape currentExtent)
    {
        //Handles if we are in building and when user update the repositioning of the floor
        if (!BuildingsController.IsBuildingsEnabled || _imageMapLayer.Level == null)
        {
            return;
        }

        // Records this extent as the reference for later pan-only translations.
        _lastRedrawExtent = currentExtent;
        ImageCanvas.Clip = GetBuildingClipping();
        ImageContainerAreaOutsideBuilding.Visibility = IsInActiveBuildingSelectedLevelInSetup ? Visibility.Visible : Visibility.Collapsed;
    }

    private void SetBitmapImage(BitmapImage bitmapImage, RectangleShape extentInMeters)
    {
        SourceImage = bitmapImage;
        ImageContainer.Source = SourceImage;
        // Sizing the Image to the bitmap's pixel size lets the ScaleTransform map pixel width onto
        // the projected width.
        ImageContainer.Width = SourceImage.PixelWidth;
        ImageContainer.Height = SourceImage.PixelHeight;
        ImageContainer.SetValue(AutomationProperties.NameProperty, "ImageOverlay");
        ImageContainer.SetValue(AutomationProperties.AutomationIdProperty, Name);

        ImageContainerAreaOutsideBuilding.Source = SourceImage;
        ImageContainerAreaOutsideBuilding.Width = SourceImage.PixelWidth;
        ImageContainerAreaOutsideBuilding.Height = SourceImage.PixelHeight;

        SetImageTransformation(extentInMeters);
    }

    /// <summary>
    /// IsBuildingIntersectingWithActiveBuilding reads Level without checking it, and it is only
    /// reached after IsOnSelectedLevelInAVisibleBuilding has passed.
    /// </summary>
    private bool IsInBuilding => _imageMapLayer.Level != null;
    private bool IsSetupMode => _host.HostController.ViewModel.IsApplicationInSetupMode;
    private bool IsOnSelectedLevelInAVisibleBuilding => IsInBuilding && _imageMapLayer.Level.IsSelected && _buildingsInExtentManager.IsInExtent(_imageMapLayer.Level.Building);
    private bool IsInActiveBuildingSelectedLevelInSetup => IsInBuilding && _imageMapLayer.Level.Building.IsActive && _imageMapLayer.Level.IsSelected && IsSetupMode;
    private bool IsBuildingIntersectingWithActiveBuilding => !_imageMapLayer.Level.Building.IsActive && _imageMapLayer.Level.Building.Host.HasActiveBuilding && _buildingsInExtentManager.IntersectsWithActiveBuilding(_imageMapLayer.Level.Building);

    /// <summary>
    /// A null clip leaves the image unclipped. This is used when the layer is not on a selected
    /// level of a building in the extent.
    /// </summary>
    private Geometry GetBuildingClipping()
    {
        if (!IsOnSelectedLevelInAVisibleBuilding)
        {
            return null;
        }
        // Subtracts the active building's geometry from this building's outline, so this image
        // does not cover the active building's area.
        if (IsBuildingIntersectingWithActiveBuilding)
        {
            return Geometry.Combine(_buildingsInExtentManager.GetBuildingOutlineGeometry(_imageMapLayer.Level.Building), _buildingsInExtentManager.BuildingsInExtent[BuildingsController.ActiveBuilding], GeometryCombineMode.Exclude, transform: null);
        }
        return _buildingsInExtentManager.GetBuildingOutlineGeometry(_imageMapLayer.Level.Building);
    }
        
    /// <summary>
    /// Cancelled requests do nothing. Building properties update before the SourceImage check, so
    /// the clip stays current even with no image loaded.
    /// </summary>
    protected override async Task DrawAsyncCore(RectangleShape targetExtent, OverlayRefreshType overlayRefreshType, CancellationToken cancellationToken)
    {
        if (cancellationToken.IsCancellationRequested)
        {
            return;
        }

        if (overlayRefreshType is OverlayRefreshType.Default or OverlayRefreshType.Restore)
        {
            UpdateBuildingRelatedProperties(targetExtent);
        }

        if (SourceImage == null)
        {
            return;
        }

        // Default and Restore rebuild the transform and may switch resolution. The other refresh
        // types shift the canvas for building layers and fully re-transform all other layers.
        if (overlayRefreshType is OverlayRefreshType.Default or OverlayRefreshType.Restore)
        {
            SetImageTransformation(targetExtent);

            if (_imageMapLayer.HasThumbnails)
            {
                await UpdateResolutionMode(targetExtent);
            }

            OverlayCanvas.RenderTransform = null;// Resetting Panning translations
        }
        else if (IsInBuilding)
        {
            // Off-level or off-extent building images are not moved.
            if (!IsOnSelectedLevelInAVisibleBuilding)
            {
                return;
            }
            TranslateCanvasOnPanning(targetExtent, _lastRedrawExtent);
        }
        else
        {
            SetImageTransformation(targetExtent);
        }
    }

    /// <summary>
    /// Projects the last full redraw's upper-left point into the new extent and uses that screen
    /// point as the canvas offset. For example, a point landing at (40, -10) shifts the canvas 40
    /// right and 10 up.
    /// </summary>
    private void TranslateCanvasOnPanning(RectangleShape extentInMeters, RectangleShape lastRedrawExtent)
    {
        //Translate the Overlay canvas otherwise its normally stuck at remembered scale and translation.
        //Only applies when optional layers are in IsInBuilding mode
        ScreenPointF targetScreefPoint = MapExtentManager.WorldPointToScreenPoint(extentInMeters, lastRedrawExtent.UpperLeftPoint);
        OverlayCanvas.RenderTransform = new TranslateTransform(targetScreefPoint.X, targetScreefPoint.Y);
    }

    /// <summary>
    /// Loads only when the desired mode differs from the current one.
    /// </summary>
    private async Task UpdateResolutionMode(RectangleShape extentInMeters)
    {
        var desiredResolution = FindDesiredResolutionMode(extentInMeters);
        if (desiredResolution != _resolutionMode)
        {
            await LoadImage(extentInMeters, desiredResolution);
        }
    }

    private ResolutionMode FindDesiredResolutionMode(RectangleShape extentInMeters)
    {
        ResolutionMode desiredResolution;
        // Thresholds apply to the on-screen diagonal in pixels. For example, corners at (0,0) and
        // (600,800) give a diagonal of 1000, which is not above 1000, so LargeThumb is chosen.
        var imageDiagonalLength = (_topLeftCorner - _bottomRightCorner).Length;
        var visibleMapRectangle = MapExtentManager.MapRectangleToScreenRect(extentInMeters);
        // The union of the two diagonal-corner rectangles is the bounding box of all four corners,
        // even when the image is rotated.
        var imageRectangle = new Rect(_topLeftCorner, _bottomRightCorner);
        imageRectangle.Union(new Rect(_topRightCorner, _bottomLeftCorner));

        if (visibleMapRectangle.IntersectsWith(imageRectangle)) //Only run in case the image is visible in the current extent.
        {
            if (imageDiagonalLength > 1000)
            {
                desiredResolution = ResolutionMode.FullRes;
            }
            else if (imageDiagonalLength > 300)
            {
                desiredResolution = ResolutionMode.LargeThumb;
            }
            else
            {
                desiredResolution = ResolutionMode.SmallThumb;
            }
        }
        else
        {
            desiredResolution = ResolutionMode.SmallThumb;
        }

        return desiredResolution;
    }

    /// <summary>
    /// Projects the four geographic corners to screen points for the given extent.
    /// </summary>
    private void InitCornerPointsFromMapLayer(RectangleShape extentInMeters)
    {
        GisTransformInfo transformInfo = _imageMapLayer.TransformInfo;
        // An untransformed layer gets an axis-aligned rectangle built from its extent. For
        // example, UpperLeft (10, 50) and LowerRight (12, 48) give TopRight (12, 50) and
        // BottomLeft (10, 48).
        if (transformInfo == GisTransformInfo.NotTransformed)
        {
            var longDist = Math.Abs(_imageMapLayer.Extent.LowerRight.Longitude - _imageMapLayer.Extent.UpperLeft.Longitude);
            var latDist = Math.Abs(_imageMapLayer.Extent.LowerRight.Latitude - _imageMapLayer.Extent.UpperLeft.Latitude);

            transformInfo = new GisTransformInfo
            {
                TopLeftCornerPoint = _imageMapLayer.Extent.UpperLeft,
                TopRightCornerPoint = new MapPoint(_imageMapLayer.Extent.UpperLeft.Longitude + longDist, _imageMapLayer.Extent.UpperLeft.Latitude, 0),
                BottomRightCornerPoint = _imageMapLayer.Extent.LowerRight,
                BottomLeftCornerPoint = new MapPoint(_imageMapLayer.Extent.UpperLeft.Longitude, _imageMapLayer.Extent.UpperLeft.Latitude - latDist, 0)
            };
        }

        _topLeftCorner = MapExtentManager.WorldGisPointToScreenPoint(extentInMeters, transformInfo.TopLeftCornerPoint);
        _topRightCorner = MapExtentManager.WorldGisPointToScreenPoint(extentInMeters, transformInfo.TopRightCornerPoint);
        _bottomRightCorner = MapExtentManager.WorldGisPointToScreenPoint(extentInMeters, transformInfo.BottomRightCornerPoint);
        _bottomLeftCorner = MapExtentManager.WorldGisPointToScreenPoint(extentInMeters, transformInfo.BottomLeftCornerPoint);
    }

    /// <summary>
    /// Needs SourceImage set, because the scale divides by its pixel width. The image is rotated
    /// about its top-left origin, scaled uniformly, then moved so that origin lands on the top-left
    /// screen corner.
    /// </summary>
    private void SetImageTransformation(RectangleShape extentInMeters)
    {
        InitCornerPointsFromMapLayer(extentInMeters);
        _scale = GetNewScale();
        _rotation = GetNewRotationAngle();
        _translation = _topLeftCorner;

        var transformGroup = new TransformGroup();
        transformGroup.Children.Add(new RotateTransform(_rotation));// Completely unrelated to scale - but must use this to correctly handle zooming
        transformGroup.Children.Add(new ScaleTransform(_scale, _scale));
        transformGroup.Children.Add(new TranslateTransform(_translation.X, _translation.Y));

        ImageContainer.RenderTransform = transformGroup;
        // Both images share one transform group, so the faint copy stays aligned with the main
        // image.
        ImageContainerAreaOutsideBuilding.RenderTransform = transformGroup;
    }

    /// <summary>
    /// The rotation is the angle of the image's top edge on screen.
    /// </summary>
    private double GetNewRotationAngle()
    {
        return MathHelper.AngleOfLineThroughTwoPointsDegrees(_topRightCorner, _topLeftCorner);
    }

    private double GetNewScale()
    {
        var imageWidthInPixels = SourceImage.PixelWidth;
        // imageWidthInPixels * x = widthProjected
        var widthProjected = MathHelper.DistanceBetweenTwoPoints(_topLeftCorner, _topRightCorner);

        // For example, a 2000-pixel-wide image whose top edge spans 500 screen pixels gets a scale
        // of 0.25.
        double newScale = widthProjected / imageWidthInPixels;
        return newScale;
    }

    /// <summary>
    /// Acts only on explicit disposal and only once.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (_disposed || !disposing)
        {
            return;
        }

        _disposed = true;
        // Unsubscribes under the same Level condition used when subscribing in TryInitAsync.
        if (_imageMapLayer?.Level != null)
        {
            _buildingsInExtentManager.BuildingOutlineChanged -= BuildingsInExtentManager_BuildingOutlineChanged;
            _buildingsInExtentManager.ActiveBuildingChanged -= BuildingsInExtentManager_ActiveBuildingChanged;
        }

        _mapLayerHandler.Dispose();
        _bitmapCache.Clear();
        SourceImage = null;
        base.Dispose(disposing);
    }

    public sealed override bool IsVisible
    {
        get => base.IsVisible;
        set
        {
            // In reposition mode the overlay is always hidden, whatever value is assigned.
            if (_imageMapLayer.IsRepositionMode)
            {
                base.IsVisible = false;
                return;
            }

            base.IsVisible = value;
        }
    }
}
