/*
 * Lets the user move, scale and rotate a repositionable map layer's image over the map by dragging
 * the image, four corner handles and a pivot point, and stores the result as world-coordinate
 * corners. StartEdit binds the control to a layer and to the map's extent manager, loads the
 * preview image and converts the layer's stored corners to screen pixels. The mouse handlers then
 * rewrite the screen corner collection, and UpdateImageTransformation derives the bound Scale,
 * Rotation and Translation from it. Committed corners are also kept as world points, so panning or
 * zooming can reproject the overlay onto the same ground. Apply saves the corners and ends the
 * edit; Cancel ends it and, for a newly added layer, deletes that layer. Both rely on the layer
 * and extent manager that StartEdit set.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using ThinkGeo.Core;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.MapLayers.Locations;
using VideoOS.RemoteClient.Plugin.GisMap.Controllers;
using VideoOS.RemoteClient.Plugin.GisMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;
using VideoOS.RemoteClient.Plugin.GisMap.Windows.AddLayer;
using VideoOS.RemoteClient.Plugin.GisMap.Windows.AddLayer.LayerTypes;
using VideoOS.UI.Common.WPF.Annotations;
using ClientControl = VideoOS.Platform.ClientControl;

namespace VideoOS.RemoteClient.Plugin.GisMap.View.TransformLayer
{
    /// <summary>
    /// Makes an image layer or live camera layer repositionable
    /// </summary>
    public partial class MapLayerTransformControl : INotifyPropertyChanged
    {
        /// <summary>
        /// True while a corner resize handle holds the mouse. The resize MouseMove handler reshapes
        /// the corners only while it is set, and a double click clears it.
        /// </summary>
        private bool _isDragging;
        /// <summary>
        /// The corner handle pressed at the start of a resize. It is compared by reference against
        /// the four named handles to find which corner index moves.
        /// </summary>
        private Rectangle _dragHandle;
        /// <summary>
        /// Screen-pixel corners on the transform canvas, in the order top-left, top-right,
        /// bottom-right, bottom-left. Every index from 0 to 3 in this class follows that order.
        /// </summary>
        private PointCollection _cornerPoints = new PointCollection(new Point[4]);
        /// <summary>
        /// World-coordinate copy of the last committed corners. It is refreshed at edit start and
        /// on mouse up, so during a resize it still holds the shape from before the drag, which
        /// ApplyMouseDragToCornerPoints uses as its reference.
        /// </summary>
        private MapPoint[] _cornerPointsTempCache;
        /// <summary>
        /// Snapshot of the screen corners taken when an image drag starts. Each move offsets these
        /// rather than the current corners, so deltas are not added up move after move.
        /// </summary>
        private Point[] _preDragCornerPoints = new Point[4];
        /// <summary>
        /// Assigned in StartEdit. Every screen-to-world and world-to-screen conversion here goes
        /// through it, so none of them can run before the first StartEdit.
        /// </summary>
        private IMapExtentManager _mapExtentManager;

        private bool _isDraggingImage;
        private double _scale;
        private double _rotation;
        private Point _translation;
        private BitmapImage _rawImage;
        /// <summary>
        /// Canvas position of the mouse when the image drag began; each move measures its offset
        /// from here.
        /// </summary>
        private Point _dragPointOnCanvas;
        private Point _preDragImageTranslation;

        /// <summary>
        /// Screen point about which resize drags scale and rotate the other corners.
        /// </summary>
        private Point _pivotPoint;
        /// <summary>
        /// World copy of the pivot, reprojected to screen whenever the map extent changes.
        /// </summary>
        private MapPoint _worldPivotPoint;

        private Point _preDragPivotPoint;
        private bool _isDraggingPivotPoint;
        private IRepositionableMapLayer _mapLayer;

        private PathGeometry _areaOutsideBuilding;
        private BuildingInfo _buildingInfo;
        private StreamGeometry _areaInsideBuilding;

        private bool _isInBuilding;
        private bool _isImportingLegacyMap;
        /// <summary>
        /// Set on each StartEdit. When it is true, cancelling deletes the layer together with its
        /// associated location item.
        /// </summary>
        private bool _isInitialEdit;
        
        /// <summary>
        /// NotAnObject means there is no location item to delete on cancel. StartEdit resets it, so
        /// a caller has to set it after StartEdit.
        /// </summary>
        private LocationMapItem _associatedLocationMapItem = LocationMapItem.NotAnObject;

        /// <summary>
        /// Present only when the edit comes from the add-layer flow. It selects the title wording,
        /// feeds telemetry and enables the legacy import path; EndEdit clears it.
        /// </summary>
        [CanBeNull] private AddLayerViewModel _addLayerViewModel;

        /// <summary>
        /// Makes an image layer or live camera layer repositionable
        /// </summary>
        public MapLayerTransformControl()
        {
            this.InitializeComponent();
            // Bindings in the markup resolve against this control's own properties, which is why
            // the properties below raise PropertyChanged.
            DataContext = this; 
        }

        public IRepositionableMapLayer MapLayer
        {
            get => _mapLayer;
            set
            {
                if (_mapLayer != value)
                {
                    _mapLayer = value;
                    OnPropertyChanged(nameof(MapLayer));
                    // The title is built from the layer's level and name, so it has to be re-read
                    // whenever the layer changes.
                    OnPropertyChanged(nameof(EditConfirmTitle));
                }
            }
        }

        public IGisMapViewModel ViewModel { get; private set; }

        public BitmapImage RawImage
        {
            get => _rawImage;
            set
            {
                if (value != _rawImage)
                {
                    _rawImage = value;
                    OnPropertyChanged(nameof(RawImage));
                } 
            }
        }

        public PointCollection CornerPoints
        {
            get => _cornerPoints;
            set
            {
                _cornerPoints = value;
                OnPropertyChanged(nameof(CornerPoints));
                // CornerPoints contains TopLeftCorner, TopRightCorner, etc
                // but, instead of binding to CornerPoints[0], we prefer to bind to TopLeftCorner
                // - the result is easier-to-read XAML bindings
                OnPropertyChanged(nameof(TopLeftCorner));
                OnPropertyChanged(nameof(TopRightCorner));
                OnPropertyChanged(nameof(BottomRightCorner));
                OnPropertyChanged(nameof(BottomLeftCorner));
                // Both rects are computed from the corners in world coordinates, so bound readers
                // have to re-read them after every corner change.
                OnPropertyChanged(nameof(EditRectInWorldCoordinates));
                OnPropertyChanged(nameof(EditRect));
            }
        }

        public Point TopLeftCorner
        {
            get => _cornerPoints[0];
            set
            {
                // Writing into the collection in place raises no notification by itself;
                // ForceUpdateCornerPoints reassigns a copy so that the notifications fire.
                _cornerPoints[0] = value;
                ForceUpdateCornerPoints();
            }
        }

        public Point TopRightCorner
        {
            get => _cornerPoints[1];
            set
            {
                _cornerPoints[1] = value;
                ForceUpdateCornerPoints();
            }
        }

        public Point BottomRightCorner
        {
            get => _cornerPoints[2];
            set
            {
                _cornerPoints[2] = value;
                ForceUpdateCornerPoints();
            }
        }

        public Point BottomLeftCorner
        {
            get => _cornerPoints[3];
            set
            {
                _cornerPoints[3] = value;
                ForceUpdateCornerPoints();
            }
        }

        /// <summary>
        /// Ratio of the on-screen top-edge length to the image's pixel width, set by
        /// UpdateImageTransformation.
        /// </summary>
        public double Scale
        {
            get => _scale;
            set
            {
                _scale = value;
                OnPropertyChanged(nameof(Scale));
            }
        }

        /// <summary>
        /// Angle in degrees of the top edge, measured from top-right to top-left.
        /// </summary>
        public double Rotation
        {
            get => _rotation;
            set
            {
                _rotation = value;
                OnPropertyChanged(nameof(Rotation));
            }
        }
        
        /// <summary>
        /// Screen position of the top-left corner, where the transformed image is anchored.
        /// </summary>
        public Point Translation
        {
            get => _translation;
            set
            {
                _translation = value;
                OnPropertyChanged(nameof(Translation));
            }
        }

        public bool IsDraggingImage
        {
            get => _isDraggingImage;
            set
            {
                _isDraggingImage = value;
                OnPropertyChanged(nameof(IsDraggingImage));
            }
        }

        /// <summary>
        /// Layer quad minus the building outline, in screen pixels. It is updated only while the
        /// layer is bound to a building level.
        /// </summary>
        public PathGeometry AreaOutsideBuilding
        {
            get => _areaOutsideBuilding;
            set
            {
                _areaOutsideBuilding = value;
                OnPropertyChanged(nameof(AreaOutsideBuilding));
            }
        }
        public StreamGeometry AreaInsideBuilding
        {
            get => _areaInsideBuilding;
            set
            {
                _areaInsideBuilding = value;
                OnPropertyChanged(nameof(AreaInsideBuilding));
            }
        }

        public bool IsInBuilding
        {
            get => _isInBuilding;
            set
            {
                _isInBuilding = value;
                OnPropertyChanged(nameof(IsInBuilding));
            }
        }

        /// <summary>
        /// True only while ApplyButton_Click runs the legacy map import flow.
        /// </summary>
        public bool IsImportingLegacyMap
        {
            get => _isImportingLegacyMap;
            set
            {
                _isImportingLegacyMap = value;
                OnPropertyChanged(nameof(IsImportingLegacyMap));
            }
        }

        /// <summary>
        /// Built anew on every read, so each read returns a fresh TextBlock instead of a shared
        /// one.
        /// </summary>
        public TextBlock EditConfirmTitle
        {
            get
            {
                var title = new TextBlock
                {
                    TextWrapping = TextWrapping.Wrap
                };

                var level = (MapLayer as ILevelBoundMapEntity)?.Level;
                if (level == null)
                {
                    // Without a level the text is plain. The legacy import wording is chosen only
                    // when the add-layer flow selected a legacy map import.
                    if (_addLayerViewModel is { SelectedLayerData: AddImportLegacyMapLayerData })
                    {
                        title.Inlines.Add(resources.Strings.ImageTransformDescription_AddImportLegacyMapLayerData);
                    }
                    else
                    {
                        title.Inlines.Add(resources.Strings.ImageTransformDescription);
                    }
                }
                else
                {
                    // The localized template marks the layer, building and level names as {0}, {1}
                    // and {2}. Splitting on each marker in turn lets the names go in as bold runs.
                    // For example, "Place {0} in {1} on {2}" becomes "Place ", the bold layer
                    // name, " in ", the bold building name, " on " and the bold level name.
                    var layerImageDescriptionParts = resources.Strings.LayerImageTransformDescription.Split(new[] { "{0}" }, StringSplitOptions.None);
                    title.Inlines.Add(layerImageDescriptionParts[0]);
                    title.Inlines.Add(new Run((MapLayer as IMapLayer)!.Name){ FontWeight = FontWeights.Bold});
                    var levelNameParts = layerImageDescriptionParts[1].Split(new[] { "{1}" }, StringSplitOptions.None);
                    title.Inlines.Add(levelNameParts[0]);
                    title.Inlines.Add(new Run(level.Building.Name) { FontWeight = FontWeights.Bold });
                    var levelParts = levelNameParts[1].Split(new[] { "{2}" }, StringSplitOptions.None);
                    title.Inlines.Add(levelParts[0]);
                    title.Inlines.Add(new Run(level.Name) { FontWeight = FontWeights.Bold });
                }

                return title;
            }
        }

        public LocationMapItem AssociatedLocationMapItem
        {
            get => _associatedLocationMapItem;
            set => _associatedLocationMapItem = value;
        }

        /// <summary>
        /// The order of the steps matters. The extent manager must be set before the corners are
        /// converted, the image must be loaded before scale reads its pixel width, and the building
        /// properties must exist before the outside-building mask is drawn.
        /// </summary>
        public async Task StartEdit(IRepositionableMapLayer mapLayer, IGisMapViewModel viewModel, bool isInitialEdit = false, [CanBeNull] AddLayerViewModel addLayerViewModel = null)
        {
            _addLayerViewModel = addLayerViewModel;

            // First cancel any transform in progress
            if (MapLayer != null && MapLayer.IsRepositionMode)
            {
                // Ends the edit that is still open; if that edit was a newly added layer, this
                // deletes that layer.
                await CancelTransform();
            }

            _isInitialEdit = isInitialEdit;
            
            AssociatedLocationMapItem = LocationMapItem.NotAnObject;
            
            ((MapLayer)mapLayer).Model.ModelController.DeselectAllMapItems();
            // Only the first view model passed is kept; later viewModel arguments are ignored
            // while one is set.
            if (ViewModel == null)
            {
                ViewModel = viewModel;
            }

            // Disables the surrounding UI and shows this overlay; EndEdit reverses both.
            ViewModel.IsUiEnabled = false;
            Visibility = Visibility.Visible;
            MapLayer = mapLayer;
            ((ISelectableMapLayer)MapLayer).IsSelected = true;
            MapLayer.IsRepositionMode = true;
            InitBuildingRelatedProperties();
            _mapExtentManager = ViewModel.MapExtentManager;
            // Subscribed here and removed in EndEdit, so the corners follow pans and zooms only
            // while an edit is open.
            _mapExtentManager.CurrentExtentChanged += MapExtentManager_CurrentExtentChanged;

            SetImageOpacity();

            // Map content stops taking hits during the edit; EndEdit turns hit testing back on.
            IsMapContentHitTestVisible = false;

            // Since corner points are in world coordinates, we need to update the corner points when the current extent changes
            LoadImage();
            InitControlPointsFromMapLayer();
            UpdateImageTransformation();
            UpdateAreaOutsideBuilding(_mapExtentManager.CurrentExtentInMeters);
            
            if (MapLayer is MapLayer mapLayerObject)
            {
                // Lets the edit cancel itself if something else takes the layer out of reposition
                // mode.
                mapLayerObject.PropertyChanged += MapLayer_PropertyChanged;
            }
        }

        internal bool IsMapContentHitTestVisible
        {
            // Write-only; it only forwards the value to the map control.
            set => ViewModel.MapControl.IsMapContentHitTestVisible = value;
        }

        private void SetImageOpacity()
        {
            // NOTE: Default opacity in XAML is 0.7
            // If we use the Image.Opacity, then the image itself becomes translucent, not what I want go

            if (MapLayer is ImageMapLayer)
            {
                ImageGrid.Background = new SolidColorBrush(Colors.Transparent);
                ImageContainer.Opacity = 0.7;
                ImageContainerAreaOutsideBuilding.Opacity = 0.1;
            }
            else
            {
                // Opacity is 0.2, because the camera view is too dark without giving a visual aid for dragging the camera location
                var converter = new BrushConverter();
                ImageGrid.Background = (Brush)converter.ConvertFromString("#33FFFFFF");
                ImageContainer.Opacity = 1;
                ImageContainerAreaOutsideBuilding.Opacity = 0.4;
            }
        }

        /// <summary>
        /// Capturing the mouse to the small handle keeps move and up events arriving even when the
        /// pointer leaves the handle.
        /// </summary>
        private void ResizeHandle_LeftMouseDown(object sender, MouseButtonEventArgs e)
        {
            _dragHandle = (Rectangle)sender;
            _isDragging = true;
            Mouse.Capture(_dragHandle);
            e.Handled = true;
        }

        private void ResizeHandle_MouseMove(object sender, MouseEventArgs e)
        {
            if (_isDragging)
            {
                // Each move reshapes the quad, then refreshes the bound transform and the building
                // mask from the new corners.
                ApplyMouseDragToCornerPoints();
                UpdateImageTransformation();
                UpdateAreaOutsideBuilding(_mapExtentManager.CurrentExtentInMeters);
            }
        }

        private void ResizeHandle_LeftMouseUp(object sender, MouseButtonEventArgs e)
        {
            _isDragging = false;
            Mouse.Capture(null);
            e.Handled = true;
            // Commits the new shape as world points. It becomes the reference for the next resize
            // and for later extent changes.
            _cornerPointsTempCache = ConvertCornerPointsToGisPointsArray();
        }

        /// <summary>
        /// Puts the dragged corner under the mouse and scales and rotates the other three about the
        /// pivot by the same ratio and angle, so the shape stays similar. The reference is the
        /// cached shape from before the drag, so each move is measured from the drag start, not
        /// from the previous move.
        /// </summary>
        private void ApplyMouseDragToCornerPoints()
        {
            // We build a new CornerPoints collection with the new coordinates, so that it can be validated before committing
            
            var oldCornerPoints = GetCornerPointsFromCache(_mapExtentManager.CurrentExtentInMeters);
            var newCornerPoints = new PointCollection { new Point(), new Point(), new Point(), new Point() };
            // Index 0 to 3 of the pressed handle, in the corner order used by _cornerPoints.
            int draggedPointIndex = GetDraggedPointIndex();
            Point dragTo = Mouse.GetPosition(ImageTransformCanvas);
            newCornerPoints[draggedPointIndex] = dragTo;
            
            // Calculate difference between new pos and fixed point (scale)
            // calculate delta heading (rotation)
            double distanceBetweenOldPointAndPivot = MathHelper.DistanceBetweenTwoPoints(PivotPoint, oldCornerPoints[draggedPointIndex]);
            double angleFromPivotToOldPointDegrees = MathHelper.AngleOfLineThroughTwoPointsDegrees(oldCornerPoints[draggedPointIndex], PivotPoint);
            
            double distancePivotToNewPoint = MathHelper.DistanceBetweenTwoPoints(PivotPoint, dragTo);
            double angleFromNewPointToPivotDegrees = MathHelper.AngleOfLineThroughTwoPointsDegrees(dragTo, PivotPoint);

            // scale = newLength / oldLength.
            double scale = distancePivotToNewPoint / distanceBetweenOldPointAndPivot;
            // Example: with the pivot at (0,0), a dragged corner 100 pixels away moved to 150
            // pixels away gives scale 1.5. A corner 80 pixels away then lands 120 away. If the
            // dragged corner's angle grew by 10 degrees, every other corner's angle grows by 10
            // degrees too.
            double rotationDifference = angleFromNewPointToPivotDegrees - angleFromPivotToOldPointDegrees;
            
            // scale the other points and place them the right distance out from the pivot, at the rotated angle (using trig)
            // for each of the other points, do:
            for (int i = 0; i <= 3; i++)
            {
                // The dragged corner is already set to the mouse position.
                if (i != draggedPointIndex)
                {
                    var newPivotToPointLength = MathHelper.DistanceBetweenTwoPoints(PivotPoint, oldCornerPoints[i]) * scale;
                    var angleFromPivotToPoint = MathHelper.AngleOfLineThroughTwoPointsDegrees(oldCornerPoints[i], PivotPoint);
                    var rotatedAngleFromPivotToPoint = angleFromPivotToPoint + rotationDifference;
                    newCornerPoints[i] = MathHelper.PointOnCirclePerimeterDegrees(newPivotToPointLength, PivotPoint, rotatedAngleFromPivotToPoint);
                }
            }
            
            // If any resulting corner leaves the allowed screen extent, the whole move is dropped
            // and the previous corners stay in place.
            if (!ValidateNewCornerPoints(newCornerPoints))
            {
                return;
            }
            _cornerPoints = newCornerPoints;
            ForceUpdateCornerPoints();
        }
        

        /// <summary>
        /// Snapshots the corners and the pivot so that an image drag can offset both from where it
        /// began.
        /// </summary>
        private void SetPreDragValues()
        {
            _preDragCornerPoints = new[] { _cornerPoints[0], _cornerPoints[1], _cornerPoints[2], _cornerPoints[3] };
            _preDragPivotPoint = _pivotPoint;
        }

        /// <summary>
        /// Derives the bound transform from the current corners; run after every corner change so
        /// the image follows the quad.
        /// </summary>
        private void UpdateImageTransformation()
        {
            Scale = GetNewScale();
            Rotation = GetNewRotationAngle();
            Translation = GetNewTranslation();
        }

        private double GetNewRotationAngle()
        {
            var newRotationAngle = MathHelper.AngleOfLineThroughTwoPointsDegrees(TopRightCorner, TopLeftCorner);
            return newRotationAngle;
        }

        /// <summary>
        /// Only the width is used because the image is scaled uniformly. A 1000-pixel-wide image
        /// whose top edge spans 500 screen pixels gets scale 0.5.
        /// </summary>
        private double GetNewScale()
        {
            var unscaledWidth = RawImage.PixelWidth;

            var newWidth = MathHelper.DistanceBetweenTwoPoints(TopLeftCorner, TopRightCorner);
            var newScale = newWidth / unscaledWidth;
            return newScale;
        }

        private Point GetNewTranslation()
        {
            // The top-left corner is the anchor for the scaled and rotated image.
            return new Point(_cornerPoints[0].X, _cornerPoints[0].Y);
        }

        /// <summary>
        /// Ratio of the new length to the original length; for example, 30 over 20 gives 1.5.
        /// </summary>
        private static double GetScale(double originalLength, double newLength)
        {
            var delta = newLength / originalLength;
            return delta;
        }

        /// <summary>
        /// Axis-aligned bounding box of the four corners, converted to world coordinates. Rotated
        /// corners at (10,50), (60,10), (100,60) and (50,100) give the pixel box from (10,10) to
        /// (100,100) before conversion.
        /// </summary>
        private MapRectangle GetNewExtent()
        {
            var upperLeftInPixels = new Point(_cornerPoints.Min(point => point.X), _cornerPoints.Min(point => point.Y));
            var lowerRightInPixels = new Point(_cornerPoints.Max(point => point.X), _cornerPoints.Max(point => point.Y));

            var upperLeft = _mapExtentManager.ToWorldCoordinate(upperLeftInPixels);
            var lowerRight = _mapExtentManager.ToWorldCoordinate(lowerRightInPixels);

            var newExtent = new MapRectangle(upperLeft, lowerRight);
            return newExtent;
        }

        private void ImageContainer_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Starting an image drag snapshots the corners, pivot, mouse position and translation,
            // which every move then offsets.
            IsDraggingImage = true;
            SetPreDragValues();
            _dragPointOnCanvas = Mouse.GetPosition(ImageTransformCanvas);
            _preDragImageTranslation = Translation;
            // Capturing the mouse to the image keeps moves arriving while the pointer passes
            // outside it.
            Mouse.Capture((sender as Image));
            e.Handled = true;
        }

        private void ImageContainer_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            IsDraggingImage = false;
            Mouse.Capture(null);
            e.Handled = true;
            // Commits the moved shape as world points for later extent changes and resizes.
            _cornerPointsTempCache = ConvertCornerPointsToGisPointsArray();

        }

        /// <summary>
        /// Translates all four corners and the pivot by the mouse offset from the drag start.
        /// </summary>
        private void ImageContainer_MouseMove(object sender, MouseEventArgs e)
        {
            if (_isDraggingImage)
            {
                Point newDragPointOnCanvas = Mouse.GetPosition(ImageTransformCanvas);
                Vector mouseDragDelta = newDragPointOnCanvas - _dragPointOnCanvas;
                var newCornerPoints = new PointCollection {
                    new Point(_preDragCornerPoints[0].X + mouseDragDelta.X, _preDragCornerPoints[0].Y + mouseDragDelta.Y),
                    new Point(_preDragCornerPoints[1].X + mouseDragDelta.X, _preDragCornerPoints[1].Y + mouseDragDelta.Y),
                    new Point(_preDragCornerPoints[2].X + mouseDragDelta.X, _preDragCornerPoints[2].Y + mouseDragDelta.Y),
                    new Point(_preDragCornerPoints[3].X + mouseDragDelta.X, _preDragCornerPoints[3].Y + mouseDragDelta.Y)
                };
                // The pivot moves with the image and its world copy follows, so a later
                // reprojection keeps it at the same place on the image.
                PivotPoint = new Point(_preDragPivotPoint.X + mouseDragDelta.X, _preDragPivotPoint.Y + mouseDragDelta.Y);
                _worldPivotPoint = _mapExtentManager.ToWorldCoordinate(PivotPoint);
                // A move that would push any corner outside the allowed extent is ignored and the
                // corners stay as they were.
                if (!ValidateNewCornerPoints(newCornerPoints))
                {
                    e.Handled = true;
                    return;
                }

                Translation = new Point(_preDragImageTranslation.X + mouseDragDelta.X, _preDragImageTranslation.Y + mouseDragDelta.Y);
                _cornerPoints = newCornerPoints;
                ForceUpdateCornerPoints();

                UpdateAreaOutsideBuilding(_mapExtentManager.CurrentExtentInMeters);
                e.Handled = true;
            }
        }
        
        /// <summary>
        /// A corner lying exactly on an edge of MaxExtentScreen passes; any single corner past an
        /// edge rejects the whole set.
        /// </summary>
        private bool ValidateNewCornerPoints(PointCollection cornerPointsToValidate)
        {
            var maxExtentInsideScreen = _mapExtentManager.MaxExtentScreen;
            foreach (Point point in cornerPointsToValidate)
            {
                if (point.X > maxExtentInsideScreen.Right || 
                    point.X < maxExtentInsideScreen.Left || 
                    point.Y < maxExtentInsideScreen.Top || 
                    point.Y > maxExtentInsideScreen.Bottom)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Removing the layer's PropertyChanged handler before clearing IsRepositionMode keeps
        /// MapLayer_PropertyChanged from reacting to this change and cancelling again. MapLayer is
        /// cleared last because the earlier lines read it.
        /// </summary>
        private void EndEdit()
        {
            ViewModel.IsUiEnabled = true;

            if (IsInBuilding)
            {
                ViewModel.BuildingOutlineEditorViewModel.IsEditingOverlayInBuilding = false;
            }

            IsMapContentHitTestVisible = true;
            Visibility = Visibility.Collapsed;

            _mapExtentManager.CurrentExtentChanged -= MapExtentManager_CurrentExtentChanged;
            if (MapLayer is MapLayer mapLayerObject)
            {
                mapLayerObject.PropertyChanged -= MapLayer_PropertyChanged;
            }

            ((ISelectableMapLayer)MapLayer).IsSelected = false;
            // Leaves reposition mode, which is what ends the editing state on the layer itself.
            MapLayer.IsRepositionMode = false;
            MapLayer = null;
            _addLayerViewModel = null;
        }

        /// <summary>
        /// Deletion goes through the model of the layer being edited.
        /// </summary>
        private async Task DeleteLayer(MapLayer layer)
        {
            await ((IMapLayer)MapLayer).Model.DeleteLayerAsync(new[] { layer }, layer.Model.LoadTokenFactory());
        }
        
        /// <summary>
        /// Removes the associated item from the first location items layer in the model. Nothing is
        /// deleted when no item is associated or no such layer is found.
        /// </summary>
        private void DeleteAssociatedLocationMapItem(IGisMapModel model)
        {
            // We don't need to reload, because we're simply deleting it from the model
            if (AssociatedLocationMapItem != LocationMapItem.NotAnObject)
            {
                var locationItemsMapLayer = model.Layers
                    .FirstOrDefault(layer =>
                        layer is LocationItemsMapLayer) as LocationItemsMapLayer; // it should only exist exactly once
                locationItemsMapLayer?.DeleteItems(new MapItem[] { AssociatedLocationMapItem }, model.UiContext);
            }
        }

        /// <summary>
        /// A layer that already existed stays as stored, because the transform is written to it
        /// only in SaveTransform.
        /// </summary>
        private async Task CancelTransform()
        {
            // ThinkGeo crashes if you just remove the Map Layer while we're using it. CurrentExtent does a redraw, which calls the MapLayer
            if (_isInitialEdit)
            {
                // Careful, if this was an existing layer that we were editing, we will delete it
                await DeleteLayer(MapLayer as MapLayer);
                // Reads the model through MapLayer after the deletion; MapLayer stays set until
                // EndEdit clears it.
                DeleteAssociatedLocationMapItem(((IMapLayer)MapLayer).Model);
            }
            EndEdit();
        }

        /// <summary>
        /// Stores the four corners as world points and the layer extent as their bounding box, then
        /// saves the map. Only argument and path-too-long failures are caught and reported through
        /// the model's save state; any other exception propagates to the caller.
        /// </summary>
        private void SaveTransform()
        {
            var layer = (MapLayer)MapLayer;
            try
            {
                var transformInfo = new GisTransformInfo
                {
                    TopLeftCornerPoint = _mapExtentManager.ToWorldCoordinate(TopLeftCorner),
                    TopRightCornerPoint = _mapExtentManager.ToWorldCoordinate(TopRightCorner),
                    BottomRightCornerPoint = _mapExtentManager.ToWorldCoordinate(BottomRightCorner),
                    BottomLeftCornerPoint = _mapExtentManager.ToWorldCoordinate(BottomLeftCorner),
                };

                // The extent is the axis-aligned box around the possibly rotated corners, not the
                // corners themselves.
                layer.Extent = GetNewExtent();
                MapLayer.TransformInfo = transformInfo;
                layer.Model.SaveMap(layer.Model.UiContext);
            }
            catch (ArgumentException ex)
            {
                layer.Model.SaveState = SaveStates.SaveFailedInvalidDataInLayer;
                layer.Model.ReportDataError(ex);
            }
            catch (PathTooLongException ex)
            {
                layer.Model.SaveState = SaveStates.SaveFailedInvalidDataInLayer;
                layer.Model.ReportDataError(ex);
            }
        }

        /// <summary>
        /// This handler runs only while it is subscribed, so it sees reposition mode turned off by
        /// code other than EndEdit.
        /// </summary>
        private async void MapLayer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(MapLayer.IsRepositionMode) && !MapLayer.IsRepositionMode)
            {
                await CancelTransform();
            }
        }

        /// <summary>
        /// Reprojects the cached world corners and pivot onto the new extent, so the overlay stays
        /// over the same ground while the map pans or zooms.
        /// </summary>
        private void MapExtentManager_CurrentExtentChanged(object sender, CurrentExtentChangedMapViewEventArgs e)
        {
            InitControlPointsFromCachedWorldPoints(e.NewExtent);
            UpdateImageTransformation();
            UpdateAreaOutsideBuilding(e.NewExtent);
        }

        /// <summary>
        /// The finally block ends the edit even if saving or the import throws. EndEdit runs after
        /// the import completes, which matters because EndEdit clears _addLayerViewModel and the
        /// import reads it.
        /// </summary>
        private async void ApplyButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveTransform();

                if (_addLayerViewModel != null)
                {
                    // The layer type is the text after the last dot of the selected data's
                    // ToString. For example, "A.B.AddImageLayerData" gives "AddImageLayerData";
                    // with no dot, LastIndexOf returns -1 and the whole string is used.
                    ClientControl.Instance.TelemetryClient.TrackEvent("MapLayer transform save clicked", new Dictionary<string, string>{{ "LayerType", _addLayerViewModel.SelectedLayerData.ToString().Substring(_addLayerViewModel.SelectedLayerData.ToString().LastIndexOf('.') + 1) }});
                    if (_addLayerViewModel.SelectedLayerData is AddImportLegacyMapLayerData importLegacyMapLayerData)
                    {
                        // Raised only for the duration of the import; the finally block clears it
                        // again.
                        IsImportingLegacyMap = true;
                        await DoMapMigrationFlowAsync(_addLayerViewModel.SelectedLayerData as AddImportLegacyMapLayerData);
                    }
                }
            }
            finally
            {
                EndEdit();
                IsImportingLegacyMap = false;
            }
        }

        private async void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            if (_addLayerViewModel != null)
            {
                ClientControl.Instance.TelemetryClient.TrackEvent("MapLayer transform cancel clicked",
                    new Dictionary<string, string>
                        { { "LayerType", _addLayerViewModel.SelectedLayerData.ToString().Substring(_addLayerViewModel.SelectedLayerData.ToString().LastIndexOf('.') + 1) } });                
            }

            // Cancel deletes the layer only when this was its initial placement, then ends the
            // edit.
            await CancelTransform();
        }

        /// <summary>
        /// Does nothing until a cache exists. Once it does, corners and pivot are recomputed from
        /// world points for the given extent.
        /// </summary>
        private void InitControlPointsFromCachedWorldPoints(RectangleShape oldExtentInMeters)
        {
            if (_cornerPointsTempCache != null)
            {
                CornerPoints = GetCornerPointsFromCache(oldExtentInMeters);
                PivotPoint = _mapExtentManager.WorldGisPointToScreenPoint(oldExtentInMeters, _worldPivotPoint);
            }
        }

        /// <summary>
        /// Converts the cached world corners to screen pixels for the given extent, keeping the
        /// corner order. It needs a non-null cache.
        /// </summary>
        private PointCollection GetCornerPointsFromCache(RectangleShape oldExtentInMeters)
        {
            var topLeftCorner = _mapExtentManager.WorldGisPointToScreenPoint(oldExtentInMeters, _cornerPointsTempCache[0]);
            var topRightCorner = _mapExtentManager.WorldGisPointToScreenPoint(oldExtentInMeters, _cornerPointsTempCache[1]);
            var bottomRightCorner = _mapExtentManager.WorldGisPointToScreenPoint(oldExtentInMeters, _cornerPointsTempCache[2]);
            var bottomLeftCorner = _mapExtentManager.WorldGisPointToScreenPoint(oldExtentInMeters, _cornerPointsTempCache[3]);
            return new PointCollection(new[] { topLeftCorner, topRightCorner, bottomRightCorner, bottomLeftCorner });
        }
        
        /// <summary>
        /// When the layer has no stored transform, the corners are built as an unrotated rectangle
        /// from the layer's extent.
        /// </summary>
        private void InitControlPointsFromMapLayer()
        {
            var layerTransformInfo = MapLayer.TransformInfo;
            var layer = (MapLayer)MapLayer; // layer won't be null, since we check for repositionability first

            if (layerTransformInfo == GisTransformInfo.NotTransformed)
            {
                // Example: an upper-left of (10, 50) and a lower-right of (12, 48) give a width
                // and height of 2, so top-right becomes (12, 50) and bottom-left becomes (10, 48).
                var width = Math.Abs(layer.Extent.LowerRight.Longitude - layer.Extent.UpperLeft.Longitude);
                var height = Math.Abs(layer.Extent.LowerRight.Latitude - layer.Extent.UpperLeft.Latitude);
                layerTransformInfo = new GisTransformInfo
                {
                    TopLeftCornerPoint = layer.Extent.UpperLeft,
                    TopRightCornerPoint = new MapPoint(layer.Extent.UpperLeft.Longitude + width, layer.Extent.UpperLeft.Latitude),
                    BottomRightCornerPoint = layer.Extent.LowerRight,
                    BottomLeftCornerPoint = new MapPoint(layer.Extent.UpperLeft.Longitude, layer.Extent.UpperLeft.Latitude - height),
                };
            }

            var currentExtentInMeters = _mapExtentManager.CurrentExtentInMeters;
            
            {
                var topLeftCorner = _mapExtentManager.WorldGisPointToScreenPoint(currentExtentInMeters, layerTransformInfo.TopLeftCornerPoint);
                var topRightCorner = _mapExtentManager.WorldGisPointToScreenPoint(currentExtentInMeters, layerTransformInfo.TopRightCornerPoint);
                var bottomRightCorner = _mapExtentManager.WorldGisPointToScreenPoint(currentExtentInMeters, layerTransformInfo.BottomRightCornerPoint);
                var bottomLeftCorner = _mapExtentManager.WorldGisPointToScreenPoint(currentExtentInMeters, layerTransformInfo.BottomLeftCornerPoint);
                CornerPoints = new PointCollection(
                    new List<Point> { topLeftCorner, topRightCorner, bottomRightCorner, bottomLeftCorner });
            }

            // Seeds the world cache, so that extent changes before the first drag can already
            // reproject the corners.
            _cornerPointsTempCache = new[]
            {
                layerTransformInfo.TopLeftCornerPoint,
                layerTransformInfo.TopRightCornerPoint,
                layerTransformInfo.BottomRightCornerPoint,
                layerTransformInfo.BottomLeftCornerPoint
            };

            // The pivot starts at the midpoint of the top-left to bottom-right diagonal; Rect
            // normalises the two points, so their order does not matter.
            var testRect = new Rect(CornerPoints[0], CornerPoints[2]);
            SetPivotPoint(new Point(testRect.Left + testRect.Width / 2, testRect.Top + testRect.Height / 2));
        }

        public Point PivotPoint
        {
            get => _pivotPoint;
            set
            {
                _pivotPoint = value;
                OnPropertyChanged(nameof(PivotPoint));
            }
        }

        private void PlacePivotButton_Click(object sender, RoutedEventArgs e)
        {
            // Capturing the mouse to the whole control sends the next left click to the one-shot
            // handler below, wherever the click lands.
            Mouse.Capture(this);
            MouseLeftButtonDown += MapLayerTransformControl_MouseLeftButtonDown;
        }

        private void MapLayerTransformControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SetPivotPoint(e.GetPosition(this));
            // Unsubscribing after one click stops later clicks from moving the pivot.
            MouseLeftButtonDown -= MapLayerTransformControl_MouseLeftButtonDown;
            Mouse.Capture(null);
            e.Handled = true;
        }

        private void PivotPoint_LeftMouseDown(object sender, MouseButtonEventArgs e)
        {
            _isDraggingPivotPoint = true;
            // Capturing the mouse to the ellipse keeps pivot moves arriving while the pointer
            // leaves it.
            Mouse.Capture(PivotPointEllipse);
            e.Handled = true;
        }

        private void PivotPoint_MouseMove(object sender, MouseEventArgs e)
        {
            if (_isDraggingPivotPoint)
            {
                // The pivot follows the pointer position relative to this control.
                SetPivotPoint(e.GetPosition(this));
                e.Handled = true;
            }
        }

        private void PivotPoint_LeftMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (_isDraggingPivotPoint)
            {
                _isDraggingPivotPoint = false;
                Mouse.Capture(null);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Keeps the screen pivot and the world pivot in step, so the pivot survives later extent
        /// changes.
        /// </summary>
        private void SetPivotPoint(Point screenPosition)
        {
            PivotPoint = screenPosition;
            _worldPivotPoint = _mapExtentManager.ToWorldCoordinate(PivotPoint);
        }

        /// <summary>
        /// Returns an empty rect before any layer is set. Otherwise it returns the world rect
        /// spanned by the top-left and bottom-right corners.
        /// </summary>
        public Rect EditRectInWorldCoordinates
        {
            get
            {
                // CornerPoints raise OnPropertyChanged events, this would fire whenever the current extent changes
                // However, CornerPoints store screen points in pixels
                // If you bind layer.Extent to screen points, layer.Extent won't be updated => which is what we want
                // but it would be better not to silently throw exceptions in this case

                if (_mapLayer == null)
                {
                    return new Rect();
                }

                var topLeft = _mapExtentManager.ToWorldCoordinate(TopLeftCorner);
                var bottomRight = _mapExtentManager.ToWorldCoordinate(BottomRightCorner);
                return new MapRectangle(topLeft, bottomRight).ToRect();
            }
        }

        /// <summary>
        /// The same world rect built through ToPoint; unlike EditRectInWorldCoordinates it has no
        /// layer check.
        /// </summary>
        public Rect EditRect
        {
            get
            {
                var topLeft = _mapExtentManager.ToWorldCoordinate(TopLeftCorner);
                var bottomRight = _mapExtentManager.ToWorldCoordinate(BottomRightCorner);
                var x = new Rect(topLeft.ToPoint(), bottomRight.ToPoint());
                return x;
            }
        }

        /// <summary>
        /// Records whether the layer belongs to a building level. Outside a building the active
        /// building is deactivated; inside one, the level's building is activated if it is not
        /// already active.
        /// </summary>
        private void InitBuildingRelatedProperties()
        {
            var level = ((ILevelBoundMapEntity)MapLayer).Level;
            IMapBuildingsController buildingsController = ((MapLayer)MapLayer).Model.BuildingsController;
            IsInBuilding = level != null;
            _buildingInfo = new BuildingInfo
            {
                Level = level,
                Outline = !IsInBuilding ? default : level.Building.Outline
            };

            if (!IsInBuilding)
            {
                buildingsController.DeactivateActiveBuilding();
            }
            else if (!level.Building.IsActive)
            {
                buildingsController.ActivateBuildingAsync(level.Building);
            }

            // Tells the building editor whether this overlay edit happens inside a building;
            // EndEdit resets it.
            ViewModel.BuildingOutlineEditorViewModel.IsEditingOverlayInBuilding = IsInBuilding;
        }
        
        /// <summary>
        /// Rebuilds the mask from the current corners and the building outline projected with the
        /// given extent. Callers pass the extent the corners were computed for.
        /// </summary>
        private void UpdateAreaOutsideBuilding(RectangleShape currentExtentInMeters)
        {
            // areaOutsideBuilding and areaInsideBuilding only supports masking one map layer, because 
            // we don't support masking multiple map layers and this transform control is for ImageMapLayer and RotatedMapLayer
            if (!IsInBuilding)
            {
                return;
            }
            var mapPointsInBuilding = GeometryHelper.CreateGeometry(_mapExtentManager.MapPolygonToScreenPoints(currentExtentInMeters, _buildingInfo.Outline));
            var mapPointsAroundBuilding = GeometryHelper.CreateGeometry(CornerPoints);
            // Exclude keeps the part of the layer quad that lies outside the building outline.
            AreaOutsideBuilding = Geometry.Combine(mapPointsAroundBuilding, mapPointsInBuilding, GeometryCombineMode.Exclude, null);
            AreaInsideBuilding = mapPointsInBuilding;
        }
        
        /// <summary>
        /// Assigning a new collection instance raises the notifications for the collection, each
        /// corner and both rects, which in-place edits would not.
        /// </summary>
        private void ForceUpdateCornerPoints()
        {
            CornerPoints = new PointCollection(_cornerPoints);
            // This also force updates controlpoints
        }

        /// <summary>
        /// Converts the current screen corners to world points using the current extent, in
        /// top-left, top-right, bottom-right, bottom-left order.
        /// </summary>
        private MapPoint[] ConvertCornerPointsToGisPointsArray()
        {
            var cornerPointsToGisCoordinatesArray = new[]
            {
                _mapExtentManager.ToWorldCoordinate(TopLeftCorner),
                _mapExtentManager.ToWorldCoordinate(TopRightCorner),
                _mapExtentManager.ToWorldCoordinate(BottomRightCorner),
                _mapExtentManager.ToWorldCoordinate(BottomLeftCorner)
            };
            return cornerPointsToGisCoordinatesArray;
        }

        /// <summary>
        /// Loads the layer's preview image for its repository and sizes both image containers to
        /// its pixel size. Scale, being on-screen width over pixel width, then maps the image onto
        /// the quad.
        /// </summary>
        private void LoadImage()
        {
            var imageFullPath = new Uri(MapLayer.PreviewImageFileName(((IRepositoryDependent)MapLayer).RepositoryId));
            RawImage = new BitmapImage(imageFullPath);

            if (RawImage == null)
            {
                throw new ArgumentException("Image could not be loaded.", "path");
            }

            ImageContainer.Width = RawImage.PixelWidth;
            ImageContainer.Height = RawImage.PixelHeight;
            ImageContainerAreaOutsideBuilding.Width = RawImage.PixelWidth;
            ImageContainerAreaOutsideBuilding.Height = RawImage.PixelHeight;
        }
        
        /// <summary>
        /// Returns -1 when the held element is none of the four corner handles.
        /// </summary>
        private int GetDraggedPointIndex()
        {
            if (_dragHandle == ResizeHandleTopLeft)
            {
                return 0;
            }

            if (_dragHandle == ResizeHandleTopRight)
            {
                return 1;
            }
            if (_dragHandle == ResizeHandleBottomRight)
            {
                return 2;
            }

            if (_dragHandle == ResizeHandleBottomLeft)
            {
                return 3;
            }
            return -1;
        }

        /// <summary>
        /// Returns the index after the fixed corner, wrapping 3 to 0, so a fixed index of 3 gives
        /// 0. It returns -1 when no handle is held.
        /// </summary>
        private int GetIndexToLeftOfFixedPoint()
        {
            if (GetFixedPointIndex() == -1)
            {
                return -1;
            }
            int adjacentPointToRight = GetFixedPointIndex() + 1;
            if (adjacentPointToRight > 3)
            {
                adjacentPointToRight = 0;
            }
            return adjacentPointToRight;
        }

        /// <summary>
        /// Returns the index before the fixed corner, wrapping 0 to 3, so a fixed index of 0 gives
        /// 3. It returns -1 when no handle is held.
        /// </summary>
        private int GetIndexToRightOfFixedPoint()
        {
            if (GetFixedPointIndex() == -1)
            {
                return -1;
            }
            int adjacentPointToLeft = GetFixedPointIndex() - 1;
            if (adjacentPointToLeft < 0)
            {
                adjacentPointToLeft = 3;
            }
            return adjacentPointToLeft;
        }

        /// <summary>
        /// The fixed corner is the one diagonally opposite the dragged corner, at index (dragged +
        /// 2) mod 4; for example, top-right (1) gives bottom-left (3).
        /// </summary>
        private int GetFixedPointIndex()
        {
            if (_dragHandle == ResizeHandleTopLeft)
            {
                return 2;
            }

            if (_dragHandle == ResizeHandleTopRight)
            {
                return 3;
            }
            if (_dragHandle == ResizeHandleBottomRight)
            {
                return 0;
            }

            if (_dragHandle == ResizeHandleBottomLeft)
            {
                return 1;
            }
            return -1;
        }

        /// <summary>
        /// Returns the current screen position of the dragged corner, or (0,0) when no handle is
        /// held.
        /// </summary>
        private Point GetDraggedPoint()
        {
            if (_dragHandle == ResizeHandleTopLeft)
            {
                return TopLeftCorner;
            }

            if (_dragHandle == ResizeHandleTopRight)
            {
                return TopRightCorner;
            }

            if (_dragHandle == ResizeHandleBottomRight)
            {
                return BottomRightCorner;
            }

            if (_dragHandle == ResizeHandleBottomLeft)
            {
                return BottomLeftCorner;
            }

            return new Point();
        }

        /// <summary>
        /// Returns the screen position of the corner opposite the held handle, or (0,0) when none
        /// is held.
        /// </summary>
        private Point GetFixedPoint()
        {
            if (_dragHandle == ResizeHandleTopLeft)
            {
                return BottomRightCorner;
            }

            if (_dragHandle == ResizeHandleTopRight)
            {
                return BottomLeftCorner;
            }

            if (_dragHandle == ResizeHandleBottomRight)
            {
                return TopLeftCorner;
            }

            if (_dragHandle == ResizeHandleBottomLeft)
            {
                return TopRightCorner;
            }

            return new Point();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            // Copying the handler to a local means an unsubscribe between the null check and the
            // call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        
        /// <summary>
        /// A double click ends any corner or image drag and sets the map extent to the layer's
        /// bounding box.
        /// </summary>
        private void UserControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            _isDragging = false;
            Mouse.Capture(null);

            _isDraggingImage = false;
            Mouse.Capture(null);

            _mapExtentManager.CurrentExtent = GetNewExtent();
        }

        /// <summary>
        /// Hands the import to the controller together with the current Rotation and the selected
        /// devices XML. The layer must be an ImageMapLayer and _addLayerViewModel must still be
        /// set.
        /// </summary>
        private async Task DoMapMigrationFlowAsync(AddImportLegacyMapLayerData addImportLegacyMapLayerData)
        {
            var importController = new LegacyMapImportController(_addLayerViewModel, ViewModel, ((AddImportLegacyMapLayerData)_addLayerViewModel.SelectedLayerData).DevicesXML, (ImageMapLayer)MapLayer, Rotation, addImportLegacyMapLayerData.DidAddMapIdToImportedAlreadyMaps);
            await importController.DoFlowAsync();
        }

        /// <summary>
        /// Level and building outline captured when the edit starts; Outline stays at its default
        /// outside a building.
        /// </summary>
        private class BuildingInfo
        {
            internal MapPolygon Outline;
            internal MapLevel Level;
        }
    }
}
