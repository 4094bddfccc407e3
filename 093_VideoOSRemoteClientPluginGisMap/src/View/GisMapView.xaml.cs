/*
 * Hosts the GIS map as a WPF user control and routes requests raised by the map control and its
 * view model to dialogs, selector windows and model-controller calls. The constructor hooks
 * handlers onto the map control, the view model and the workspace controller, and Dispose unhooks
 * that same set. Adding a DRARIVEL item uses cached data: the kinds list, the plottable layer ids
 * and a tree-item cache, which is cleared when a DRARIVEL map item is removed or the workspace
 * closes. The device and access unit selector windows are placed relative to the clicked button
 * and shifted when the side pane is shown or hidden. Marquee selection and a drag-from-toolbar
 * flag are driven by mouse handlers on the map presenter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.Common.Definition;
using VideoOS.RemoteClient.Plugin.GisMap.resources;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.View.Drarivel;
using VideoOS.RemoteClient.Plugin.GisMap.View.TransformLayer;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;
using VideoOS.RemoteClient.Plugin.GisMap.Windows.AddLayer;
using VideoOS.RemoteClient.Plugin.GisMap.Windows.Bases;
using VideoOS.RemoteClient.Plugin.GisMap.Windows.GisMapSetup;
using VideoOS.RemoteClient.Plugin.GisMap.Windows.GisMapSetup.AccessControl;
using VideoOS.RemoteClient.Plugin.GisMap.Windows.GisMapSetup.DeviceSelectors;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.UI.Common.WPF.Utils.WindowExtensions;
using VideoOS.Shared;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.View
{
    /// <summary>
    /// Interaction logic for GisMapView.xaml
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Is a class for UI controls. Violated rule cannot reasonably be violated less.")]
    public partial class GisMapView : UserControl, IDisposable
    {
        /// <summary>
        /// The initial left offset for the device selector window.
        /// </summary>
        private const int DeviceSelectorWindowInitialLeftOffset = 90;

        /// <summary>
        /// The initial top offset for the device selector window.
        /// </summary>
        private const int DeviceSelectorWindowInitialTopOffset = 30;

        /// <summary>
        /// The initial left offset for the access unit selector window.
        /// </summary>
        private const int AccessUnitSelectorWindowInitialLeftOffset = 90;

        /// <summary>
        /// The initial top offset for the access unit selector window.
        /// </summary>
        private const int AccessUnitSelectorWindowInitialTopOffset = 30;

        /// <summary>
        /// Cache for the DRARIVELKinds property. It stays null until a fetch succeeds, and once set
        /// it is never fetched again.
        /// </summary>
        private ICollection<DRARIVELKind> _drarivelKinds;

        /// <summary>
        /// Checked by the PlottableDrarivelItemsMapLayers getter, which scans the model layers only
        /// while this is false. It is reset to false when the workspace closes.
        /// </summary>
        private bool _isPlottableDrarivelItemsMapLayersPopulated;
        /// <summary>
        /// Set while the add-layer dialog is being prepared or shown, so that a second request
        /// arriving during the awaited initialization is ignored.
        /// </summary>
        private bool _addLayerDialogInProgress;
        private bool _disposed;
        /// <summary>
        /// Set when a toolbar toggle button is clicked. The next mouse-up on the map presenter then
        /// turns into a synthetic map click, and the flag is cleared again.
        /// </summary>
        private bool _isDraggingTool;


        /// <summary>
        /// Read on every access, so it always returns the application's current main window. The
        /// selector windows use it as their owner and as the ancestor for position transforms.
        /// </summary>
        [NotNull]
        private Window MainWindow => System.Windows.Application.Current.MainWindow;

        /// <summary>
        /// Gets the device selector window.
        /// If <see cref="DeviceSelectorWindow.IsClosed"/> is true, last reference was lost and feel free to construct a new <see cref="DeviceSelectorWindow"/>.
        /// </summary>
        /// <value>
        /// The device selector window or null if it was closed.
        /// </value>
        [CanBeNull]
        internal DeviceSelectorWindow DeviceSelectorWindow { get; private set; }

        /// <summary>
        /// Gets the access unit selector window.
        /// If the result indicates that <c>IsClosed</c> is true, the last reference was lost and you can feel free to construct a new <see cref="AccessUnitSelectorWindow"/>.
        /// </summary>
        /// <value>
        /// The access unit selector window, or null if it was closed.
        /// </value>
        [CanBeNull]
        internal AccessUnitSelectorWindow AcUnitSelectorWindow { get; private set; }

        /// <summary>
        /// Gets the window decorators.
        /// </summary>
        /// <value>
        /// The window decorators.
        /// </value>
        [NotNull]
        private Lazy<IEnumerable<IWindowDecorator>> WindowDecorators => new Lazy<IEnumerable<IWindowDecorator>>(() => new List<IWindowDecorator>
        {
            new DragWindowDecorator(),
        });

        /// <summary>
        /// Only the sign of this value changes, and its magnitude stays 310. It is negative when
        /// the side pane was visible as a selector opened, and positive otherwise. Both selector
        /// windows write this one field, so it reflects whichever selector was opened last.
        /// </summary>
        private int SidePaneFixedWidth = 310;
        private bool IsSidePanelVisibleWhenOpeningDeviceSelector = true;
        private bool IsSidePanelVisibleWhenOpeningAccessUnitSelector = true;
        /// <summary>
        /// Passed to the DRARIVEL plugin dialog and cleared when a DRARIVEL map item is removed or
        /// the workspace closes, so the dialog does not show stale entries.
        /// </summary>
        private readonly DrarivelTreeViewItemDataCache _drarivelTreeViewItemDataCache = new DrarivelTreeViewItemDataCache();
        /// <summary>
        /// Layer ids collected from the model's DrarivelItemsMapLayer instances. Read only through
        /// PlottableDrarivelItemsMapLayers.
        /// </summary>
        private readonly List<Guid> _plottableDrarivelItemsMapLayers = new List<Guid>();

        /// <summary>
        /// Initializes a new instance of the <see cref="GisMapView"/> class.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        public GisMapView([NotNull] IGisMapViewModel viewModel)
        {
            // Fails fast on a null view model, because every handler below dereferences it.
            viewModel.NullCheck(nameof(viewModel));

            ViewModel = viewModel;
            // The view model receives a back reference to this view before InitializeComponent
            // runs.
            ViewModel.GisMapView = this;

            // Creates the named XAML elements. MapContextMenu, used a few lines below, exists only
            // after this call.
            InitializeComponent();


            // Every handler attached here has a matching removal in Dispose(bool). A handler added
            // here without one would keep this view reachable from the map control.
            viewModel.MapControl.AddLinkRequested += MapControl_RequestAddLink;
            viewModel.MapControl.AddLayerRequested += MapControl_AddLayerRequested;
            viewModel.MapControl.AddLocationRequested += MapControl_AddLocationRequested;
            viewModel.MapControl.ContextMenuRequested += MapControl_ContextMenuRequested;
            viewModel.MapControl.AddDrarivelItemRequested += MapControl_AddDrarivelItemRequested;

            viewModel.MapControl.AddBuildingRequested += MapControl_AddBuildingRequested;
            viewModel.LayerTransformRequested += ViewModel_LayerTransformRequested;

            // A weak reference, so the context menu view model does not keep the popup alive by
            // itself.
            viewModel.ContextMenuViewModel.ParentMenu = new WeakReference<Popup>(MapContextMenu);

            viewModel.Workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            viewModel.Workroom.WorkSpaceController.IsSidePaneVisibleChangedEvent += WorkSpaceController_SidePaneChangedEvent;

            viewModel.DrarivelMapItemRemoved += ViewModel_DrarivelMapItemRemoved;

            viewModel.Workroom.WindowManager.ControllerManager.ThemeController.AddWpfControl(this);

            // Set last, so the bindings resolve against a view model that is already fully wired
            // to this view.
            DataContext = viewModel;
        }

        private void ViewModel_DrarivelMapItemRemoved(object sender, EventArgs<DrarivelMapItem> e)
        {
            // Any removal can change which tree items are already on the map, so the whole cache
            // is dropped rather than updated.
            _drarivelTreeViewItemDataCache.Clear();
        }

        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            // Only the Closed state matters. Other workspace state changes leave the caches in
            // place.
            if (e.WorkSpaceState == WorkSpaceState.Closed)
            {
                _drarivelTreeViewItemDataCache.Clear();
                // The id list is cleared only if the populated flag is set. A later read of
                // PlottableDrarivelItemsMapLayers then rescans the model layers.
                if (_isPlottableDrarivelItemsMapLayersPopulated)
                {
                    _plottableDrarivelItemsMapLayers.Clear();
                    _isPlottableDrarivelItemsMapLayersPopulated = false;
                }
            }
        }

        [NotNull]
        public IGisMapViewModel ViewModel { get; }

        private List<Guid> PlottableDrarivelItemsMapLayers
        {
            get
            {
                // While the flag is false, each read rescans the model layers. The Contains check
                // keeps ids unique across scans: for example, reading twice with two DRARIVEL
                // layers still yields two ids, not four.
                if (!_isPlottableDrarivelItemsMapLayersPopulated)
                {
                    ViewModel.GisMapModel.Layers
                        .Where(l => l is DrarivelItemsMapLayer)
                        .ForEach(ml =>
                        {
                            if (!_plottableDrarivelItemsMapLayers.Contains(ml.Id))
                                _plottableDrarivelItemsMapLayers.Add(ml.Id);
                        });
                }

                // The live list is returned, not a copy, so the selection dialog sees the same
                // instance that the workspace-close handler clears.
                return _plottableDrarivelItemsMapLayers;
            }
        }

        private ICollection<DRARIVELKind> DrarivelKinds
        {
            get
            {
                try
                {
                    // The DRARIVEL kinds are fetched once and cached. If the fetch throws, the error is
                    // reported and the cached value is returned, which is null when nothing was
                    // fetched yet. Callers must handle that null.
                    return _drarivelKinds ?? (_drarivelKinds = new DRARIVELKindFolder(ViewModel.GisMapModel.ServerId).DRARIVELKinds);
                }
                catch (VideoOS.Platform.DRARIVELException ex)
                {
                    // The DRARIVEL exception is reported through the model instead of being
                    // rethrown. Any other exception type still propagates to the caller.
                    ViewModel.GisMapModel.ReportDataError(ex);
                    return _drarivelKinds;
                }
            }
        }

        public event EventHandler<MouseButtonEventArgs> HeadlineDoubleClicked;

        private void HeadlineGrid_OnMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // ClickCount is 2 on the second press of a double click, so single clicks raise
            // nothing.
            if (e.ClickCount == 2)
            {
                HeadlineDoubleClicked?.Invoke(this, e);
            }
        }

        // ReSharper disable once AsyncVoidMethod
        private async void ShowAddNewLayerDialog(AddLayerRequestEventArgs addLayerRequest)
        {
            // Reentry guard. The method is async void, so a second request can arrive while
            // Initialize is still awaited.
            if (_addLayerDialogInProgress)
            {
                return;
            }

            try
            {
                _addLayerDialogInProgress = true;
                var addViewModel = new AddLayerViewModel(ViewModel);

                // The view model is fully initialized before the window is constructed, so the
                // window never sees a half-loaded model.
                await addViewModel.Initialize(addLayerRequest);
                var window = new AddLayerWindow(addViewModel, this,  ViewModel, ViewModel.Workroom, ViewModel.GisMapModel.Logger);
                // Blocks until the dialog closes. The finally block then clears the guard, even if
                // initialization or the dialog throws.
                window.ShowDialogScaled();
            }
            finally
            {
                _addLayerDialogInProgress = false;
            }
        }

        private async void ViewModel_LayerTransformRequested(object sender, LayerTransformRequestEventArgs e)
        {
            // Hands the requested layer to the transform control, which runs its edit session.
            await MapLayerTransformControl.StartEdit(e.MapLayer, ViewModel);
        }

        private void MapControl_AddLayerRequested(object sender, AddLayerRequestEventArgs e)
        {
            // Fire-and-forget, because ShowAddNewLayerDialog is async void. Duplicate requests are
            // filtered by its guard flag.
            ShowAddNewLayerDialog(e);
        }

        private void MapControl_ConfigureLayersRequested(object sender, AddLayerRequestEventArgs e)
        {
        }

        private void MapControl_RequestAddLink(object sender, [NotNull] AddLinkRequestEventArgs e)
        {
            // The link selector popup opens at the screen point of the request, while the GIS
            // point is passed on as the map position for the link.
            LinkSelector.VerticalOffset = e.ScreenPoint.Y;
            LinkSelector.HorizontalOffset = e.ScreenPoint.X;
            LinkSelector.Open(ViewModel.GisMapModel, e.GisPoint);
        }

        private async void MapControl_AddLocationRequested(object sender, AddLocationRequestEventArgs e)
        {
            // Adds a location item named with the localized default name at the requested point
            // and scale, on the model's UI context.
            await ViewModel.GisMapModel.ModelController.AddLocationMapItem(Strings.AddLocationName, e.GisPoint, e.Scale, ViewModel.GisMapModel.UiContext);
        }

        private async void MapControl_AddDrarivelItemRequested(object sender, AddDrarivelItemRequestEventArgs e)
        {
            // A null DrarivelKinds means the kinds could not be read. No dialog is shown in that case.
            if (DrarivelKinds == null)
                return;

            // DrarivelKinds is read again here. After the null check above, this returns the
            // cached value without a new fetch.
            var selectPluginDialog = new SelectDrarivelPluginDialog(ViewModel.GisMapModel.QuadaRo, DrarivelKinds, PlottableDrarivelItemsMapLayers, _drarivelTreeViewItemDataCache, e, ViewModel);
            var result = selectPluginDialog.ShowDialogScaledHorizontalCenter();
            // The dialog result is turned into the chosen tree item data. A null means nothing can
            // be added, and the method returns.
            var addedTreeItemData = selectPluginDialog.GetDrarivelTreeViewItemData(result);

            if (addedTreeItemData == null)
                return;

            // The target layer is the DrarivelItemsMapLayer whose Id equals the item's Kind.
            // Layers of other types are skipped by OfType.
            var drarivelItemsMapLayer = ViewModel.GisMapModel.Layers
                .OfType<DrarivelItemsMapLayer>()
                .FirstOrDefault(l => l.Id == addedTreeItemData.Kind);

            // An item that already has a position, or was placed earlier in this session, is
            // refused with an information box. This keeps one item from being plotted twice.
            if (addedTreeItemData.HasPositionDefined || addedTreeItemData.AddedToMapInCurrentSession)
            {
                WpfMessageBox.Show(MainWindow, Strings.CannotAddDrarivelItemMessageBoxText, Strings.CannotAddDrarivelItemMessageBoxTitle, WpfMessageBoxButton.OK, WpfMessageBoxImage.Information);
            }
            else
            {
                var mapItem = new DrarivelMapItem(drarivelItemsMapLayer, addedTreeItemData.Id, e.GisPoint){Name = addedTreeItemData.Header};
                // A Replace selection is started before selecting the new item, so the new item
                // becomes the only selection instead of being added to the existing one.
                MapControl.OverlaysManager.SelectionHelper.StartSelection(new SelectionOptions(SelectionType.Replace));
                mapItem.Select(new SelectionOptions(SelectionType.Replace));

                // The returned value marks the tree item as placed. Because the tree item comes
                // from the shared cache, a second attempt in the same session hits the refusal
                // branch above.
                addedTreeItemData.AddedToMapInCurrentSession = await ViewModel.GisMapModel.ModelController.AddDrarivelMapItem(mapItem, drarivelItemsMapLayer);
            }
        }

        private void MapControl_AddBuildingRequested(object sender, AddBuildingRequestEventArgs e)
        {
            // Without a buildings layer there is nowhere to put the building, so the request is
            // dropped.
            var buildings = ViewModel.GisMapModel.BuildingsController.BuildingsLayer;

            if (buildings == null)
                return;

            // The layer is made visible first, so the new building can be seen right after it is
            // added.
            buildings.IsVisible = true;

            // The configured optimal scale is snapped to the nearest zoom level the map supports.
            var scale = ViewModel.MapExtentManager.NearestPossibleZoomLevelScale(ClientApplicationConfiguration.SmartMap_AddBuildingOptimalScale);
            // Navigation happens only when the current scale is larger than the snapped scale and
            // not equal to it within the extent manager's comparison. A map already at that scale
            // or below it is left where it is.
            if (ViewModel.MapExtentManager.CurrentScale > scale &&
                !ViewModel.MapExtentManager.IsCurrentScaleEqualTo(scale))
                ViewModel.NavigateTo(e.GisPoint, scale);

            // One new Guid yields one building. The Select lambda is deferred and runs only when
            // AddBuildings enumerates the sequence.
            var newBuildings = buildings.ItemsFactory(new[] { Guid.NewGuid() }, e.GisPoint)
                .Select(i =>
                {
                    var mapBuildingsController = ViewModel.GisMapModel.BuildingsController as MapBuildingsController;
                    // Name it "Building X" where X equals to how many buildings there already are plus one (1-based)
                    var count = mapBuildingsController.Buildings.Count() + 1;
                    i.Name = string.Format(
                        CultureInfo.InvariantCulture,
                        Strings.AddBuildingNameDefault,
                        count);

                    // The outline depends on the current extent, so it is computed when the
                    // sequence is enumerated, which is after any navigation above.
                    var outline = CreateNewOutlineAt(e.GisPoint);
                    i.Outline = new MapPolygon(outline);

                    return i;
                });

            ViewModel.GisMapModel.ModelController.AddBuildings(newBuildings, ViewModel.GisMapModel.UiContext);
        }

        [NotNull]
        private MapPoint2D[] CreateNewOutlineAt(MapPoint position)
        {
            // The outline is sized from the visible extent, so the new building keeps the same
            // on-screen size at any zoom level.
            var extent = ViewModel.MapExtentManager.CurrentExtent;
            var width = extent.ToRect().Width;
            var height = extent.ToRect().Height;

            // A closed ring of five points around the position: four corners at plus or minus 8
            // percent of the extent width and height, plus the first corner repeated to close it.
            // For example, with a width of 1.0 and a height of 0.5 around longitude 10 and
            // latitude 50, the corners are at longitudes 9.92 and 10.08 and latitudes 49.96 and
            // 50.04.
            return new[]
            {
                new MapPoint2D
                {
                    Longitude = position.Longitude - width * 0.08,
                    Latitude = position.Latitude - height * 0.08,
                },
                new MapPoint2D
                {
                    Longitude = position.Longitude + width * 0.08,
                    Latitude = position.Latitude - height * 0.08,
                },
                new MapPoint2D
                {
                    Longitude = position.Longitude + width * 0.08,
                    Latitude = position.Latitude + height * 0.08,
                },
                new MapPoint2D
                {
                    Longitude = position.Longitude - width * 0.08,
                    Latitude = position.Latitude + height * 0.08,
                },
                new MapPoint2D
                {
                    Longitude = position.Longitude - width * 0.08,
                    Latitude = position.Latitude - height * 0.08,
                },
            };
        }

        private void MapControl_ContextMenuRequested(object sender, ContextMenuRequestEventArgs e)
        {
            // The view model rebuilds the menu entries for this request first. The popup opens
            // only if the rebuilt menu has content, so an empty menu is never shown.
            ViewModel.UpdateMapContextMenus(e);

            if (ViewModel.ContextMenuViewModel.HasContent)
                MapContextMenu.IsOpen = true;
        }

        private async void ConfigureMapButton_Click(object sender, RoutedEventArgs e)
        {
            // A direct cast to the concrete GisMapViewModel, so a DataContext of any other type
            // throws here.
            var viewModel = (GisMapViewModel)DataContext;
            try
            {
                var gcwm = new GisMapConfigureWindowViewModel(viewModel.GisMapModel, null);
                var wnd = new GisMapConfigureWindow(gcwm);
                // The map UI is frozen while the configuration dialog is open. The finally block
                // unfreezes it and unchecks the button, even if the dialog throws.
                await viewModel.MapControl.FreezeUIAsync();
                await wnd.ShowDialogAsync();
            }
            finally
            {
                await viewModel.MapControl.FreezeUIAsync(false);
                ConfigureMapButton.IsChecked = false;
            }
        }

        // Opens or Focuses the Device selector window
        private void OpenDeviceSelector_Click(object sender, RoutedEventArgs e)
        {
            // The button's state decides the action: the DeviceSelect interaction state means
            // open, and any other state means close.
            if (ViewModel.InteractionStateController.ActiveInteractionState == InteractionState.DeviceSelect) // Open
            {
                try
                {
                    // A new window is built only when none exists or the previous one reports
                    // IsClosed. Otherwise the existing window is shown again.
                    if (DeviceSelectorWindow == null || DeviceSelectorWindow.IsClosed)
                    {
                        // If the click source is not a UIElement, or the main window is not its
                        // ancestor, the position transform throws, and the catch block below
                        // handles it.
                        var locationPoint = GetDeviceSelectorPositionFromButtonPosition(e.Source as UIElement);

                        DeviceSelectorWindow = new DeviceSelectorWindow(ViewModel.DeviceSelectorWindowViewModel, WindowDecorators, MainWindow, locationPoint)
                        {
                            WindowStartupLocation = WindowStartupLocation.Manual,
                        };

                        // Records the side pane visibility and the offset sign at the moment this
                        // window is created.
                        SetSidePaneOffset();
                    }

                    DeviceSelectorWindow.Show();
                }
                catch (Exception ex)
                {
                    // On failure, the interaction state is reset to Default so the toolbar does
                    // not stay in device select mode. The error is reported instead of being
                    // rethrown.
                    ViewModel.InteractionStateController.ActiveInteractionState = InteractionState.Default;
                    ViewModel.GisMapModel.ReportDataError(ex);
                    IsSidePanelVisibleWhenOpeningDeviceSelector = ViewModel.Workroom.WorkSpaceController.IsSidePaneVisible;
                }
            }
            else // Close
            {
                // Closing goes through the window's view model event rather than the window
                // itself.
                ViewModel.DeviceSelectorWindowViewModel.RaiseDeviceSelectorWindowClose(this, EventArgs.Empty);
            }
        }

        private void SetSidePaneOffset()
        {
            IsSidePanelVisibleWhenOpeningDeviceSelector = ViewModel.Workroom.WorkSpaceController.IsSidePaneVisible;

            // Math.Abs keeps the magnitude at 310 whatever the previous sign was. For example, a
            // visible pane gives -310 and a hidden pane gives 310.
            SidePaneFixedWidth = IsSidePanelVisibleWhenOpeningDeviceSelector ? -Math.Abs(SidePaneFixedWidth) : Math.Abs(SidePaneFixedWidth);
        }

        private Point GetDeviceSelectorPositionFromButtonPosition(UIElement parentButton)
        {
            // Converts the point (90, 30) from the button's own coordinates into main window
            // coordinates.
            var targetPosition = parentButton.TransformToAncestor(MainWindow).Transform(new Point(DeviceSelectorWindowInitialLeftOffset, DeviceSelectorWindowInitialTopOffset));

            return targetPosition;
        }

        private void WorkSpaceController_SidePaneChangedEvent(object sender, EventArgs e)
        {
            if (DeviceSelectorWindow != null && DeviceSelectorWindow.IsVisible)
            {
                // X is 0 when the pane is back in the state it had when the selector opened.
                // Otherwise X is the signed SidePaneFixedWidth. For example, a selector opened
                // with the pane visible gets X of -310 after the pane is hidden.
                var locationPoint = new Point()
                {
                    X = IsSidePanelVisibleWhenOpeningDeviceSelector == ViewModel.Workroom.WorkSpaceController.IsSidePaneVisible ? 0 : SidePaneFixedWidth,
                };
                DeviceSelectorWindow.UpdateLocation(locationPoint);
            }

            // The same adjustment is made for the access unit selector, based on the pane state
            // recorded when it opened.
            if (AcUnitSelectorWindow != null && AcUnitSelectorWindow.IsVisible)
            {
                var locationPoint = new Point()
                {
                    X = IsSidePanelVisibleWhenOpeningAccessUnitSelector == ViewModel.Workroom.WorkSpaceController.IsSidePaneVisible ? 0 : SidePaneFixedWidth,
                };
                AcUnitSelectorWindow.UpdateLocation(locationPoint);
            }
        }

        private void OpenAccessUnitSelector_Click(object sender, RoutedEventArgs e)
        {
            // The AccessControlUnitSelect interaction state means open, and any other state means
            // close, mirroring the device selector handler.
            if (ViewModel.InteractionStateController.ActiveInteractionState == InteractionState.AccessControlUnitSelect)
            {
                try
                {
                    // The window is reused unless it is missing or reports IsClosed.
                    if (AcUnitSelectorWindow == null || AcUnitSelectorWindow.IsClosed)
                    {
                        var locationPoint = GetAccessUnitSelectorPositionFromButtonPosition(e.Source as UIElement);

                        AcUnitSelectorWindow = new AccessUnitSelectorWindow(ViewModel.AccessUnitSelectorWindowViewModel, WindowDecorators, MainWindow, locationPoint)
                        {
                            WindowStartupLocation = WindowStartupLocation.Manual,
                        };
                        SetSidePaneOffsetAcUnit();
                    }

                    AcUnitSelectorWindow.Show();
                }
                catch (Exception ex)
                {
                    // On failure, the interaction state is reset to Default, the error is
                    // reported, and the current pane visibility is recorded.
                    ViewModel.InteractionStateController.ActiveInteractionState = InteractionState.Default;
                    ViewModel.GisMapModel.ReportDataError(ex);
                    IsSidePanelVisibleWhenOpeningAccessUnitSelector = ViewModel.Workroom.WorkSpaceController.IsSidePaneVisible;
                }
            }
            else
            {
                // Closing is requested through the access unit selector's view model event.
                ViewModel.AccessUnitSelectorWindowViewModel.RaiseAccessUnitSelectorWindowClose(this, EventArgs.Empty);
            }
        }

        private Point GetAccessUnitSelectorPositionFromButtonPosition(UIElement parentButton)
        {
            // Converts the point (90, 30) from the button's own coordinates into main window
            // coordinates.
            var targetPosition = parentButton.TransformToAncestor(MainWindow).Transform(new Point(AccessUnitSelectorWindowInitialLeftOffset, AccessUnitSelectorWindowInitialTopOffset));
            return targetPosition;
        }

        private void SetSidePaneOffsetAcUnit()
        {
            IsSidePanelVisibleWhenOpeningAccessUnitSelector = ViewModel.Workroom.WorkSpaceController.IsSidePaneVisible;

            // Writes the same shared field as SetSidePaneOffset, with the sign taken from the
            // access unit selector's recorded pane state.
            SidePaneFixedWidth = IsSidePanelVisibleWhenOpeningAccessUnitSelector ? -Math.Abs(SidePaneFixedWidth) : Math.Abs(SidePaneFixedWidth);
        }

        private void ToggleButton_Checked(object sender, RoutedEventArgs e)
        {
            // Do only when checked, since unchecking triggers this method from a different event since it's a radio button
            if ((sender as ToggleButton).IsChecked.HasValue && (sender as ToggleButton).IsChecked.Value)
            {
                MarqueeSelectionTool.ActivateMarqueeTool();
            }
            else
            {
                MarqueeSelectionTool.DeactivateMarqueeTool();
            }
        }

        private void MapControlPresenter_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A press while the tool is active but the interaction state has moved away from
            // MarqueeSelect turns the tool off, and the press is not handled.
            if (MarqueeSelectionTool.IsActive)
            {
                if (ViewModel.GisMapModel.InteractionStateController.ActiveInteractionState == InteractionState.MarqueeSelect)
                {
                    // Capturing the mouse on the presenter keeps move and release events arriving
                    // even when the pointer leaves the map area during the drag.
                    Mouse.Capture(MapControlPresenter);
                    MarqueeSelectionTool.StartSelecting();
                    // Marking the press handled stops the map control from also treating it as a
                    // pan or a click.
                    e.Handled = true;
                }
                else
                {
                    MarqueeSelectionTool.DeactivateMarqueeTool();
                }
            }
        }

        private void MapControlPresenter_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (MarqueeSelectionTool.IsSelecting)
            {
                MarqueeSelectionTool.UpdateSelection(e); // Draws the tool on the GisMapModel
                // Handled, so the map does not react to moves that belong to the marquee drag.
                e.Handled = true;
            }
        }

        private void MapControlPresenter_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (MarqueeSelectionTool.IsActive)
            {
                // Releases the capture taken on mouse down and returns the interaction state to
                // default. The marquee tool is then turned off, so each marquee selection covers
                // one drag.
                Mouse.Capture(null);
                ViewModel.GisMapModel.InteractionStateController.ResetToDefault();
                MarqueeSelectionTool.DeactivateMarqueeTool();
                e.Handled = true;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // A second call, or a call with disposing false, does nothing, so the handler removals
            // below run at most once.
            if (_disposed || !disposing)
                return;

            _disposed = true;

            // Removes exactly the handlers the constructor attached.
            ViewModel.MapControl.AddLocationRequested -= MapControl_AddLocationRequested;
            ViewModel.MapControl.AddLinkRequested -= MapControl_RequestAddLink;
            ViewModel.MapControl.AddLayerRequested -= MapControl_AddLayerRequested;
            ViewModel.MapControl.ContextMenuRequested -= MapControl_ContextMenuRequested;
            ViewModel.MapControl.AddDrarivelItemRequested -= MapControl_AddDrarivelItemRequested;
            ViewModel.MapControl.AddBuildingRequested -= MapControl_AddBuildingRequested;
            ViewModel.LayerTransformRequested -= ViewModel_LayerTransformRequested;
            ViewModel.Workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
            ViewModel.Workroom.WorkSpaceController.IsSidePaneVisibleChangedEvent -= WorkSpaceController_SidePaneChangedEvent;
            ViewModel.DrarivelMapItemRemoved -= ViewModel_DrarivelMapItemRemoved;

            // Clearing DataContext detaches the XAML bindings from the view model.
            DataContext = null;
        }

        public void Dispose()
        {
            Dispose(true);
            // Suppresses finalization, the standard step after an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Marking every mouse wheel event handled stops it from bubbling to parent elements past
        /// this control.
        /// </summary>
        private void UserControl_MouseWheel(object sender, MouseWheelEventArgs e) => e.Handled = true;

        private void MapControlPresenter_OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Only a mouse-up that follows a toolbar toggle click is turned into a map click. The
            // flag is cleared on every mouse-up either way.
            if (_isDraggingTool)
            {
                e.Handled = true;
                FireOnClickOnMapControl(e);
            }
            _isDraggingTool = false;
        }

        /// <summary>
        /// Cast from the presenter's content on each access. A null content yields null, and
        /// FireOnClickOnMapControl guards against that with the null-conditional call.
        /// </summary>
        private ThinkGeoMapControl MapControl => (ThinkGeoMapControl)MapControlPresenter.Content;

        private void FireOnClickOnMapControl(MouseButtonEventArgs e)
        {
            // The position is read now, relative to the map control, and captured by the lambda,
            // so the deferred call uses the point of this mouse-up.
            var p = e.GetPosition(MapControl);
            // Queued at Normal priority through the dispatcher, so the synthetic map click runs
            // after the current mouse event has finished routing.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                                                                                             {
                                                                                                 MapControl?.FireOnMapClick(p);
                                                                                             }));
        }

        void ToolbarToggleButton_OnClick(object sender, RoutedEventArgs e)
        {
            if (_isDraggingTool == false)
            {
                // Arms the flag so that the next mouse-up over the map presenter fires a map click
                // at that spot.
                _isDraggingTool = true;
                e.Handled = true;
            }
        }

        void ToolbarToggleButton_OnPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (_isDraggingTool)
            {
                // Clears the flag here as well, because a release over the button itself never
                // reaches the presenter's mouse-up handler.
                _isDraggingTool = false;  // We may have missed the MouseUp event
                e.Handled = true; // Squelch this event so the map doesn't get clicked
            }
        }
    }
}
