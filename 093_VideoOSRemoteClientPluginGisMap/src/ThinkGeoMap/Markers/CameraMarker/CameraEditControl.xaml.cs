/*
 * Code-behind for a camera edit control whose data context is a MapItemEditViewModel wrapping a
 * CameraMapItem. A button toggles an icon picker popup. Picking an icon writes its Guid to the
 * camera's IconId and closes the popup. The _reOpenCameraIconPickerPopup flag is flipped by the
 * button handler and reset by the popup's Closed handler, so a click on the button does not reopen
 * a popup that the same click just closed.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.GisMapData.MapItems;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.CameraMarker
{
    /// <summary>
    /// CameraEditControl logic
    /// </summary>
    public partial class CameraEditControl
    {
        public static readonly DependencyProperty ParentPopupProperty =
            DependencyProperty.Register(nameof(ParentPopup), typeof(Popup), typeof(CameraEditControl));

        /// <summary>
        /// Value the next button click assigns to IsOpen; true means the next click opens the
        /// popup.
        /// </summary>
        private bool _reOpenCameraIconPickerPopup = true;

        public Popup ParentPopup
        {
            get => (Popup)GetValue(ParentPopupProperty);
            set => SetValue(ParentPopupProperty, value);
        }

        /// <summary>
        /// Throws InvalidCastException if DataContext is not a MapItemEditViewModel or its item is
        /// not a CameraMapItem.
        /// </summary>
        public CameraMapItem CameraMapItem => (CameraMapItem)((MapItemEditViewModel)DataContext).MapItem;

        public CameraEditControl()
        {
            InitializeComponent();
            Application.Application.ControllerManager.ThemeController.AddWpfControl(this, false);
            // The popup is registered on its own because popup content lives in a separate visual
            // tree from the control.
            Application.Application.ControllerManager.ThemeController.AddWpfControl(CameraIconPickerPopup, true);
        }

        private void CameraIconPickerButton_OnMouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            CameraIconPickerButton.Focus();
            CameraIconPickerPopup.IsOpen = _reOpenCameraIconPickerPopup;
            _reOpenCameraIconPickerPopup = !_reOpenCameraIconPickerPopup;
        }

        private void CameraIconSelector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var listBox = (ListBox)sender;
            if (listBox.SelectedItems.Count > 0)
            {
                var cameraIcon = (System.Collections.Generic.KeyValuePair<System.Guid, ImageSource>)listBox.SelectedItems[0];
                CameraMapItem.IconId = cameraIcon.Key;
                CameraIconPickerPopup.IsOpen = false;
            }
            e.Handled = true;
        }

        private void UIElement_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CameraIconPickerPopup.IsOpen = false;
            e.Handled = true;
        }

        private void UserControl_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Marking the wheel event handled stops it from bubbling to elements around the
            // control.
            e.Handled = true;
        }

        /// <summary>
        /// if the re-open popup button is clicked then the popup is already closed, prevent awkward re-open
        /// </summary>
        private void CameraIconPickerPopup_OnClosed(object sender, System.EventArgs e)
        {
            // Example: with the popup open, click the button again. Closed fires with the pointer
            // over the button, so the flag becomes false. The following mouse-up then sets IsOpen
            // to false and flips the flag back to true.
            _reOpenCameraIconPickerPopup = !CameraIconPickerButton.IsMouseOver;
        }
    }
}
