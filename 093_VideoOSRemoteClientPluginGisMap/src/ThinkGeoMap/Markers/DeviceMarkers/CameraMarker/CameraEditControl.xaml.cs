/*
 * Backs the editing control for a camera map item: the item comes from the edit view model in
 * DataContext, and choosing an icon in the picker popup writes its key to the item's IconId. A
 * button toggles the picker popup. A flag, reset by the popup's Closed handler, makes a click on
 * the button while the popup is open close it instead of reopening it. Mouse-wheel events stop
 * here, and the mouse-down handler closes the popup and stops there.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.GisMapData;
using VideoOS.RemoteClient.GisMapData.MapItems.Cameras;
using VideoOS.RemoteClient.Plugin.GisMap.resources;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.DeviceMarkers.CameraMarker
{
    internal sealed partial class CameraEditControl : UserControl
    {
        public static readonly DependencyProperty ParentPopupProperty = DependencyProperty.Register(
            nameof(ParentPopup), typeof(System.Windows.Controls.Primitives.Popup),
            typeof(CameraEditControl),
            new PropertyMetadata(null));

        public System.Windows.Controls.Primitives.Popup ParentPopup
        {
            get => (System.Windows.Controls.Primitives.Popup)GetValue(ParentPopupProperty);
            set => SetValue(ParentPopupProperty, value);
        }


        /// <summary>
        /// Throws InvalidCastException when the view model's MapItem is not a CameraMapItem, and
        /// NullReferenceException when DataContext is null.
        /// </summary>
        public CameraMapItem CameraMapItem =>
            (CameraMapItem)((GisMapData.resources.ContextMenu.MapItemEditViewModel)DataContext).MapItem;

        public CameraEditControl()
        {
            InitializeComponent();

            // The icon popup is registered separately because a popup's content is shown in its
            // own window, outside this control's visual tree.
            Application.Application.ControllerManager.ThemeController.AddWpfControl(this, false);
            Application.Application.ControllerManager.ThemeController.AddWpfControl(CameraIconPickerPopup, true);
        }

        /// <summary>
        /// Decides whether the next mouse-up on the picker button opens the popup; it starts true,
        /// each mouse-up flips it, and OnClosed recomputes it.
        /// </summary>
        private bool _reOpenCameraIconPickerPopup = true;
        private void CameraIconPickerButton_OnMouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            CameraIconPickerButton.Focus();
            // If the popup closed while the pointer was on the button, the flag is false here, so
            // this click leaves the popup shut and flips the flag back to true.
            CameraIconPickerPopup.IsOpen = _reOpenCameraIconPickerPopup;
            _reOpenCameraIconPickerPopup = !_reOpenCameraIconPickerPopup;
        }

        private void CameraIconSelector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var listBox = (ListBox)sender;
            // Count is zero when the selection is cleared, and then the icon stays unchanged; each
            // item must be a KeyValuePair<Guid, ImageSource> or the cast throws.
            if (listBox.SelectedItems.Count > 0)
            {
                var sel = (KeyValuePair<System.Guid, ImageSource>)listBox.SelectedItems[0];
                CameraMapItem.IconId = sel.Key;
                CameraIconPickerPopup.IsOpen = false;
            }

            // Marked handled so SelectionChanged does not bubble to ancestors.
            e.Handled = true;
        }

        private void UIElement_OnMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            CameraIconPickerPopup.IsOpen = false;
            e.Handled = true;
        }

        private void UserControl_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            e.Handled = true;
        }

        private void CameraIconPickerPopup_OnClosed(object sender, System.EventArgs e)
        {
            // A pointer away from the button means the popup closed through a selection or an
            // outside click, so the next button click opens it again.
            _reOpenCameraIconPickerPopup = !CameraIconPickerButton.IsMouseOver;
        }
    }
}
