/*
 * Displays a microphone map item as a tile whose size comes from the icon's diagonal plus padding.
 * Its tooltip depends on the workspace state and the mute state. The constructor subscribes to the
 * item's PropertyChanged and to the workspace state event, and recomputes size, outlines and
 * tooltip as these change. Dispose removes both subscriptions. OpenEditControl creates an edit
 * popup bound to a MapItemEditViewModel. The popup's Closed handler tears the popup down, ends the
 * item's edit, clears dimming and refreshes the map. The same handler runs whether the popup
 * closes through CloseEditControl or by a click outside it.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.GisMapData.Common.DeviceStates.Microphones;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems.Microphones;
using VideoOS.RemoteClient.GisMapData.resources.ContextMenu;
using VideoOS.RemoteClient.Plugin.GisMap.resources;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.Animations;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;
using Image = System.Windows.Controls.Image;
using Point = System.Windows.Point;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.DeviceMarkers.MicrophoneMarker
{
    internal sealed partial class MicrophoneMarkerContent : UserControl, INotifyPropertyChanged, ISourceAlarmAnimable, IRelatedAlarmNotificable, IAlarmTooltipProvider, IDisposable
    {
        #region Private fields

        private Popup _editMarkerPopup;

        /// <summary>
        /// Used only to request a map refresh after editing ends.
        /// </summary>
        [NotNull] private IThinkGeoMapExtentManager _mapExtentManager;

        [NotNull] private MicrophoneMapItem _microphoneMapItem;

        private double _tileDiameter;

        private double _tilePadding;

        private ImageSource _iconImage;

        /// <summary>
        /// Mirrors the edit view model's IsVisibleOnCurrentLevel. If it is false when the edit
        /// popup closes, the item is deselected.
        /// </summary>
        private bool _isVisibleOnCurrentLevel = true;

        #endregion

        #region Constructor

        public MicrophoneMarkerContent([NotNull] MicrophoneMapItem microphoneMapItem, [NotNull] IThinkGeoMapExtentManager mapExtentManager)
        {
            microphoneMapItem.NullCheck(nameof(microphoneMapItem));
            mapExtentManager.NullCheck(nameof(mapExtentManager));

            InitializeComponent();
            // The item doubles as DataContext, which the Closed handler later casts to
            // IEditableMapItem to end the edit.
            DataContext = _microphoneMapItem = microphoneMapItem;
            _microphoneMapItem.PropertyChanged += MicrophoneMapItemOnPropertyChanged;
            // Goes through the setter, so the tile diameter and outlines are computed for the
            // item's current icon right away.
            IconImage = _microphoneMapItem.IconImage;
            _microphoneMapItem.Model.Workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            _mapExtentManager = mapExtentManager;
        }

        #endregion

        #region Marker Sizes

        public double TileDiameter
        {
            get => _tileDiameter;

            set
            {
                _tileDiameter = value;
                OnPropertyChanged(nameof(TileDiameter));
            }
        }

        /// <summary>
        /// The setter raises no change for TilePadding itself. It recomputes the diameter, which
        /// raises TileDiameter, and then redraws the outlines at the new size.
        /// </summary>
        public double TilePadding
        {
            get => _tilePadding;

            set
            {
                _tilePadding = value;
                CalculateTileDiameter();
                _itemOutlines.DrawItemOutlines(_microphoneMapItem.ItemOutlines, TileDiameter);
            }
        }

        #endregion

        #region Marker Properties

        public ImageSource IconImage
        {
            get => _iconImage;

            set
            {
                _iconImage = value;
                CalculateTileDiameter();
                _itemOutlines.DrawItemOutlines(_microphoneMapItem.ItemOutlines, TileDiameter);
                OnPropertyChanged(nameof(IconImage));
            }
        }

        /// <summary>
        /// Rebuilt on each read. Change notifications for it are raised on workspace state changes
        /// and on the item's State and IsDisabled changes.
        /// </summary>
        public string Tooltip => GetTooltipText(_microphoneMapItem.Model.Workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup);

        /// <summary>
        /// Becomes true only in the Unmuted state. It is re-announced on State and IsDisabled
        /// changes.
        /// </summary>
        public bool IsMicrophoneUnmuted => _microphoneMapItem.State == MicrophoneState.Unmuted;

        #endregion

        #region Event handlers

        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            OnPropertyChanged(nameof(Tooltip));
        }

        private void MicrophoneMapItemOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(MicrophoneMapItem.IconImage):
                    IconImage = _microphoneMapItem.IconImage;
                    CalculateTileDiameter();
                    _itemOutlines.DrawItemOutlines(_microphoneMapItem.ItemOutlines, TileDiameter);
                    break;

                case nameof(MicrophoneMapItem.State):
                    OnPropertyChanged(nameof(IsMicrophoneUnmuted));
                    OnPropertyChanged(nameof(Tooltip));
                    break;

                // Disabling switches the tooltip to the plain name, so both dependent properties
                // are re-announced.
                case nameof(MicrophoneMapItem.IsDisabled):
                    OnPropertyChanged(nameof(IsMicrophoneUnmuted));
                    OnPropertyChanged(nameof(Tooltip));
                    break;

                case nameof(MicrophoneMapItem.ItemOutlines):
                    _itemOutlines.DrawItemOutlines(_microphoneMapItem.ItemOutlines, TileDiameter);
                    break;
            }
        }

        #endregion

        #region Private methods

        private void CalculateTileDiameter()
        {
            // With no icon, the diameter keeps its previous value and the alarm animation sizes
            // are not re-announced.
            if (_microphoneMapItem.IconImage == null)
            {
                return;
            }

            var width = _microphoneMapItem.IconImage.Width;
            var height = _microphoneMapItem.IconImage.Height;
            // The diagonal of the icon plus padding on both sides. For a 30x40 icon with padding
            // 5: sqrt(900+1600)=50, plus 10, gives 60.
            TileDiameter = Math.Sqrt(Math.Pow(width, 2) + Math.Pow(height, 2)) + TilePadding * 2;
            OnPropertyChanged(nameof(SourceAnimationInitialRadius));
            OnPropertyChanged(nameof(RelatedAnimationReferenceDiameter));
        }

        private string GetTooltipText(bool isInSetupMode)
        {
            // In setup mode, without live access, or when disabled, the tooltip is just the
            // microphone name. Otherwise it is the mute string while unmuted and the unmute string
            // in any other state.
            if (isInSetupMode || !_microphoneMapItem.Microphone.MicrophoneAccess.Live || _microphoneMapItem.IsDisabled)
            {
                return _microphoneMapItem.MicrophoneName;
            }

            return _microphoneMapItem.State == MicrophoneState.Unmuted ?
                Strings.MicrophoneMapItemTooltip_mute :
                Strings.MicrophoneMapItemTooltip_unmute;
        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Edit mode

        internal void OpenEditControl()
        {
            // Marker tooltips are turned off while the editor is open and turned back on in the
            // Closed handler.
            ToolTipService.SetIsEnabled(MainCanvas, false);
            MicrophoneEditControl editControl = new MicrophoneEditControl();
            MapItemEditViewModel editViewModel = new MapItemEditViewModel(_microphoneMapItem);
            editViewModel.PropertyChanged += EditViewModel_PropertyChanged;
            editControl.DataContext = editViewModel;
            // Relative placement offsets from the marker's top-left corner. A background circle 40
            // high gives a vertical offset of -30, and an editor 300 wide shifts it 150 to the
            // left. With StaysOpen false, a click outside closes the popup, which also ends the
            // edit.
            _editMarkerPopup = new Popup
            {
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

            // The popup stays a child of MainGrid until the Closed handler or Dispose removes it.
            MainGrid.Children.Add(_editMarkerPopup);
            editControl.ParentPopup = _editMarkerPopup;
        }

        private void EditViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(MapItemEditViewModel.IsVisibleOnCurrentLevel))
            {
                MapItemEditViewModel viewModel = (MapItemEditViewModel)sender;
                _isVisibleOnCurrentLevel = viewModel.IsVisibleOnCurrentLevel;
                // While editing, an item marked not visible on the current level is shown dimmed.
                _microphoneMapItem.IsDimmed = !_isVisibleOnCurrentLevel;
            }
        }

        internal void CloseEditControl()
        {
            // No-op if no popup is open. Closing fires the Closed handler, which does the cleanup.
            if (_editMarkerPopup != null)
            {
                _editMarkerPopup.IsOpen = false;
            }
        }

        /// <summary>
        /// The handler is async void so it can await the map refresh after all synchronous cleanup
        /// is done.
        /// </summary>
        private async void _editMarkerPopup_Closed(object sender, EventArgs e)
        {
            // The null check keeps a second Closed call from removing or unsubscribing twice,
            // though the remaining steps still run.
            if (_editMarkerPopup != null)
            {
                MainGrid.Children.Remove(_editMarkerPopup);
                _editMarkerPopup.Closed -= _editMarkerPopup_Closed;
                _editMarkerPopup = null;
            }

            ToolTipService.SetIsEnabled(MainCanvas, true);
            if (!_isVisibleOnCurrentLevel)
            {
                // An item hidden on this level is deselected once editing ends.
                _microphoneMapItem.Layer.Model.ModelController.DeselectMapItem(_microphoneMapItem);
            }

            ((IEditableMapItem)DataContext).EndEdit();
            // Dimming only applies while editing, so it is cleared whatever the final visibility
            // choice.
            _microphoneMapItem.IsDimmed = false;
            await _mapExtentManager.RequestRefreshAsync();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // If the item is already in edit mode when this content loads, the editor is reopened.
            if (_microphoneMapItem.IsEditMode)
            {
                OpenEditControl();
            }
        }

        #endregion

        #region IDispose implementation

        #region Private fields

        private bool _disposed;

        #endregion

        private void Dispose(bool disposing)
        {
            // Calling it again does nothing, and the method returns at once when disposing is
            // false.
            if (_disposed || !disposing)
            {
                return;
            }

            _disposed = true;
            if (_editMarkerPopup != null)
            {
                // Unsubscribing before closing stops the Closed handler from running here, so no
                // EndEdit or map refresh happens on dispose.
                _editMarkerPopup.Closed -= _editMarkerPopup_Closed;
                _editMarkerPopup.IsOpen = false;
                MainGrid.Children.Remove(_editMarkerPopup);
                _editMarkerPopup = null;
            }
            _microphoneMapItem.PropertyChanged -= MicrophoneMapItemOnPropertyChanged;
            _microphoneMapItem.Model.Workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
            _microphoneMapItem = null;
            _mapExtentManager = null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Implementation of Alarm Animable and Tooltip providing interfaces

        /// <summary>
        /// Half the tile diameter. CalculateTileDiameter re-announces it whenever the diameter is
        /// recomputed.
        /// </summary>
        public double SourceAnimationInitialRadius => TileDiameter / 2;

        public double RelatedAnimationReferenceDiameter => TileDiameter;

        /// <summary>
        /// A fixed factor for the related-alarm animation, independent of the tile size.
        /// </summary>
        public double RelatedAnimationScaleDiameter => 1.45;

        public double AlarmTooltipTriggerRadius => TileDiameter;

        #endregion
    }
}
