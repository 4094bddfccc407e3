/*
 * Draws a camera marker: its icon, an outline ring sized from the icon, a view-zone editor created
 * on demand and a popup for editing. It listens to the camera map item's PropertyChanged to switch
 * view-zone editing, resize the tile and redraw outlines. TileDiameter drives the alarm animation
 * sizes and the tooltip trigger radius, which are published through INotifyPropertyChanged.
 * OpenEditControl builds the popup. Closing it removes the popup, ends the item's edit, clears
 * dimming and refreshes the map. Dispose unsubscribes from the item and drops the references.
 */
#nullable enable
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Runtime.CompilerServices;

using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems.Cameras;
using VideoOS.RemoteClient.GisMapData.resources.ContextMenu;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.Animations;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.DeviceMarkers.CameraMarker {
    internal sealed partial class CameraMarkerContent : UserControl, INotifyPropertyChanged, ISourceAlarmAnimable, IRelatedAlarmNotificable, IAlarmTooltipProvider, IDisposable {
        /// <summary>
        /// Set only while an edit popup exists; the Closed handler and Dispose reset it to null.
        /// </summary>
        private Popup? _editMarkerPopup;
        [NotNull] private IThinkGeoMapExtentManager _mapExtentManager;
        [NotNull] private CameraMapItem _cameraMapItem;
        private double _tileDiameter;
        private double _tilePadding;
        private ImageSource? _iconImage;
        /// <summary>
        /// Filled lazily by the ViewZoneEditor getter.
        /// </summary>
        private ViewZoneEditControl _viewZoneEditor;
        private bool _disposed;

        public CameraMarkerContent([NotNull] CameraMapItem cameraMapItem, [NotNull] IThinkGeoMapExtentManager mapExtentManager) {
            cameraMapItem.NullCheck();
            mapExtentManager.NullCheck();
            InitializeComponent();
            // The item is both the field and the DataContext; the popup's Closed handler later
            // casts DataContext to IEditableMapItem.
            DataContext = _cameraMapItem = cameraMapItem;
            _cameraMapItem.PropertyChanged += CameraMapItemOnPropertyChanged;
            IconImage = cameraMapItem.IconImage;
            _mapExtentManager = mapExtentManager;
            // If the item is already in view-zone edit mode, no property change will arrive, so
            // editing starts here.
            if (_cameraMapItem.IsViewZoneEditMode)
                StartViewZoneEditMode();
        }

        public double TileDiameter {
            get => _tileDiameter;
            set {
                _tileDiameter = value;
                OnPropertyChanged();
            }
        }

        public double TilePadding {
            get => _tilePadding;
            set {
                // Raises no change of its own; the TileDiameter setter inside
                // CalculateTileDiameter does.
                _tilePadding = value;
                CalculateTileDiameter();
                _itemOutlines.DrawItemOutlines(_cameraMapItem.ItemOutlines, TileDiameter);
            }
        }

        /// <summary>
        /// The setter stores the value, but CalculateTileDiameter sizes the tile from the map
        /// item's IconImage, not from this field.
        /// </summary>
        public ImageSource? IconImage {
            get => _iconImage;
            set {
                _iconImage = value;
                CalculateTileDiameter();
                _itemOutlines.DrawItemOutlines(_cameraMapItem.ItemOutlines, TileDiameter);
                OnPropertyChanged();
            }
        }

        public ViewZoneEditControl ViewZoneEditor {
            get {
                if (_viewZoneEditor is not null)
                    return _viewZoneEditor;
                _viewZoneEditor = new ViewZoneEditControl {
                    MapExtentManager = _mapExtentManager,
                    Visibility = Visibility.Collapsed,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center
                };
                // Inserted at index 1 so that it sits above MainGrid's first child and below any
                // later children.
                MainGrid.Children.Insert(1, _viewZoneEditor);
                return _viewZoneEditor;
            }
        }

        private void CameraMapItemOnPropertyChanged(object? sender, PropertyChangedEventArgs e) {
            if (e.PropertyName == nameof(CameraMapItem.IsViewZoneEditMode)) {
                if (sender is not CameraMapItem cameraMapItem)
                    return;
                if (cameraMapItem.IsViewZoneEditMode)
                    StartViewZoneEditMode();
                else
                    EndViewZoneEditMode();
            }
            if (e.PropertyName == nameof(CameraMapItem.IconImage)) {
                IconImage = _cameraMapItem.IconImage;
                CalculateTileDiameter();
                _itemOutlines.DrawItemOutlines(_cameraMapItem.ItemOutlines, TileDiameter);
            }
            if (e.PropertyName == nameof(CameraMapItem.ItemOutlines)) {
                _itemOutlines.DrawItemOutlines(_cameraMapItem.ItemOutlines, TileDiameter);
            }
        }

        public void StartViewZoneEditMode() {
            ViewZoneEditor.SetCameraMarkerRadius(TileDiameter / 2);
            ViewZoneEditor.MapExtentManager = _mapExtentManager;
            CameraIconImage.DataContext = ViewZoneEditor;
            ViewZoneEditor.DataContext = ViewZoneEditor;
            ViewZoneEditor.StartEdit(_cameraMapItem.ActiveViewZone);
            ViewZoneEditor.Visibility = Visibility.Visible;
        }

        private void EndViewZoneEditMode() {
            CameraIconImage.DataContext = DataContext;
            ViewZoneEditor.Visibility = Visibility.Collapsed;
            ViewZoneEditor.EndEdit();
        }

        private void CalculateTileDiameter() {
            if (_cameraMapItem.IconImage is null)
                return;
            double width = _cameraMapItem.IconImage.Width;
            double height = _cameraMapItem.IconImage.Height;
            // The diameter is the icon's diagonal plus padding on both sides, so the circle
            // encloses the whole icon rectangle. Example: a 30x40 icon has a 50 diagonal, and
            // padding 5 makes it 60.
            TileDiameter = Math.Sqrt(Math.Pow(width, 2) + Math.Pow(height, 2)) + TilePadding * 2;
            // Reading ViewZoneEditor creates the editor if it does not exist yet, so its marker
            // radius is always updated here.
            ViewZoneEditor?.SetCameraMarkerRadius(TileDiameter / 2);
            // These two values derive from TileDiameter, so their bindings are notified by hand.
            OnPropertyChanged(nameof(SourceAnimationInitialRadius));
            OnPropertyChanged(nameof(RelatedAnimationReferenceDiameter));
        }
        public double SourceAnimationInitialRadius => TileDiameter / 2;
        public double RelatedAnimationReferenceDiameter => TileDiameter;
        /// <summary>
        /// A fixed scale that does not depend on the icon size.
        /// </summary>
        public double RelatedAnimationScaleDiameter => 1.45;
        public double AlarmTooltipTriggerRadius => TileDiameter;
        public event PropertyChangedEventHandler? PropertyChanged;
        private void OnPropertyChanged([CallerMemberName] string? propertyName = null) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        internal void OpenEditControl() {
            // Tooltips stay off while the popup is open; the Closed handler turns them back on.
            ToolTipService.SetIsEnabled(MainCanvas, false);
            var editControl = new CameraEditControl();
            var editViewModel = new MapItemEditViewModel(_cameraMapItem);
            editViewModel.PropertyChanged += EditViewModel_PropertyChanged;
            editControl.DataContext = editViewModel;
            // The popup is placed relative to this control. It sits 10 px plus half the background
            // circle's height above the marker and is centred by half the edit control's width.
            // StaysOpen false lets an outside click close it, which raises Closed.
            _editMarkerPopup = new Popup {
                AllowsTransparency = true,
                PlacementTarget = this,
                Placement = PlacementMode.Relative,
                VerticalOffset = -10 - BackgroundCircle.ActualHeight / 2,
                HorizontalOffset = -(editControl.Width / 2),
                StaysOpen = false
            };
            _editMarkerPopup.Closed += _editMarkerPopup_Closed;
            _editMarkerPopup.Child = editControl;
            _editMarkerPopup.FlowDirection = LanguageControl.SelectedFlowDirection;
            _editMarkerPopup.IsOpen = true;
            // Added to MainGrid so that the Closed handler and Dispose can remove it again.
            MainGrid.Children.Add(_editMarkerPopup);
            editControl.ParentPopup = _editMarkerPopup;
        }

        private void EditViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e) {
            // When the edit view model reports a change in level visibility, the value is kept for
            // the close step and the item is dimmed while it is hidden.
            if (e.PropertyName == nameof(MapItemEditViewModel.IsVisibleOnCurrentLevel)) {
                var editViewModel = (MapItemEditViewModel)sender!;
                _isVisibleOnCurrentLevel = editViewModel.IsVisibleOnCurrentLevel;
                _cameraMapItem.IsDimmed = !_isVisibleOnCurrentLevel;
            }
        }

        internal void CloseEditControl() {
            if (_editMarkerPopup is not null)
                _editMarkerPopup.IsOpen = false;
        }

        /// <summary>
        /// Starts true, so the item is not deselected on close unless the edit session marked it
        /// hidden.
        /// </summary>
        bool _isVisibleOnCurrentLevel = true;
        /// <summary>
        /// This is an async void event handler, so an exception from the awaited refresh is not
        /// returned to any caller.
        /// </summary>
        private async void _editMarkerPopup_Closed(object? sender, EventArgs e) {
            if (_editMarkerPopup is not null) {
                MainGrid.Children.Remove(_editMarkerPopup);
                _editMarkerPopup.Closed -= _editMarkerPopup_Closed;
                _editMarkerPopup = null;
            }
            ToolTipService.SetIsEnabled(MainCanvas, true);
            // An item left hidden on the current level is deselected before its edit ends.
            if (!_isVisibleOnCurrentLevel)
                _cameraMapItem.Layer.Model.ModelController.DeselectMapItem(_cameraMapItem);
            ((IEditableMapItem)DataContext).EndEdit();
            // Clears any dimming set during the edit session.
            _cameraMapItem.IsDimmed = false;
            await _mapExtentManager.RequestRefreshAsync();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            // A marker created for an item that is already in edit mode opens its popup once
            // loaded.
            if (_cameraMapItem.IsEditMode)
                OpenEditControl();
        }

        private void Dispose(bool disposing) {
            // Repeated calls do nothing, and teardown runs only when disposing is true.
            if (_disposed || !disposing)
                return;
            _disposed = true;
            _viewZoneEditor?.Dispose();
            if (_editMarkerPopup is not null) {
                // Unsubscribing before setting IsOpen to false stops the Closed handler from
                // ending the edit and refreshing the map during disposal.
                _editMarkerPopup.Closed -= _editMarkerPopup_Closed;
                _editMarkerPopup.IsOpen = false;
                MainGrid.Children.Remove(_editMarkerPopup);
                _editMarkerPopup = null;
            }
            _cameraMapItem.PropertyChanged -= CameraMapItemOnPropertyChanged;
            _cameraMapItem = null!;
            _mapExtentManager = null!;
        }
        
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
