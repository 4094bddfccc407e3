/*
 * Visual for a legacy link marker, with the LegacyLinkMapItem as its DataContext. OpenEditControl
 * builds a popup holding a LegacyLinkEditControl and adds it to MainCanvas. Every close, whether
 * from CloseEditControl or a click outside, goes through the Closed handler. That handler removes
 * the popup, drops the reference and ends the item's edit. The mouse-enter handler shows a link
 * cursor only outside setup mode, where a click navigates.
 */
namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.LegacyLinkMarker
{
    public partial class LegacyLinkMarkerContent : System.Windows.Controls.UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        private System.Windows.Controls.Primitives.Popup _editMarkerPopup;
        public LegacyLinkMarkerContent()
        {
            InitializeComponent();
        }
        public LegacyLinkMarkerContent(GisMapData.MapItems.LegacyLinkMapItem legacyLinkMapItem)
        {
            InitializeComponent();
            DataContext = legacyLinkMapItem;
        }
        public void OpenEditControl()
        {
            _editMarkerPopup = new System.Windows.Controls.Primitives.Popup();
            _editMarkerPopup.AllowsTransparency = true;
            _editMarkerPopup.PlacementTarget = MarkerCanvas;
            _editMarkerPopup.Placement = System.Windows.Controls.Primitives.PlacementMode.Relative;
            // StaysOpen false closes the popup on a click outside it, which also reaches the
            // Closed handler and so ends the edit.
            _editMarkerPopup.StaysOpen = false;
            _editMarkerPopup.Child = new LegacyLinkEditControl();
            _editMarkerPopup.Closed += _editMarkerPopup_Closed;
            _editMarkerPopup.IsOpen = true;
            // Added as a child of MainCanvas, the popup sits in this control's tree. Its edit
            // control can then inherit the LegacyLinkMapItem DataContext that
            // LegacyLinkEditControl's selection handler checks for.
            MainCanvas.Children.Add(_editMarkerPopup);
        }
        /// <summary>
        /// Only sets IsOpen false; the cleanup and EndEdit happen in the Closed handler.
        /// </summary>
        public void CloseEditControl()
        {
            if (_editMarkerPopup != null)
            {
                _editMarkerPopup.IsOpen = false;
            }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName()] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        private void LegacyLinkMarkerContent_OnMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (!((GisMapData.MapItems.LegacyLinkMapItem)DataContext).Layer.Model.ModelController.IsApplicationInSetupMode)
            {
                Cursor = VideoOS.RemoteClient.Plugin.GisMap.Utils.CursorHelper.GetLinkClickCursor();
                return;
            }
            Cursor = System.Windows.Input.Cursors.Arrow;
        }
        /// <summary>
        /// Unhooks and clears the popup so the next OpenEditControl starts fresh. EndEdit is called
        /// even when no popup reference remains.
        /// </summary>
        private void _editMarkerPopup_Closed(object sender, System.EventArgs e)
        {
            if (_editMarkerPopup != null)
            {
                MainCanvas.Children.Remove(_editMarkerPopup);
                _editMarkerPopup.Closed -= _editMarkerPopup_Closed;
                _editMarkerPopup = null;
            }
            ((GisMapData.Interfaces.IEditableMapItem)DataContext).EndEdit();
        }
    }
}
