/*
 * Provides the visual content of a link marker, with its LinkMapItem as DataContext. On hover, it
 * shows a link cursor outside setup mode and an arrow in setup mode. OpenEditControl builds a
 * popup holding a LinkEditControl, anchors it to MarkerCanvas and adds it to MainCanvas. Closing
 * the popup, either through CloseEditControl or by clicking outside it, runs the Closed handler,
 * which removes and unsubscribes the popup and calls EndEdit on the item. The mouse-enter and
 * close handlers cast DataContext, so both expect the item constructor to have been used.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.LinkMarker
{
    /// <summary>
    /// Interaction logic for LinkMarkerContent.xaml
    /// </summary>
    public partial class LinkMarkerContent : INotifyPropertyChanged
    {
        /// <summary>
        /// The currently open editor popup, or null when no editor is open.
        /// </summary>
        private Popup _editMarkerPopup;

        public LinkMarkerContent()
        {
            InitializeComponent();
        }

        public LinkMarkerContent(LinkMapItem linkMapItem)
        {
            InitializeComponent();
            DataContext = linkMapItem;
        }

        private void LinkMarkerContent_OnMouseEnter(object sender, MouseEventArgs e)
        {
            if (!((LinkMapItem) DataContext).Layer.Model.ModelController.IsApplicationInSetupMode)
            {
                Cursor = CursorHelper.GetLinkClickCursor();
            }
            else
            {
                Cursor = Cursors.Arrow;
            }
        }
        
        public void OpenEditControl()
        {
            _editMarkerPopup = new Popup();
            _editMarkerPopup.AllowsTransparency = true;
            _editMarkerPopup.PlacementTarget = MarkerCanvas;
            _editMarkerPopup.Placement = PlacementMode.Relative;
            
            // With StaysOpen false, a click outside closes the popup, which ends the edit through
            // the Closed handler.
            _editMarkerPopup.StaysOpen = false;
            
            _editMarkerPopup.Child = new LinkEditControl();
            _editMarkerPopup.Closed += _editMarkerPopup_Closed;
            _editMarkerPopup.IsOpen = true;
            
            MainCanvas.Children.Add(_editMarkerPopup);
        }

        public void CloseEditControl()
        {
            // With no editor open this is a no-op; the cleanup itself happens in the Closed
            // handler.
            if (_editMarkerPopup != null)
            {
                _editMarkerPopup.IsOpen = false;
            }
        }

        public new event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void _editMarkerPopup_Closed(object sender, System.EventArgs e)
        {
            // Unsubscribing and clearing the field lets a later OpenEditControl start with a fresh
            // popup.
            if (_editMarkerPopup != null)
            {
                MainCanvas.Children.Remove(_editMarkerPopup);
                _editMarkerPopup.Closed -= _editMarkerPopup_Closed;
                _editMarkerPopup = null;
            }
            
            ((IEditableMapItem)DataContext).EndEdit();
        }
    }
}
