/*
 * Shows an input device on the map as a user control bound to its InputMapItem. It copies the
 * item's icon and works out a tile diameter from the icon size plus padding. That diameter feeds
 * the alarm animation and tooltip radius properties and the drawing of item outlines, and it is
 * recomputed whenever the icon, padding or outlines change. An edit popup opens when the control
 * loads if the item is in edit mode. Closing the popup ends the edit, clears dimming, deselects
 * the item if it was hidden on the current level, and asks the map to refresh. Dispose removes the
 * popup and unhooks the item's events.
 */
#nullable disable

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.GisMapData.MapItems.Inputs;
using VideoOS.RemoteClient.GisMapData.resources.ContextMenu;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.Animations;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.DeviceMarkers.InputMarker
{
    /// <summary>
    /// Interaction logic for InputMarkerContent.xaml
    /// </summary>
    internal sealed partial class InputMarkerContent : UserControl, System.ComponentModel.INotifyPropertyChanged, ISourceAlarmAnimable, IRelatedAlarmNotificable, IAlarmTooltipProvider, System.IDisposable
    {
        /// <summary>
        /// Holds the edit popup only while it is open; it is null at all other times.
        /// </summary>
        private Popup _editMarkerPopup;
        [NotNull]
        private IThinkGeoMapExtentManager _mapExtentManager;
        [NotNull]
        private InputMapItem _inputMapItem;
        private double _tileDiameter;
        private double _tilePadding;
        private ImageSource _iconImage;
        private bool _disposed;
        /// <summary>
        /// Both animation values follow TileDiameter, so CalculateTileDiameter raises change
        /// notifications for them.
        /// </summary>
        public double SourceAnimationInitialRadius => TileDiameter / 2;
        public double RelatedAnimationReferenceDiameter => TileDiameter;
        public double RelatedAnimationScaleDiameter => 1.45;
        public double AlarmTooltipTriggerRadius => TileDiameter;
        /// <summary>
        /// Order matters: InitializeComponent creates the outline element that the IconImage setter
        /// draws into. The map item is stored first because that setter reads it.
        /// </summary>
        public InputMarkerContent([NotNull] InputMapItem inputMapItem, [NotNull] IThinkGeoMapExtentManager mapExtentManager)
        {
            inputMapItem.NullCheck(nameof(inputMapItem));
            mapExtentManager.NullCheck(nameof(mapExtentManager));

            InitializeComponent();
            DataContext = _inputMapItem = inputMapItem;
            _inputMapItem.PropertyChanged += InputMapItemOnPropertyChanged;
            IconImage = inputMapItem.IconImage;
            _mapExtentManager = mapExtentManager;
        }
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
        /// Setting this raises no change notification of its own. It recomputes the diameter and
        /// redraws the outlines with the new padding.
        /// </summary>
        public double TilePadding
        {
            get => _tilePadding;
            set
            {
                _tilePadding = value;
                CalculateTileDiameter();
                _itemOutlines.DrawItemOutlines(_inputMapItem.ItemOutlines, TileDiameter);
            }
        }
        public ImageSource IconImage
        {
            get => _iconImage;
            set
            {
                _iconImage = value;
                // The diameter is computed from the map item's icon, not from the value assigned
                // here.
                CalculateTileDiameter();
                _itemOutlines.DrawItemOutlines(_inputMapItem.ItemOutlines, TileDiameter);
                OnPropertyChanged(nameof(IconImage));
            }
        }
        /// <summary>
        /// Keeps the control in step with the item: a new icon recomputes the size, and new outline
        /// data is redrawn at the current diameter.
        /// </summary>
        private void InputMapItemOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IconImage))
            {
                IconImage = _inputMapItem.IconImage;
                CalculateTileDiameter();
                _itemOutlines.DrawItemOutlines(_inputMapItem.ItemOutlines, TileDiameter);
            }
            if (e.PropertyName == nameof(DeviceMapItem.ItemOutlines))
            {
                _itemOutlines.DrawItemOutlines(_inputMapItem.ItemOutlines, TileDiameter);
            }
        }
        /// <summary>
        /// Leaves the diameter unchanged while the item has no icon. Example: a 30×40 icon with
        /// padding 5 gives sqrt(900+1600) = 50, plus 10, so a diameter of 60.
        /// </summary>
        private void CalculateTileDiameter()
        {
            if (_inputMapItem.IconImage == null) return;
            var iconWidth = _inputMapItem.IconImage.Width;
            var iconHeight = _inputMapItem.IconImage.Height;
            TileDiameter = System.Math.Sqrt(System.Math.Pow(iconWidth, 2) + System.Math.Pow(iconHeight, 2)) + (TilePadding * 2);

            OnPropertyChanged(nameof(SourceAnimationInitialRadius));
            OnPropertyChanged(nameof(RelatedAnimationReferenceDiameter));
        }
        /// <summary>
        /// Tracks the edit view model's value so the close handler knows whether to deselect the
        /// item.
        /// </summary>
        private bool _isVisibleOnCurrentLevel = true;

        #region INotifyPropertyChanged
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion INotifyPropertyChanged
        #region EditViewMethods
        /// <summary>
        /// Tooltips on the canvas are turned off while editing and turned back on in the close
        /// handler. The popup sits relative to this control: it is shifted up by 10 plus half the
        /// background circle's height, and left by half the edit control's width. Because StaysOpen
        /// is false, a click elsewhere closes it and runs the same cleanup.
        /// </summary>
        internal void OpenEditControl()
        {
            ToolTipService.SetIsEnabled(MainCanvas, false);
            var editControl = new InputEditControl();
            var viewModel = new MapItemEditViewModel(_inputMapItem);
            viewModel.PropertyChanged += EditViewModel_PropertyChanged;
            editControl.DataContext = viewModel;
            _editMarkerPopup = new Popup
            {
                AllowsTransparency = true,
                PlacementTarget = this,
                Placement = PlacementMode.Relative,
                VerticalOffset = (-10 - BackgroundCircle.ActualHeight / 2),
                HorizontalOffset = -(editControl.Width / 2),
                StaysOpen = false
            };
            _editMarkerPopup.Closed += _editMarkerPopup_Closed;
            _editMarkerPopup.Child = editControl;
            _editMarkerPopup.FlowDirection = LanguageControl.SelectedFlowDirection;
            _editMarkerPopup.IsOpen = true;
            MainGrid.Children.Add(_editMarkerPopup);
            editControl.ParentPopup = _editMarkerPopup;
        }
        /// <summary>
        /// Dims the item on the map while the editor marks it as not visible on the current level.
        /// </summary>
        private void EditViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(MapItemEditViewModel.IsVisibleOnCurrentLevel))
            {
                var viewModel = (MapItemEditViewModel)sender;
                _isVisibleOnCurrentLevel = viewModel.IsVisibleOnCurrentLevel;
                _inputMapItem.IsDimmed = !_isVisibleOnCurrentLevel;
            }
        }
        internal void CloseEditControl()
        {
            if (_editMarkerPopup != null)
                _editMarkerPopup.IsOpen = false;
        }
        /// <summary>
        /// Cleanup order: detach the popup, restore tooltips, deselect a hidden item, end the edit,
        /// clear dimming, then refresh the map asynchronously.
        /// </summary>
        private async void _editMarkerPopup_Closed(object sender, System.EventArgs e)
        {
            if (_editMarkerPopup != null)
            {
                MainGrid.Children.Remove(_editMarkerPopup);
                _editMarkerPopup.Closed -= _editMarkerPopup_Closed;
                _editMarkerPopup = null;
            }
            ToolTipService.SetIsEnabled(MainCanvas, true);

            if (!_isVisibleOnCurrentLevel)
            {
                _inputMapItem.Layer.Model.ModelController.DeselectMapItem(_inputMapItem);
            }
            ((IEditableMapItem)DataContext).EndEdit();
            _inputMapItem.IsDimmed = false;
            await _mapExtentManager.RequestRefreshAsync();
        }

        #endregion EditViewMethods
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (_inputMapItem.IsEditMode)
            {
                OpenEditControl();
            }
        }

        #region Dispose
        /// <summary>
        /// Runs only once. Closed is unhooked before the popup is closed, so closing it here does
        /// not run the close handler's edit and refresh steps.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed || !disposing) return;
            _disposed = true;
            if (_editMarkerPopup != null)
            {
                _editMarkerPopup.Closed -= _editMarkerPopup_Closed;
                _editMarkerPopup.IsOpen = false;
                MainGrid.Children.Remove(_editMarkerPopup);
                _editMarkerPopup = null;
            }
            //unsubscribe events
            _inputMapItem.PropertyChanged -= InputMapItemOnPropertyChanged;
            //set all fields to null
            _inputMapItem = null;
            _mapExtentManager = null;
        }
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        #endregion Dispose
    }
}
