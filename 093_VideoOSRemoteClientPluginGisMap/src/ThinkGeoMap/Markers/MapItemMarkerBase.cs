/*
 * A WPF map marker that stands for one point map item and turns mouse input into selection,
 * context menus, edit mode, zooming and, in setup mode, drag-to-move. The constructor stores the
 * overlay, item, extent manager and view model. It subscribes to the item's property changes and
 * the Loaded event, and binds visibility to the layer unless the layer is an indexer host. Item
 * property changes come back as new marker positions and edit-mode hooks. A setup-mode drag writes
 * new item positions, and on release the marker tries to place the item on a building level and
 * saves the map. Close and Dispose undo the subscriptions, and Dispose runs its body at most once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using ThinkGeo.Core;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Common.Indexer;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.DeviceMarkers.Converters;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;
using VideoOS.RemoteClient.Plugin.GisMap.View;
using VideoOS.UI.Common.WPF.Behaviors.Input;
using VideoOS.UI.Common.WPF.Behaviors;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;
using InputEventArgs = VideoOS.UI.Common.WPF.Behaviors.Input.InputEventArgs;
using VideoOS.Platform.UI.Converters;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers
{
    using ContextMenu = System.Windows.Controls.ContextMenu;
    /// <summary>
    /// Each marker holds exactly one item: MapItems wraps it alone, IsClusterMarker is false and
    /// IsPermanentMarker is true, and z-order, id and building awareness are all read from the
    /// item.
    /// </summary>
    public abstract class MapItemMarkerBase<TMapItem> : MarkerBase, ISelectableMarker, IDisposable
        where TMapItem : class, IPointMapItem
    {
        [NotNull]
        private readonly IGisMapViewModel _viewModel;
        [NotNull]
        private readonly IItemsMapLayerOverlay _host;
        [NotNull]
        private readonly TMapItem _mapItem;

        /// <summary>
        /// Not readonly because Dispose sets it to null; handlers that can fire late, such as the
        /// mouse wheel handler, check _disposed before using it.
        /// </summary>
        [NotNull]
        protected IThinkGeoMapExtentManager _mapExtentManager;

        /// <summary>
        /// Set once inside Dispose(true); the guard in Dispose and the check in Marker_OnMouseWheel
        /// read it.
        /// </summary>
        protected bool _disposed;

        [NotNull]
        protected string _deleteMessageBoxText;

        [NotNull]
        protected string _deleteMessageBoxCaption;

        [NotNull]
        protected IControllerManager ControllerManager
        {
            get
            {
                return Model.ControllerManager;
            }
        }

        [NotNull]
        protected IItemsMapLayerOverlay Host
        {
            get
            {
                return _host;
            }
        }

        [NotNull]
        // ReSharper disable once SuspiciousTypeConversion.Global
        protected IGisMapModel Model
        {
            get
            {
                // Reaches the model through the item's layer, so every call that uses Model,
                // ControllerManager or the interaction state needs the item to already belong to a
                // layer.
                return MapItem.Layer.Model;
            }
        }

        [NotNull]
        public IGisMapViewModel ViewModel
        {
            get
            {
                return _viewModel;
            }
        }

        [NotNull]
        public TMapItem MapItem
        {
            get
            {
                return _mapItem;
            }
        }

        public override int ZIndex
        {
            get
            {
                return MapItem.ZIndex;
            }
        }

        /// <summary>
        /// Writes the value straight to the item with no range check and echoes it back, so the
        /// marker's ZIndex getter returns it from then on.
        /// </summary>
        public override int SetZIndex(int zIndexValue)
        {
            MapItem.ZIndex = zIndexValue;
            return zIndexValue;
        }

        public override string Id
        {
            get
            {
                // Null when the item does not implement IMapItem; otherwise the item's Id as a
                // string, which MoveToTop passes to the host.
                return (MapItem as IMapItem)?.Id.ToString();
            }
        }

        public override List<IPointMapItem> MapItems
        {
            get
            {
                // A new single-element list is built on each read, so changing the returned list
                // does not change what the marker holds.
                return new List<IPointMapItem>
                {
                    MapItem
                };
            }
        }

        public override bool IsClusterMarker
        {
            get
            {
                return false;
            }
        }

        public override bool IsPermanentMarker
        {
            get
            {
                return true;
            }
        }

        public override bool IsBuildingAware
        {
            get
            {
                return MapItem.IsBuildingAware;
            }
        }

        public MapItemLayer Layer
        {
            get
            {
                // Direct cast: the item's layer must be a MapItemLayer, or reading this property
                // throws InvalidCastException.
                return (MapItemLayer)MapItem.Layer;
            }
        }

        public DelegateCommand OpenEditMenuCommand { get; }

        public bool IsApplicationInSetupMode
        {
            get
            {
                return Host.Model.ModelController.IsApplicationInSetupMode;
            }
        }

        // ReSharper disable once MemberCanBeProtected.Global
        internal virtual bool SupportsRightClick
        {
            get
            {
                // Right-click and double-click are offered only while the model is in the Standard
                // interaction state.
                return Model.InteractionStateController.ActiveInteractionState == InteractionState.Standard;
            }
        }

        public override bool SupportsDoubleClick
        {
            get
            {
                return Model.InteractionStateController.ActiveInteractionState == InteractionState.Standard;
            }
        }

        protected virtual bool IsContentSelectable
        {
            get
            {
                // False when the item is not an ISelectableMapItem, which makes Marker_OnMouseDown
                // ignore the press entirely.
                return (MapItem as ISelectableMapItem)?.CanSelect == true;
            }
        }

        protected virtual bool IsContentSelected
        {
            get
            {
                return (MapItem as ISelectableMapItem)?.IsSelected == true;
            }
        }

        //Returning true prevents map from panning when dragging point marker
        public override bool SupportsDragDrop
        {
            get
            {
                return true;
            }
        }

        public override bool SupportsLongPressing
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// By default holds one element with the enum's zero value; it is passed as the converter
        /// parameter in SetupActiveInteractionStateBinding, so subclasses override it to choose the
        /// states in which their content takes hits.
        /// </summary>
        protected virtual InteractionState[] ActiveInteractionStates { get; } = new InteractionState[1];

        private System.Windows.Input.Cursor _cursorAtAttemptedDragStart;
        private bool _selectedOnMouseDown;

        protected MapItemMarkerBase(
            [NotNull] IItemsMapLayerOverlay host,
            [NotNull] TMapItem mapItem,
            PointShape position,
            [NotNull] IThinkGeoMapExtentManager mapExtentManager,
            [NotNull] IGisMapViewModel viewModel)
            : base(position)
        {
            host.NullCheck(nameof(host));
            mapItem.NullCheck(nameof(mapItem));
            mapExtentManager.NullCheck(nameof(mapExtentManager));
            viewModel.NullCheck(nameof(viewModel));

            _host = host;
            _mapItem = mapItem;
            _mapExtentManager = mapExtentManager;
            _viewModel = viewModel;

            // Subscribes before anything else can raise events; Close calls RemoveEventHandlers to
            // undo these subscriptions.
            AddEventHandlers();

            // Adding a default context menu to be able to properly handle focus
            ContextMenu = new ContextMenu();
            if (_mapItem != null)
            {
                // The command calls StartEditModeCommand, so it works only for items that
                // implement IEditableMapItem.
                OpenEditMenuCommand = new DelegateCommand(_ => { StartEditModeCommand(); });
            }

            // ReSharper disable once SuspiciousTypeConversion.Global
            if (!(mapItem.Layer is IIndexerHost))
            {
                // Hidden rather than Collapsed is the false value, so a marker on a hidden layer
                // keeps its layout size while not being drawn.
                var binding = new Binding(nameof(IMapLayer.IsVisible))
                {
                    Source = mapItem.Layer,
                    Converter = new BoolToVisibilityConverter { FalseValue = Visibility.Hidden }
                };
                BindingOperations.SetBinding(this, VisibilityProperty, binding);
            }
        }

        /// <summary>
        /// Direct cast, so the item must implement IEditableMapItem; the double-click handler uses
        /// a safe cast instead.
        /// </summary>
        protected void StartEditModeCommand()
        {
            ((IEditableMapItem)MapItem).BeginEdit(MapItemEditContext.Editing);
        }

        /// <summary>
        /// Order matters: editing ends while handlers are still attached, so the IsEditMode change
        /// still reaches OnEndEditMode. Focus moves to the map control before base.Close so
        /// keyboard focus is not left on a closed marker.
        /// </summary>
        public override void Close()
        {
            if (MapItem is IEditableMapItem editableMapItem)
            {
                editableMapItem.EndEdit();
            }

            RemoveEventHandlers();

            if (IsFocused)
            {
                Host.Host.MapControl.Focus();
            }

            base.Close();
        }

        internal virtual void MoveToTop()
        {
            // An empty item list means there is nothing to reorder.
            if (!MapItem.Layer.Items.Any())
            {
                return;
            }

            // Moves the item to the end of its layer's list, so items [A, B, C] with A as MapItem
            // become [B, C, A]; the host then gets the same request by Id.
            MapItem.Layer.Items.Move(MapItem.Layer.Items.IndexOf(MapItem), MapItem.Layer.Items.Count - 1);
            Host.MoveToTop(Id);
        }

        protected override void RefreshCore()
        {
            // Not required here
        }

        protected virtual void StartEntranceAnimation()
        {
            // Fades the content from fully transparent to opaque over 200 ms; it is started from
            // the Loaded handler, so it plays each time the marker is loaded.
            DoubleAnimation doubleAnimation = new DoubleAnimation
            {
                From = 0,
                To = 1,
                Duration = new Duration(TimeSpan.FromMilliseconds(200))
            };

            (Content as FrameworkElement)?.BeginAnimation(OpacityProperty, doubleAnimation);
        }

        public virtual bool IsSelected
        {
            get
            {
                return MapItem.IsSelected;
            }
        }

        public virtual bool IsPartiallySelected
        {
            get
            {
                return false;
            }
        }

        public virtual bool Select(SelectionOptions options)
        {
            // Returns whatever the item reports, while Deselect below always reports true.
            return MapItem.Select(options);
        }

        public virtual bool Deselect(SelectionOptions options)
        {
            MapItem.Deselect();
            return true;
        }

        protected virtual async Task ActivateBuildingAsync()
        {
            // Projects the marker's position to screen coordinates in the current extent and
            // hit-tests visible buildings there. It takes the first hit, or null when there is no
            // building overlay or no hit, and hands it to the buildings controller.
            Point pointInScreenCoordinates = _mapExtentManager.WorldPointToScreenPoint(_mapExtentManager.CurrentExtentInMeters, Position.ToPointShape()).ToPoint();
            var hitBuildings = _viewModel.MapControl.BuildingOverlay?.HitTestVisibleBuildings(pointInScreenCoordinates).FirstOrDefault();

            await _viewModel.GisMapModel.BuildingsController.ActivateBuildingAsync(hitBuildings);
        }

        protected void SetupActiveInteractionStateBinding(UserControl targetControl, IGisMapModel model)
        {
            // Binds the target's IsHitTestVisible to the model's active interaction state, and the
            // converter compares the state with ActiveInteractionStates, so hit testing follows
            // state changes without code.
            Binding binding = new Binding(nameof(IGisMapModel.InteractionStateController.ActiveInteractionState))
                              {
                                  Source = model.InteractionStateController,
                                  Converter = new InteractionStateConverter(),
                                  ConverterParameter = ActiveInteractionStates
                              };
            BindingOperations.SetBinding(targetControl, IsHitTestVisibleProperty, binding);
        }

        protected override void RegisterMouseInputEvents(IMouseInput input)
        {
            // The base registers first here, while unregistering detaches these handlers before
            // calling the base, so the two sides mirror each other.
            base.RegisterMouseInputEvents(input);
            input.MouseDown += Marker_OnMouseDown;
            input.MouseUp += Marker_OnMouseUp;
            input.BeforeContextMenuShown += Marker_OnBeforeContextMenuShown;
            input.AfterContextMenuClosed += Marker_OnAfterContextMenuClosed;
            input.LongPressStarted += Marker_OnLongPressStarted;
            input.LongPressStopped += Marker_OnLongPressStopped;
            input.MouseLeftButtonClicked += Marker_OnMouseLeftButtonClicked;
            input.MouseLeftButtonDoubleClicked += Marker_OnMouseLeftButtonDoubleClicked;
            input.MouseRightButtonClicked += Marker_OnMouseRightButtonClicked;
            input.MouseWheel += Marker_OnMouseWheel;
            input.DraggingStarted += Marker_OnDraggingStarted;
            input.Dragging += Marker_OnDragging;
            input.DraggingStopped += Marker_OnDraggingStopped;
        }

        protected override void UnRegisterMouseInputEvents(IMouseInput input)
        {
            input.MouseDown -= Marker_OnMouseDown;
            input.MouseUp -= Marker_OnMouseUp;
            input.BeforeContextMenuShown -= Marker_OnBeforeContextMenuShown;
            input.AfterContextMenuClosed -= Marker_OnAfterContextMenuClosed;
            input.LongPressStarted -= Marker_OnLongPressStarted;
            input.LongPressStopped -= Marker_OnLongPressStopped;
            input.MouseLeftButtonClicked -= Marker_OnMouseLeftButtonClicked;
            input.MouseLeftButtonDoubleClicked -= Marker_OnMouseLeftButtonDoubleClicked;
            input.MouseRightButtonClicked -= Marker_OnMouseRightButtonClicked;
            input.MouseWheel -= Marker_OnMouseWheel;
            input.DraggingStarted -= Marker_OnDraggingStarted;
            input.Dragging -= Marker_OnDragging;
            input.DraggingStopped -= Marker_OnDraggingStopped;

            base.UnRegisterMouseInputEvents(input);
        }

        protected void AddEventHandlers()
        {
            // Only items that implement INotifyPropertyChanged can push position and edit-mode
            // changes to the marker.
            if (_mapItem is INotifyPropertyChanged notifyPropertyChanged)
            {
                notifyPropertyChanged.PropertyChanged += MapItem_PropertyChanged;
            }

            Loaded += Marker_Loaded;
        }

        // ReSharper disable once VirtualMemberNeverOverridden.Global
        protected virtual void RemoveEventHandlers()
        {
            if (_mapItem is INotifyPropertyChanged notifyPropertyChanged)
            {
                notifyPropertyChanged.PropertyChanged -= MapItem_PropertyChanged;
            }

            Loaded -= Marker_Loaded;
        }

        private void MapItem_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(IPointMapItem.Position):
                    // Item positions are converted with FromLatLongToBing before becoming the
                    // marker's Position. A setup-mode drag writes MapItem.Position, and the marker
                    // follows through this path.
                    var mapItem = (IPointMapItem)sender;
                    Position = mapItem.Position.FromLatLongToBing().ToPoint();
                    break;
                case nameof(IEditableMapItem.IsEditMode):
                    // Edit-mode changes are forwarded to the OnStartEditMode and OnEndEditMode
                    // hooks, which do nothing in this class.
                    if (MapItem is IEditableMapItem editableMapItem)
                    {
                        if (editableMapItem.IsEditMode)
                        {
                            OnStartEditMode();
                        }
                        else
                        {
                            OnEndEditMode();
                        }
                    }

                    break;
            }
        }

        private void Marker_Loaded(object sender, RoutedEventArgs e)
        {
            StartEntranceAnimation();
        }

        protected virtual ContextMenu GetContextMenuInstance()
        {
            // Setup mode uses its own resource key, and a missing resource yields null, which the
            // caller assigns as the marker's ContextMenu.
            var contextMenuResourceKey = IsApplicationInSetupMode ? ContextMenuSetupResourceKey : ContextMenuResourceKey;
            var contextMenu = TryFindResource(contextMenuResourceKey) as ContextMenu;
            if (contextMenu != null)
            {
                // DataContext is cleared before it is set to this marker because a shared resource
                // may already point at this same marker, and assigning an unchanged value would
                // not refresh its bindings.
                contextMenu.DataContext = null;
                contextMenu.DataContext = this;
                contextMenu.SetResourceReference(StyleProperty, "ScContextMenu");
            }

            return contextMenu;
        }

        protected virtual string ContextMenuResourceKey { get; }

        protected virtual string ContextMenuSetupResourceKey { get; }

        // ReSharper disable once UnusedMemberInSuper.Global
        protected virtual void DeleteMapItem(IDeletableMapItem deletableMapItem)
        {
            // Deletes every currently selected item in this item's layer that is an
            // IDeletableMapItem, through the model controller.
            Host.Model.ModelController.DeleteMapItems(MapItem.Layer.GetSelectedItems().OfType<IDeletableMapItem>());
        }

        protected virtual void OnStartEditMode()
        {
        }

        protected virtual void OnEndEditMode()
        {
        }

        protected virtual void Dispose(bool disposing)
        {
            // Returns early on a second call, or when called without disposing, so Close and the
            // content disposal run once.
            if (_disposed || !disposing)
            {
                return;
            }

            _disposed = true;

            // Close runs first so edit mode ends and handlers are detached before the content is
            // disposed and the references are dropped.
            Close();

            (Content as IDisposable)?.Dispose();
            Content = null;
            ContextMenu = null;

            _mapExtentManager = null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #region Dragging

        protected virtual void Marker_OnDraggingStarted([NotNull] object sender, [NotNull] InputEventArgs inputEventArgs)
        {
            // Remembers the cursor so Marker_OnDraggingStopped can restore it after the drag shows
            // SizeAll.
            _cursorAtAttemptedDragStart = Cursor;
        }

        protected virtual void Marker_OnDragging([NotNull] object sender, [NotNull] MouseInputDraggingEventArgs e)
        {
            // The item moves only in setup mode and only when it is the single selected item, so
            // dragging one marker of a multi-selection does nothing here.
            if (IsApplicationInSetupMode && IsCurrentMarkerOnlySelection())
            {
                Cursor = Cursors.SizeAll;
                Point mousePositionOnMapScreen = _mapExtentManager.GetMousePositionOnMapScreen();
                // Subtracts where inside the marker the press happened, giving the marker's
                // top-left corner: a mouse at (300, 200) with an offset of (10, 25) gives (290,
                // 175).
                Point originalOffsetPoint = new Point(mousePositionOnMapScreen.X - e.OriginalOffsetPoint.X , mousePositionOnMapScreen.Y - e.OriginalOffsetPoint.Y);
                Point limitToMapViewport = LimitToMapViewport(originalOffsetPoint);
                // Writing the item's position raises its PropertyChanged, which moves the marker
                // through MapItem_PropertyChanged.
                MapItem.Position = _mapExtentManager.ToWorldCoordinate(limitToMapViewport);
                Host.Host.MapControl.OnMarkerMouseMove(limitToMapViewport);
            }
        }

        private bool IsCurrentMarkerOnlySelection()
        {
            // True only when exactly one item is selected and it equals this marker's item.
            return Model.ModelController.SelectedItems.Count() == 1 && Equals(MapItem, Model.ModelController.SelectedItems.Single());
        }
        private Point LimitToMapViewport(Point point)
        {
            Rect screenRect = _mapExtentManager.GetMapScreenRect();
            // Clamps the corner so the whole marker stays on screen: with a screen 800 wide and a
            // marker 40 wide, X stays in 0 to 760, so -50 becomes 0 and 900 becomes 760.
            double limitX = Math.Min(Math.Max(0, point.X), screenRect.Width - ActualWidth);
            double limitY = Math.Min(Math.Max(0, point.Y), screenRect.Height - ActualHeight);
            return new Point { X = limitX, Y = limitY };
        }

        protected virtual async void Marker_OnDraggingStopped([NotNull] object sender, [NotNull] InputEventArgs e)
        {
            // Only setup mode drops the item on a building and saves the map; the cursor is
            // restored in every mode, after both awaits finish.
            if (IsApplicationInSetupMode)
            {
                await TryDropOnBuilding();
                MapItem.Layer.Model.SaveMap(CreateMapItemPositionChangedContext());
            }

            Cursor = _cursorAtAttemptedDragStart;
        }

        private UIContext CreateMapItemPositionChangedContext()
        {
            // Wraps the model's current UI context and copies its Token so the save is tagged as a
            // position change.
            UIContext existing = MapItem.Layer.Model.UiContext;
            MapItemPositionChangedUIContext context = new MapItemPositionChangedUIContext(existing);
            context.Token = existing.Token;
            return context;
        }

        internal async Task TryDropOnBuilding()
        {
            // Items that are not building aware keep their levels unchanged when dropped.
            if (MapItem.IsBuildingAware)
            {
                BuildingsHitTestResult hitTestResult = FindHitBuilding(MapItem.Position);
                await DropItem(hitTestResult);
            }
        }

        private async Task DropItem(BuildingsHitTestResult buildingsHitTest)
        {
            // Activates the building under the marker before the level membership is changed.
            await ActivateBuildingAsync();

            var mapItem = (IPointMapItem)MapItem;
            bool success = false;

            // With no building under the drop point, the item is removed from every level. With a
            // building whose selected level does not yet contain the item, it moves to that level
            // and leaves the others; a null selected level changes nothing.
            if (buildingsHitTest.DropBuilding == null)
            {
                success = ((PointMapItem)mapItem).RemoveFromAllLevels();
            }
            else
            {
                if (buildingsHitTest.DropBuilding.SelectedLevel != null && !buildingsHitTest.DropBuilding.SelectedLevel.Items.Contains(mapItem))
                {
                    success = ((PointMapItem)mapItem).AddItemToLevel(buildingsHitTest.DropBuilding.SelectedLevel, removeFromOtherLevels: true);
                }
            }
        }

        /// <summary>
        /// Carries the building chosen for the drop along with every visible building hit at that
        /// point.
        /// </summary>
        public struct BuildingsHitTestResult
        {
            internal IMapBuilding DropBuilding;
            internal List<IMapBuilding> AllHitBuildings;

            public BuildingsHitTestResult(IMapBuilding dropBuilding, List<IMapBuilding> allHitBuildings)
            {
                DropBuilding = dropBuilding;
                AllHitBuildings = allHitBuildings;
            }
        }

        private BuildingsHitTestResult FindHitBuilding(MapPoint position)
        {
            IMapBuilding dropBuilding = null;
            // Hit-tests visible buildings at the item's projected screen point. The list is null
            // when there is no building overlay.
            List<IMapBuilding> screenToWorldCoordinate = _viewModel.MapControl.BuildingOverlay?.HitTestVisibleBuildings(_mapExtentManager.WorldGisPointToScreenPoint(_mapExtentManager.CurrentExtentInMeters, position));
            // An active building wins over the rest: hits [B1 inactive, B2 active] choose B2, and
            // with none active the first hit is used.
            dropBuilding = screenToWorldCoordinate?.Find(b => b.IsActive);
            if (dropBuilding == null && screenToWorldCoordinate != null)
            {
                dropBuilding = screenToWorldCoordinate.FirstOrDefault();
            }

            return new BuildingsHitTestResult(dropBuilding, screenToWorldCoordinate);            
        }
        #endregion Dragging

        #region Input

        private static bool IsControlPressed
        {
            get
            {
                // Tests the Control bit of the current keyboard modifiers, whatever other modifier
                // keys are held.
                return (Keyboard.Modifiers & ModifierKeys.Control) > 0;
            }
        }

        /// <summary> <see cref="MarkerBase.Marker_OnInitialMouseDown"/> </summary>
        protected virtual async void Marker_OnMouseDown([NotNull] object sender, [NotNull] MouseInputMouseDownUpEventArgs e)
        {
            // Presses on markers whose content cannot be selected are ignored, and the right
            // button is handled on mouse up instead.
            if (!IsContentSelectable)
            {
                return;
            }

            if (e.Button == MouseButton.Right)
            {
                return;
            }
            
            if (IsBuildingAware)
            {
                await ActivateBuildingAsync();
            }

            // Selects on press when the item is not selected yet, or always in setup mode. The
            // flag stops the matching left mouse up from selecting a second time.
            _selectedOnMouseDown = false;
            var hadSelectionBeforeEvent = IsContentSelected;
            if (!IsContentSelected || IsApplicationInSetupMode)
            {
                Host.OnMarkerSelected(this, new SelectionOptions(SelectionType.TrySelect));
                _selectedOnMouseDown = true;
            }

            // The marker is brought to the top unless it was already selected and Control is held.
            if (!hadSelectionBeforeEvent || !IsControlPressed)
            {
                MoveToTop();
            }

            Focus();
        }

        /// <summary> <see cref="MarkerBase.Marker_OnMouseUp"/> </summary>
        protected virtual async void Marker_OnMouseUp([NotNull] object sender, [NotNull] MouseInputMouseDownUpEventArgs e)
        {
            // Right-click selects the item if it is not selected yet and refreshes cluster
            // selections. It then activates the building under the marker and brings the marker to
            // the top.
            if (e.Button == MouseButton.Right) // Right click
            {
                if (IsContentSelectable)
                {
                    if (!IsContentSelected)
                    {
                        Host.OnMarkerSelected(this, new SelectionOptions(SelectionType.TrySelect, false));
                        Host.Host.UpdateClusterSelections();
                    }

                    await ActivateBuildingAsync();
                }

                MoveToTop();
                // Overlays that manage context menus show their own in
                // Marker_OnMouseRightButtonClicked; for all others the marker's menu is rebuilt
                // from resources on each right-click.
                if (Host is IContextMenuAwareOverlay == false)
                {
                    ContextMenu = GetContextMenuInstance();
                }
            }
            else if (e.Button == MouseButton.Left) // Left click
            {
                // Selects only when the press did not already select, and then clears the flag for
                // the next click.
                if (!_selectedOnMouseDown)
                {
                    Host.OnMarkerSelected(this, new SelectionOptions(SelectionType.TrySelect));
                }

                _selectedOnMouseDown = false;
            }
        }

        protected virtual void Marker_OnMouseRightButtonClicked([NotNull] object sender, [NotNull] InputEventArgs e)
        {
            if (Host is IContextMenuAwareOverlay contextMenuAwareOverlay)
            {
                // The overlay shows the menu, and its close callback routes back to
                // Marker_OnAfterContextMenuClosed so derived classes react the same way in both
                // menu paths.
                contextMenuAwareOverlay.OnMarkerRightClicked(this, null, _ => Marker_OnAfterContextMenuClosed(this, InputEventArgs.Empty));
                e.Handled = true;
            }
        }

        protected virtual void Marker_OnBeforeContextMenuShown([NotNull] object sender, [NotNull] InputEventArgs e)
        {
            // No menu means nothing to prepare; otherwise it takes the current language's flow
            // direction, and any edit in progress ends before it opens.
            if (ContextMenu == null)
            {
                return;
            }

            ContextMenu.FlowDirection = LanguageControl.SelectedFlowDirection;
            if (MapItem is IEditableMapItem editableMapItem)
            {
                editableMapItem.EndEdit();
            }
        }

        protected virtual void Marker_OnAfterContextMenuClosed([NotNull] object sender, [NotNull] InputEventArgs e)
        {
            // nothing here, can use it in derived class
        }

        protected virtual void Marker_OnLongPressStarted([NotNull] object sender, [NotNull] InputEventArgs e)
        {
        }

        protected virtual void Marker_OnLongPressStopped([NotNull] object sender, [NotNull] InputEventArgs e)
        {
        }

        protected virtual void Marker_OnMouseLeftButtonClicked([NotNull] object sender, [NotNull] InputEventArgs e)
        {
        }

        protected virtual void Marker_OnMouseLeftButtonDoubleClicked([NotNull] object sender, [NotNull] InputEventArgs e)
        {
            // Double-click starts editing only in setup mode, but the event is marked handled in
            // every mode.
            if (IsApplicationInSetupMode)
            {
                (MapItem as IEditableMapItem)?.BeginEdit(MapItemEditContext.Editing);
            }

            e.Handled = true;
        }

        protected virtual async void Marker_OnMouseWheel([NotNull] object sender, [NotNull] MouseInputMouseWheelEventArgs e)
        {
            // After Dispose the extent manager is null, so wheel events that arrive late are
            // dropped.
            if (_disposed)
            {
                return;
            }

            // Delta is divided by 120, one standard wheel notch, using integer division: 240 zooms
            // in two steps, -120 zooms out one, and 60 or 0 gives zero steps.
            if (e.Delta > 0)
            {
                await _mapExtentManager.ZoomInOnPointAsync(Position.ToPointShape(), e.Delta/120);
            }
            else
            {
                await _mapExtentManager.ZoomOutOnPointAsync(Position.ToPointShape(), Math.Abs(e.Delta)/120);
            }

            e.Handled = true;
        }

        #endregion Input
    }
}
