/*
 * Provides the visual content of a location marker, with its LocationMapItem as DataContext. On
 * hover, it shows a location cursor outside setup mode and an arrow in setup mode. When navigated
 * to, it plays an arrival animation. OpenEditControl hosts a new LocationEditControl in a popup
 * and passes it the view model and map extent manager. When the popup closes, the Closed handler
 * removes and unsubscribes the popup, closes the edit control and calls EndEdit on the item. The
 * view model is required and checked at construction.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.Plugin.GisMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.LocationMarker
{
    /// <summary>
    /// Interaction logic for LocationMarkerContent.xaml
    /// </summary>
    public partial class LocationMarkerContent : INotifyPropertyChanged
    {
        /// <summary>
        /// The currently open editor popup, or null when no editor is open.
        /// </summary>
        private Popup _editMarkerPopup;
        /// <summary>
        /// Passed to each new edit control, and cleared from it before the popup closes.
        /// </summary>
        private IMapExtentManager _mapExtentManager;
        private readonly IGisMapViewModel _viewModel;

        public LocationMarkerContent()
        {
            InitializeComponent();
        }

        public LocationMarkerContent(
            LocationMapItem locationMapItem,
            IMapExtentManager mapExtentManager,
            [NotNull] IGisMapViewModel viewModel)
        {
            // The check comes before InitializeComponent, so nothing is built when the view model
            // is missing.
            if (viewModel == null)
            {
                throw new ArgumentNullException(nameof(viewModel));
            }
            
            InitializeComponent();
            DataContext = locationMapItem;
            _mapExtentManager = mapExtentManager;
            _viewModel = viewModel;
        }

        private void LocationMarkerContent_OnMouseEnter(object sender, MouseEventArgs e)
        {
            if (!((LocationMapItem) DataContext).Layer.Model.ModelController.IsApplicationInSetupMode)
            {
                Cursor = CursorHelper.GetLocationClickCursor();
            }
            else
            {
                Cursor = Cursors.Arrow;
            }
        }

        internal void OnNavigatedTo()
        {
            // FindResource looks up the key starting at PinPath and walking outward; the resource
            // found is expected to be a Storyboard.
            var arriveStoryBoard =  PinPath.FindResource("ArriveStoryboard") as Storyboard;
            arriveStoryBoard.Begin();
        }

        public void OpenEditControl()
        {
            _editMarkerPopup = new Popup();
            _editMarkerPopup.AllowsTransparency = true;
            
            _editMarkerPopup.PlacementTarget = MarkerCanvas;
            // With RelativePoint, the popup's top-left corner is placed relative to MarkerCanvas's
            // top-left corner, so these offsets put it at (-88, 42) in MarkerCanvas coordinates.
            _editMarkerPopup.Placement = PlacementMode.RelativePoint;
            
            _editMarkerPopup.HorizontalOffset = -88;
            _editMarkerPopup.VerticalOffset = 42;
            

            _editMarkerPopup.StaysOpen = false;

            // Each open creates a new edit control, so no editor state carries over between edits.
            _editMarkerPopup.Child = new LocationEditControl(_viewModel) { MapExtentManager = _mapExtentManager };
            _editMarkerPopup.Closed += _editMarkerPopup_Closed;
            // The popup is added to MainCanvas before it is opened.
            MainCanvas.Children.Add(_editMarkerPopup);
            _editMarkerPopup.IsOpen = true;
        }

        public void CloseEditControl()
        {
            // The extent manager is unset on the edit control before closing, so it is already
            // cleared when the Closed handler calls Close on that control.
            if (_editMarkerPopup != null)
            {
                ((LocationEditControl)_editMarkerPopup.Child).MapExtentManager = null;
                _editMarkerPopup.IsOpen = false;
            }
        }

        public new event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void _editMarkerPopup_Closed(object sender, EventArgs e)
        {
            // The Closed handler also runs for outside-click closes, since StaysOpen is false.
            // Clearing the field afterward makes a repeated close skip this block.
            if (_editMarkerPopup != null)
            {
                MainCanvas.Children.Remove(_editMarkerPopup);
                _editMarkerPopup.Closed -= _editMarkerPopup_Closed;
                ((LocationEditControl)_editMarkerPopup.Child).Close();
                _editMarkerPopup = null;

            }
            ((IEditableMapItem)DataContext).EndEdit();
        }
    }
}
