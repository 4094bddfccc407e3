using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.Common;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.LinkMarker
{
    /// <summary>
    /// Interaction logic for LinkEditControl.xaml
    /// </summary>
    public partial class LinkEditControl
    {
        public LinkEditControl()
        {
            InitializeComponent();
            FlowDirection = LanguageControl.SelectedFlowDirection;
        }

        /// <summary>
        /// Handles the press so clicks inside the popup don't bubble to the marker or map beneath.
        /// </summary>
        private void UIElement_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        
        /// <summary>
        /// Any left-button release on the canvas closes an open color picker popup.
        /// </summary>
        private void Canvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ColorPickerControl.ClosePopupIfOpen();
            e.Handled = true;
        }
        
        private void UserControl_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Disable right click menu for control
            e.Handled = true;
        }

        private void UserControl_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Disable mouse scroll wheel from going to the map, this prevents the view from scrolling out/in
            e.Handled = true;
        }
        
        private void UserControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Focus and select the name so typing replaces it.
            TextBoxLinkName.Focus();
            TextBoxLinkName.SelectAll();
        }
    }
}
