/*
 * Draws an output map item as a round tile sized from the item's icon. It exposes that size to
 * alarm animations and tooltips, and provides an IsOutputActivated flag for bindings. It tracks
 * the map item and the workspace controller. Icon and outline changes recompute the tile and
 * redraw outlines; state, disabled and workspace-mode changes refresh IsOutputActivated and
 * Tooltip. OpenEditControl shows an OutputEditControl in a popup whose Closed handler ends the
 * edit and refreshes the map. Dispose closes any open popup without running that handler and
 * detaches every subscription.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.GisMapData.MapItems.Microphones;
using VideoOS.RemoteClient.GisMapData.MapItems.Outputs;
using VideoOS.RemoteClient.GisMapData.Common.DeviceStates.Outputs;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.Animations;
using VideoOS.RemoteClient.GisMapData.resources.ContextMenu;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.resources;
using VideoOS.RemoteClient.GisMapData.Controllers;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.DeviceMarkers.OutputMarker
{
    /// <summary>
    /// Interaction logic for OutputMarkerContent.xaml
    /// </summary>
    internal sealed partial class OutputMarkerContent : ISourceAlarmAnimable, IRelatedAlarmNotificable, INotifyPropertyChanged, IAlarmTooltipProvider, IDisposable
    {
        /// <inheritdoc />
        public double SourceAnimationInitialRadius => TileDiameter / 2;

        /// <inheritdoc />
        public double RelatedAnimationReferenceDiameter => TileDiameter;

        /// <inheritdoc />
        public double RelatedAnimationScaleDiameter => 1.45;

        /// <inheritdoc />
        public double AlarmTooltipTriggerRadius => TileDiameter;

        /// <summary>
        /// Set only while an edit popup exists; the Closed handler or Dispose clears it.
        /// </summary>
        [CanBeNull]
        private Popup _editMarkerPopup;
        [NotNull]
        private IThinkGeoMapExtentManager _mapExtentManager;
        [NotNull]
        private OutputMapItem _outputMapItem;
        /// <summary>
        /// Stays 0 until CalculateTileDiameter sees a non-null icon on the map item.
        /// </summary>
        private double _tileDiameter;
        private double _tilePadding;
        private ImageSource _iconImage;
        
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Diameter of the tile.
        /// </summary>
        public double TileDiameter
        {
            get => _tileDiameter;
            set
            {
                _tileDiameter = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Distance between center point of BackgroundCircle and IconImage.
        /// </summary>
        public double TilePadding
        {
            get => _tilePadding;
            set
            {
                _tilePadding = value;
                CalculateTileDiameter();
                // Redrawn after the recalculation so the outlines match the new diameter.
                _itemOutlines.DrawItemOutlines(_outputMapItem.ItemOutlines, TileDiameter);
            }
        }

        /// <summary>
        /// IconImage for the specific output.
        /// </summary>
        public ImageSource IconImage
        {
            get => _iconImage;
            set
            {
                _iconImage = value;
                // The diameter comes from the map item's IconImage, not from the value just
                // stored.
                CalculateTileDiameter();
                _itemOutlines.DrawItemOutlines(_outputMapItem.ItemOutlines, TileDiameter);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Recomputed on every read; bindings refresh it only when a Tooltip change is raised.
        /// </summary>
        public string Tooltip =>
            GetTooltipText(_outputMapItem.Model.Workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup);

        /// <summary>
        /// True only while the item's State is Active. Changes are raised when the item reports
        /// State or IsDisabled.
        /// </summary>
        public bool IsOutputActivated => _outputMapItem.State == OutputState.Active;

        /// <summary>
        /// Initializes new instance.
        /// </summary>
        /// <param name="outputMapItem">The <see cref="OutputMapItem"/> that represents the output.</param>
        /// <param name="mapExtentManager">The <see cref="IThinkGeoMapExtentManager"/> to use with this instance.</param>
        public OutputMarkerContent(
            [NotNull] OutputMapItem outputMapItem,
            [NotNull] IThinkGeoMapExtentManager mapExtentManager)
        {
            outputMapItem.NullCheck();
            mapExtentManager.NullCheck();
            // InitializeComponent must precede the IconImage assignment, whose setter draws
            // through _itemOutlines.
            InitializeComponent();
            // The field has to be set before IconImage is assigned, because the setter reads the
            // map item.
            DataContext = _outputMapItem = outputMapItem;
            _outputMapItem.PropertyChanged += OutputMapItemOnPropertyChanged;
            IconImage = outputMapItem.IconImage;
            outputMapItem.Model.Workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            _mapExtentManager = mapExtentManager;
        }

        /// <summary>
        /// Setup mode changes the tooltip text, so every workspace state change raises a Tooltip
        /// change.
        /// </summary>
        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            OnPropertyChanged("Tooltip");
        }

        private void OutputMapItemOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IconImage")
            {
                // The setter already recomputes the diameter and redraws; the next two calls
                // repeat it with the same inputs.
                IconImage = _outputMapItem.IconImage;
                CalculateTileDiameter();
                _itemOutlines.DrawItemOutlines(_outputMapItem.ItemOutlines, TileDiameter);
            }
            if (e.PropertyName == "State")
            {
                OnPropertyChanged("IsOutputActivated");
                OnPropertyChanged("Tooltip");
            }
            // A disabled item's tooltip falls back to the plain name, so IsDisabled refreshes the
            // same two values as State.
            if (e.PropertyName == "IsDisabled")
            {
                OnPropertyChanged("IsOutputActivated");
                OnPropertyChanged("Tooltip");
            }
            if (e.PropertyName == "ItemOutlines")
            {
                _itemOutlines.DrawItemOutlines(_outputMapItem.ItemOutlines, TileDiameter);
            }
        }

        /// <summary>
        /// Tile diameter is the icon diagonal plus padding on both sides. For a 24 by 32 icon and
        /// padding 5, sqrt(576 + 1024) = 40, and adding 10 gives 50, so
        /// SourceAnimationInitialRadius becomes 25. With no icon the method returns and the
        /// diameter stays.
        /// </summary>
        private void CalculateTileDiameter()
        {
            if (_outputMapItem.IconImage == null)
            {
                // output not yet initialized
                return;
            }
            var a = _outputMapItem.IconImage.Width;
            var b = _outputMapItem.IconImage.Height;

            // Calculate diagonal
            TileDiameter = Math.Sqrt(Math.Pow(a, 2) + Math.Pow(b, 2)) + TilePadding * 2;
            
            // Dependencies
            OnPropertyChanged(nameof(SourceAnimationInitialRadius));
            OnPropertyChanged(nameof(RelatedAnimationReferenceDiameter));
        }
        
        /// <summary>
        /// Setup mode or a disabled item shows just the name. Any state other than Active shows the
        /// activate text followed by the name in ´ marks, and Active gives an empty string.
        /// </summary>
        private string GetTooltipText(bool isInSetupMode)
        {
            if (isInSetupMode || _outputMapItem.IsDisabled)
            {
                return _outputMapItem.OutputName;
            }
            if (_outputMapItem.State != OutputState.Active)
            {
                return Strings.OutputMapItemTooltip_activate + " ´" + _outputMapItem.OutputName + "´";
            }
            return "";
        }

        private bool _isVisibleOnCurrentLevel = true;

        [NotifyPropertyChangedInvocator]
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        internal void OpenEditControl()
        {
            // Tooltips on MainCanvas stay off while the popup is open; the Closed handler turns
            // them back on.
            ToolTipService.SetIsEnabled(MainCanvas, false);
            var outputEditControl = new OutputEditControl();
            var editViewModel = new MapItemEditViewModel(_outputMapItem);
            editViewModel.PropertyChanged += EditViewModel_PropertyChanged;
            outputEditControl.DataContext = editViewModel;

            // StaysOpen false lets an outside click close the popup and run the Closed handler.
            // With a BackgroundCircle 50 high and an edit control 200 wide, the offsets are -35
            // vertically and -100 horizontally from this control's top-left corner.
            _editMarkerPopup = new Popup
            {
                AllowsTransparency = true,
                PlacementTarget = this,
                Placement = PlacementMode.Relative,
                VerticalOffset = -10 - (BackgroundCircle.ActualHeight / 2),
                HorizontalOffset = -(outputEditControl.Width / 2),
                StaysOpen = false
            };
            _editMarkerPopup.Closed += _editMarkerPopup_Closed;

            _editMarkerPopup.Child = outputEditControl;
            _editMarkerPopup.FlowDirection = LanguageControl.SelectedFlowDirection;
            _editMarkerPopup.IsOpen = true;
            MainGrid.Children.Add(_editMarkerPopup);
            outputEditControl.ParentPopup = _editMarkerPopup;
        }

        /// <summary>
        /// Dims the item while it is marked as not visible on the current level, and keeps the flag
        /// for the Closed handler.
        /// </summary>
        private void EditViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsVisibleOnCurrentLevel")
            {
                var vm = (MapItemEditViewModel) sender;
                _isVisibleOnCurrentLevel = vm.IsVisibleOnCurrentLevel;
                _outputMapItem.IsDimmed = !_isVisibleOnCurrentLevel;
            }
        }

        /// <summary>
        /// Only closes the popup; cleanup and the end of the edit happen in the Closed handler.
        /// Does nothing without a popup.
        /// </summary>
        internal void CloseEditControl()
        {
            if (_editMarkerPopup != null)
            {
                _editMarkerPopup.IsOpen = false;
            }
        }

        private async void _editMarkerPopup_Closed(object sender, EventArgs e)
        {
            // Clearing the field lets the next OpenEditControl build a fresh popup and turns
            // CloseEditControl into a no-op.
            if (_editMarkerPopup != null)
            {
                MainGrid.Children.Remove(_editMarkerPopup);
                _editMarkerPopup.Closed -= _editMarkerPopup_Closed;
                _editMarkerPopup = null;
            }
            
            ToolTipService.SetIsEnabled(MainCanvas, true);

            if (!_isVisibleOnCurrentLevel)
            {
                // needs to be deselected, very tuned code!
                _outputMapItem.Layer.Model.ModelController.DeselectMapItem(_outputMapItem);
            }

            ((IEditableMapItem) DataContext).EndEdit();
            // The edit-time dimming is removed whatever the level choice was, then the map is
            // asked to refresh.
            _outputMapItem.IsDimmed = false;
            await _mapExtentManager.RequestRefreshAsync();
        }

        /// <summary>
        /// Opens the popup for content loaded while its map item is already in edit mode.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (_outputMapItem.IsEditMode)
            {
                OpenEditControl();
            }
        }

        #region IDisposable

        private bool _disposed;

        /// <summary>
        /// Runs once; repeated calls, and calls with disposing false, return immediately.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed || (!disposing))
            {
                return;
            }

            _disposed = true;

            // The Closed handler is detached before IsOpen is set false. Closing here therefore
            // skips the deselect, EndEdit and refresh that a normal close runs.
            if (_editMarkerPopup != null)
            {
                _editMarkerPopup.Closed -= _editMarkerPopup_Closed;
                _editMarkerPopup.IsOpen = false;
                MainGrid.Children.Remove(_editMarkerPopup);
                _editMarkerPopup = null;
            }

            // Detaching these handlers stops the map item and the workspace controller from
            // calling into this control after disposal.
            _outputMapItem.PropertyChanged -= OutputMapItemOnPropertyChanged;
            _outputMapItem.Model.Workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;

            _outputMapItem = null;
            _mapExtentManager = null;
        }

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
