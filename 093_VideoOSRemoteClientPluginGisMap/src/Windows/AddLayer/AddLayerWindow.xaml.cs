/*
 * Runs the modal dialog for adding a layer to the GIS map, plus a converter that enables its save
 * button. The window follows the view model's selected layer data and keeps the name box filled
 * with that data's suggested name until the user types their own. On save, the selected data
 * creates the layer. Repository-backed CAD and shape file layers first get an extent computed from
 * their primary file. The layer may get a location item, is added to the map model and its level,
 * and transform editing may start. The map UI is disabled while the dialog is open and re-enabled
 * on cancel or whenever saving ends without starting an edit.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Microsoft.Extensions.Logging;
using ThinkGeo.Core;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.Repositories;
using VideoOS.RemoteClient.Plugin.GisMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.View;
using VideoOS.RemoteClient.Plugin.GisMap.View.TransformLayer.AddLegacyMapFlow;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;
using VideoOS.RemoteClient.Plugin.GisMap.Windows.AddLayer.LayerTypes;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Overlays;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities;
using VideoOS.Utilities.Mouse;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.Windows.AddLayer
{
    /// <summary>
    /// Multi-binding converter that returns true only when the first value is a non-blank string
    /// and the second is a boolean true; for example ("  ", true) or ("Floor 1", false) gives
    /// false.
    /// </summary>
    internal class SaveButtonEnabledStateConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Values of any other type, such as a binding that has not resolved yet, fall through
            // to false; at least two values must be bound or indexing throws.
            if (values[0] is string name && values[1] is bool isDataReady)
            {
                if (isDataReady && !string.IsNullOrWhiteSpace(name))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The converter is one-way; any attempt to write back through it throws.
        /// </summary>
        public object[]? ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Interaction logic for AddLayerWindow.xaml
    /// </summary>
    public partial class AddLayerWindow : IModalDialogAsync
    {
        /// <summary>
        /// Casts the current DataContext, so it is only valid after the constructor has assigned
        /// the view model.
        /// </summary>
        private AddLayerViewModel Model
        {
            get { return (AddLayerViewModel)DataContext; }
        }

        public TaskCompletionSource<bool?>? AsyncTaskCompletionInfo { get; set; }

        private IGisMapModel _gisMapModel;

        private IGisMapViewModel _viewModel;
        /// <summary>
        /// The layer data whose PropertyChanged this window is subscribed to; it is swapped
        /// whenever the view model's selection changes.
        /// </summary>
        private IAddLayerData? _currentSelectedAddLayerData;
        /// <summary>
        /// Once set, it is never cleared in this window, so later suggested names no longer
        /// overwrite what the user typed.
        /// </summary>
        private bool _layerNameChangedByUser = false;
        private readonly ILogger _logger;
        private readonly GisMapView _parent;

        /// <summary>
        /// Sets up the window in order: theme registration needs the controls created by
        /// InitializeComponent, then the window is placed at the mouse and given an owner, and
        /// finally the view model is hooked up and bound.
        /// </summary>
        internal AddLayerWindow(AddLayerViewModel addViewModel, GisMapView parentView, IGisMapViewModel gisMapViewModel, [NotNull] VideoOS.RemoteClient.Application.Controllers.Workroom.IWorkroom workroom, ILogger logger)
        {
            // The workroom is dereferenced below to find the owner window.
            workroom.NullCheck();

            _gisMapModel = gisMapViewModel.GisMapModel;
            _viewModel = gisMapViewModel;
            // With no logger supplied, falls back to the process-wide "Client" logger.
            _logger = logger ?? VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");

            _parent = parentView;
            InitializeComponent();
            VideoOS.RemoteClient.Application.Application.ControllerManager.ThemeController.AddWpfControl(this);
            FlowDirection = LanguageControl.SelectedFlowDirection;
            // Opens with its top-left corner at the mouse pointer; AddLayerWindow_OnSizeChanged
            // later pulls it back on-screen if it overflows.
            Point mp = MouseUtilities.GetMouseScreenPosition();
            Left = mp.X;
            Top = mp.Y;
            Guid windowGuid = workroom.WindowManager.WindowId;
            // An empty window id means there is no workroom window to own the dialog, so the
            // application's main window is used instead.
            if (windowGuid != Guid.Empty)
            {
                Owner = (Window)workroom.WindowManager.ControllerManager.MultiWindowController.GetWindow(windowGuid);
            }
            else
            {
                Owner = System.Windows.Application.Current.MainWindow;
            }

            addViewModel.PropertyChanged += AddViewModel_PropertyChanged;
            // The map UI stays disabled until Cancel_OnClick, or Save_OnClick's finally block when
            // no edit was started, turns it back on.
            addViewModel.GisMapViewModel.IsUiEnabled = false;

            DataContext = addViewModel;
        }

        /// <summary>
        /// Keeps the window inside the working area of the screen that contains its top-left
        /// corner. For example, with a right edge of 1920, Left 1800 and width 400, Left becomes
        /// 1520. Only the right and bottom edges are checked.
        /// </summary>
        private void AddLayerWindow_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            System.Windows.Forms.Screen screen = System.Windows.Forms.Screen.FromPoint(new System.Drawing.Point((int)Left, (int)Top));
            if (screen.WorkingArea.Right < Left + ActualWidth)
            {
                Left = screen.WorkingArea.Right - ActualWidth;
            }

            if (screen.WorkingArea.Bottom < Top + ActualHeight)
            {
                Top = screen.WorkingArea.Bottom - ActualHeight;
            }
        }

        /// <summary>
        /// Moves the PropertyChanged subscription from the old selection to the new one, so the old
        /// data stops driving the name box and the button text.
        /// </summary>
        private void AddViewModel_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(AddLayerViewModel.SelectedLayerData))
            {
                if (_currentSelectedAddLayerData != null)
                {
                    _currentSelectedAddLayerData.PropertyChanged -= AddLayerData_PropertyChanged;
                }

                _currentSelectedAddLayerData = ((AddLayerViewModel)DataContext).SelectedLayerData;
                if (_currentSelectedAddLayerData != null)
                {
                    // The legacy map selector is initialized each time an import-legacy-map entry
                    // becomes selected.
                    if (_currentSelectedAddLayerData is AddImportLegacyMapLayerData legacyMapLayerData)
                    {
                        legacyMapLayerData.InitializeLegacyMapSelector();
                    }

                    _currentSelectedAddLayerData.PropertyChanged += AddLayerData_PropertyChanged;

                    // Refreshes the name and the button caption right away, because the new data
                    // will not raise change events for its current values.
                    ApplySuggestedNameIfNeeded();
                    ApplySaveButtonText();
                }
            }
        }

        /// <summary>
        /// nameof yields only the member names, so this reacts to "SuggestedName" and
        /// "StartEditAfterAdd" changes raised by the selected data.
        /// </summary>
        private void AddLayerData_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(AddLayerViewModel.SelectedLayerData.SuggestedName))
            {
                ApplySuggestedNameIfNeeded();
            }

            if (e.PropertyName == nameof(AddLayerViewModel.SelectedLayerData.StartEditAfterAdd))
            {
                ApplySaveButtonText();
            }
        }

        /// <summary>
        /// Treats a text change as a user edit unless the text equals the current suggestion.
        /// ApplySuggestedNameIfNeeded writes exactly SuggestedName, so its own updates never set
        /// the flag. With no data selected, any change counts as a user edit.
        /// </summary>
        private void NameTextBox_OnTextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if (!_layerNameChangedByUser)
            {
                if (_currentSelectedAddLayerData == null || !_currentSelectedAddLayerData.SuggestedName.Equals(NameTextBox.Text))
                {
                    //Not caused by change of data or you overwrote the suggestion with the same as the suggestion
                    _layerNameChangedByUser = true;
                }
            }
        }

        /// <summary>
        /// As an async void handler, it reports only exceptions raised inside the try block on
        /// screen; the readiness check and the warning dialog run before it.
        /// </summary>
        private async void Save_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Assumes a selection exists; the save button is normally disabled by
            // SaveButtonEnabledStateConverter until the data is ready.
            if (_currentSelectedAddLayerData!.IsDataReady == false)
            {
                return; //Extra sanity check. There's already user feedback by disabled/enabled save button
            }

            // The legacy migration warning is shown until the user continues once, which sets the
            // view model flag; cancelling it aborts the save before any UI state changes.
            if (_currentSelectedAddLayerData is AddImportLegacyMapLayerData && !_viewModel.DidShowMapMigrationToolInitialWarning)
            {
                InitialWarning warning = new();

                if (warning.ShowDialog() == true)
                {
                    ClientControl.Instance.TelemetryClient.TrackEvent("LegacyMapMigration Initial warning pressed continue");
                    _viewModel.DidShowMapMigrationToolInitialWarning = true;
                }
                else
                {
                    ClientControl.Instance.TelemetryClient.TrackEvent("LegacyMapMigration Initial warning pressed cancel");
                    return;
                }
            }

            // Hides the error from a previous failed attempt before retrying.
            _saveFailedStackPanel.Visibility = Visibility.Hidden;

            IRepositionableMapLayer? layer = null;
            // Disables the dialog's content so the user cannot start a second save or change
            // fields while this one is awaited.
            _rootGrid.IsEnabled = false;

            var startedEditAfterSave = false;

            try
            {
                Mouse.SetCursor(Cursors.Wait);
                // Repository-backed data copies its files, gets its extent computed and is saved
                // through CreateLayerAndCalculatePossibleExtent. Any other data saves itself and
                // returns the layer.
                if (_currentSelectedAddLayerData is IAddLayerRepositoryData selectedLayerData)
                {
                    RepositoryLayerData layerData = await selectedLayerData.CopyFilesAndCreateLayerAsync();

                    await CreateLayerAndCalculatePossibleExtent(layerData);
                    layer = (IRepositionableMapLayer)layerData.MapLayer;
                }
                else
                {
                    IRepositionableMapLayer layerFromSave = await _currentSelectedAddLayerData.SaveAsync();
                    layer = layerFromSave;
                }

                // The text box name overrides whatever name the layer was created with, and is set
                // before AddLocationFor, which names the location after the layer.
                layer.Name = NameTextBox.Text;

                // NotAnObject marks that no location was created. Only repository and image layers
                // can get one, and only when the option allows it.
                LocationMapItem addedLocationMapItem = LocationMapItem.NotAnObject;
                if (_currentSelectedAddLayerData is IAddLayerRepositoryData || _currentSelectedAddLayerData is AddImageLayerData)
                {
                    addedLocationMapItem = await AddLocationFor(layer);
                }

                await _gisMapModel.AddLayersAsync(new List<MapLayer> { (MapLayer)layer }, _gisMapModel.UiContext);
                // Looks the layer up again by Id in the model's layer list. First throws if it is
                // missing, and that exception is reported like any other save failure.
                var layerToEdit = _gisMapModel.Layers.OfType<IRepositionableMapLayer>().First(i => i.Id == layer.Id);
                // Layers bound to a map level are also added to that level's own layer list.
                MapLevel? mapLevel = (layerToEdit as ILevelBoundMapEntity)?.Level;
                if (mapLevel != null)
                {
                    mapLevel.Layers.Add((MapLayer)layerToEdit);
                }

                // When editing starts, the map UI is left disabled for the transform editor, so
                // the finally block skips re-enabling it.
                if (_currentSelectedAddLayerData.StartEditAfterAdd)
                {
                    await StartLayerEdit(layerToEdit, addedLocationMapItem);
                    startedEditAfterSave = true;
                }

                DialogResult = true;
            }
            catch (Exception ex)
            {
                ReportException(ex);
            }
            finally
            {
                // Clears the wait cursor override on every exit path, including failures.
                Mouse.SetCursor(null);
                if (!startedEditAfterSave)
                {
                    ((AddLayerViewModel)DataContext).GisMapViewModel.IsUiEnabled = true;
                }

                _rootGrid.IsEnabled = true;
            }
        }

        /// <summary>
        /// Creates a location item only when the GisMapCreateLocationLayer option is Yes. It is
        /// named after the layer, placed at the centre of the layer's extent and uses the map's
        /// current scale.
        /// </summary>
        private async Task<LocationMapItem> AddLocationFor(IRepositionableMapLayer layer)
        {
            if (_gisMapModel.ControllerManager.ApplicationController.OptionManager.GetOption(VideoOS.Common.SharedComponent.Options.OptionId.GisMapCreateLocationLayer) is VideoOS.RemoteClient.Application.Data.Options.EnumOption autoAddLocationOption &&
                (VideoOS.Common.SharedComponent.Options.OptionYesNo)autoAddLocationOption.Value == VideoOS.Common.SharedComponent.Options.OptionYesNo.Yes)
            {
                LocationMapItem addedLocationMapItem = await _gisMapModel.ModelController.AddLocationMapItem(layer.Name, layer.Extent.GetCenter(), _viewModel.MapExtentManager.CurrentScale, _gisMapModel.UiContext);
                return addedLocationMapItem;
            }

            return LocationMapItem.NotAnObject;
        }

        /// <summary>
        /// Hands the layer to the parent view's transform control together with this dialog's view
        /// model, and links the location item created for the layer, if any.
        /// </summary>
        private async Task StartLayerEdit(IRepositionableMapLayer layer, LocationMapItem addedLocationMapItem)
        {
            await _parent.MapLayerTransformControl.StartEdit(layer, _viewModel, true, Model);
            if (addedLocationMapItem != LocationMapItem.NotAnObject)
            {
                _parent.MapLayerTransformControl.AssociatedLocationMapItem = addedLocationMapItem;
            }
        }

        /// <summary>
        /// Logs the failure and picks the message to show by exception type: file access problems
        /// get the access error, KnownSaveException its own translated text, and everything else
        /// the generic save error.
        /// </summary>
        private void ReportException(Exception exception)
        {
            _logger.LogInformation("Failed to add layer to map. Exception: {Exception}", exception);

            if (exception is IOException or UnauthorizedAccessException)
            {
                _saveFailedTextBlock.Text = VideoOS.RemoteClient.Plugin.GisMap.resources.Strings.LoadingErrorUnableToAccessFile;
            }
            else if (exception is KnownSaveException ksp)
            {
                _saveFailedTextBlock.Text = ksp.TranslatedErrorMessage;
            }
            else
            {
                _saveFailedTextBlock.Text = VideoOS.RemoteClient.Plugin.GisMap.resources.Strings.AddLayerUnknownSaveError;
            }

            _saveFailedStackPanel.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Only CAD and shape file data get an extent computed; any other repository data keeps
        /// MapRectangle.Empty, so just SaveAsync runs. The layer is saved after the extent and
        /// preview are computed but before the final extent is assigned.
        /// </summary>
        private async Task CreateLayerAndCalculatePossibleExtent(RepositoryLayerData layerData)
        {
            if (_currentSelectedAddLayerData is not IAddLayerRepositoryData selectedLayerData)
            {
                throw new InvalidOperationException("Layer that was about to be added was not of type IAddLayerRepositoryData. Type: " + _currentSelectedAddLayerData.GetType());
            }

            var cadData = selectedLayerData as AddCadLayerData;
            var shapeFileData = selectedLayerData as AddShapeFileMapLayerData;

            FileRepository fileRepository = (FileRepository)layerData.Repository;
            // The extent calculations read the primary file from the repository's source
            // directory.
            string primaryFilePath = Path.Combine(fileRepository.SourceDirectory, fileRepository.PrimaryFileName);

            MapRectangle calculatedExtent = MapRectangle.Empty;
            if (cadData != null)
            {
                // When a projection or SRID is known, this first pass also registers the rendered
                // feature layer as an overlay. Without one, registration waits for the
                // repositioned pass below.
                calculatedExtent = await CalculateCadExtent((CadMapLayer)layerData.MapLayer, primaryFilePath, HasProjectionOrSrid(), layerData.Repository.Id);
            }
            else if (shapeFileData != null)
            {
                calculatedExtent = await CalculateShapeFileExtent((ShapeFileMapLayer)layerData.MapLayer, primaryFilePath, HasProjectionOrSrid(), layerData.Repository.Id);
            }

            await selectedLayerData.SaveAsync(layerData.MapLayer, layerData.Repository);

            if (calculatedExtent != MapRectangle.Empty)
            {
                var projectionLayer = layerData.MapLayer as ProjectionSupportedLayer;
                if (projectionLayer != null)
                {
                    projectionLayer.OriginalExtent = calculatedExtent;
                }

                MapRectangle extent;
                // Without a projection the file's coordinates cannot be placed on the map, so the
                // layer is positioned at the clicked point with its original size. With one, the
                // calculated extent is used and the map view moves to it.
                if (!HasProjectionOrSrid())
                {
                    MapRectangle pixelExtent = await CalculateLayerExtentForCurrentExtent(layerData.MapLayer, primaryFilePath, layerData.Repository.Id, calculatedExtent);
                    extent = pixelExtent;
                }
                else
                {
                    extent = calculatedExtent;
                    _viewModel.MapControl.MapExtentManager.CurrentExtent = extent;
                }

                layerData.MapLayer.Extent = extent;
            }
        }

        /// <summary>
        /// Builds an extent from the clicked point and the original extent's width and height in
        /// meters. It derives the four transform corners from that rectangle, for example
        /// bottom-left = (upper-left longitude, lower-right latitude). The extent is then
        /// recomputed with the new transform and the rendered layer is reused as an overlay.
        /// </summary>
        private async Task<MapRectangle> CalculateLayerExtentForCurrentExtent(MapLayer mapLayer, string filePath, Guid repositoryId, MapRectangle originalExtent)
        {
            IMapExtentManager extentManager = _viewModel.MapControl.MapExtentManager;

            RectangleShape originalExtentMeters = originalExtent.ToRectangleShapeMeters();
            Size originalSize = new Size(originalExtentMeters.Width, originalExtentMeters.Height);
            MapRectangle calculatedExtent = extentManager.CreateExtentForNewImage(_currentSelectedAddLayerData.ClickedPoint, originalSize);

            ((ProjectionSupportedLayer)mapLayer).TransformInfo = new GisTransformInfo
            {
                BottomLeftCornerPoint = new MapPoint(calculatedExtent.UpperLeft.Longitude, calculatedExtent.LowerRight.Latitude),
                BottomRightCornerPoint = calculatedExtent.LowerRight,
                TopLeftCornerPoint = calculatedExtent.UpperLeft,
                TopRightCornerPoint = new MapPoint(calculatedExtent.LowerRight.Longitude, calculatedExtent.UpperLeft.Latitude)
            };

            var cadMapLayer = mapLayer as CadMapLayer;
            var shapeFileMapLayer = mapLayer as ShapeFileMapLayer;
            if (cadMapLayer != null)
            {
                MapRectangle extent = await CalculateCadExtent(cadMapLayer, filePath, reuseRenderedUi: true, repositoryId: repositoryId);
                return extent;
            }

            if (shapeFileMapLayer != null)
            {
                MapRectangle extent = await CalculateShapeFileExtent(shapeFileMapLayer, filePath, reuseRenderedUi: true, repositoryId: repositoryId);
                return extent;
            }

            return null;
        }

        /// <summary>
        /// Opens the CAD file, reads its bounding box on a worker thread and converts it from
        /// meters to latitude/longitude. It can also register the feature layer as a pre-rendered
        /// overlay under the layer's Id, and generates a preview bitmap for the repository.
        /// </summary>
        private async Task<MapRectangle> CalculateCadExtent(CadMapLayer layer, string fileName, bool reuseRenderedUi, Guid repositoryId)
        {
            var cadFeatureLayer = CadOverlay.CreateCadFeatureLayer(fileName);
            CreateAndSetLayerProjection(cadFeatureLayer, layer, fileName);

            RectangleShape cadExtentMeters = await Task.Run(() =>
            {
                cadFeatureLayer.Open();
                var extent = cadFeatureLayer.GetBoundingBox();
                cadFeatureLayer.Close();
                return extent;
            });


            if (reuseRenderedUi)
            {
                _viewModel.MapControl.AddPreRenderedOverlay(layer.Id, cadFeatureLayer);
            }

            MapRectangle latLongExtent = cadExtentMeters.ToGisRectangleLatLong();

            await PreviewHelper.GeneratePreviewBitmapAsync(layer, cadFeatureLayer, latLongExtent, repositoryId);

            return latLongExtent;
        }

        /// <summary>
        /// Same steps as CalculateCadExtent, but styles the shape file layer first. The layer is
        /// opened and closed on the calling thread, and only the bounding box query runs on a
        /// worker thread.
        /// </summary>
        private async Task<MapRectangle> CalculateShapeFileExtent(ShapeFileMapLayer layer, string fileName, bool reuseRenderedUi, Guid repositoryId)
        {
            var shapeFileLayer = ShapeFileOverlay.CreateShapeFileFeatureLayer(fileName);
            CreateAndSetLayerProjection(shapeFileLayer, layer, fileName);
            ShapeFileOverlay.SetStyle(layer, shapeFileLayer);

            shapeFileLayer.Open();

            RectangleShape shapeFileExtentMeters = await Task.Run(() =>
            {
                return shapeFileLayer.GetBoundingBox();
            });

            shapeFileLayer.Close();

            if (reuseRenderedUi)
            {
                _viewModel.MapControl.AddPreRenderedOverlay(layer.Id, shapeFileLayer);
            }

            MapRectangle latLongExtent = shapeFileExtentMeters.ToGisRectangleLatLong();

            await PreviewHelper.GeneratePreviewBitmapAsync(layer, shapeFileLayer, latLongExtent, repositoryId);

            return latLongExtent;
        }

        /// <summary>
        /// With a known SRID the projection comes from the SRID. Otherwise it is built from the
        /// file and the layer itself. A null converter leaves the feature source's projection
        /// unchanged.
        /// </summary>
        private RepositionableProjectionConverter CreateAndSetLayerProjection(FeatureLayer featureLayer, ProjectionSupportedLayer layer, string fileName)
        {
            RepositionableProjectionConverter converter;
            if (HasProjectionOrSrid())
            {
                //We have a defined Srid
                converter = ProjectionHelper.TryCreateProjection(fileName, layer.Srid, 0, null, 1, null);
            }
            else
            {
                //Cad layers has per file projection. Not an imported SRID
                converter = ProjectionHelper.TryCreateProjection(fileName, layer);
            }

            if (converter != null)
            {
                featureLayer.FeatureSource.ProjectionConverter = converter;
            }

            return converter;
        }

        /// <summary>
        /// Returns false only when the selected CAD or shape file data has no projection info and
        /// its SRID value is -1. Every other selection, including non-CAD/shape data, counts as
        /// having a projection. For example, a shape file with no projection info and SRID -1 gives
        /// false.
        /// </summary>
        private bool HasProjectionOrSrid()
        {
            var cadData = _currentSelectedAddLayerData as AddCadLayerData;
            var shapeFileData = _currentSelectedAddLayerData as AddShapeFileMapLayerData;
            if ((cadData != null && !cadData.HasProjectionInfo && cadData.CurrentValidSridValue() == -1) ||
                (shapeFileData != null && !shapeFileData.HasProjectionInfo && shapeFileData.CurrentValidSridValue() == -1))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Re-enables the map UI and closes the dialog with a false result.
        /// </summary>
        private void Cancel_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            ((AddLayerViewModel)DataContext).GisMapViewModel.IsUiEnabled = true;
            DialogResult = false;
        }

        /// <summary>
        /// Follows the selected data's suggestion only until the user has typed their own name.
        /// </summary>
        private void ApplySuggestedNameIfNeeded()
        {
            if (!_layerNameChangedByUser)
            {
                NameTextBox.Text = _currentSelectedAddLayerData!.SuggestedName;
            }
        }

        /// <summary>
        /// The caption reads Continue when adding leads into layer editing, and Save otherwise.
        /// </summary>
        private void ApplySaveButtonText()
        {
            SaveButton.Content = _currentSelectedAddLayerData!.StartEditAfterAdd ? VideoOS.RemoteClient.Plugin.GisMap.resources.Strings.AddLayerContinueButton : VideoOS.RemoteClient.Plugin.GisMap.resources.Strings.AddLayerSaveButton;
        }

        private void Window_Closing(object? sender, System.ComponentModel.CancelEventArgs e)
        {
            // Close the model when window is closed, i.e. ESC pressed etc
            ((AddLayerViewModel)DataContext).Close();
        }
    }
}
