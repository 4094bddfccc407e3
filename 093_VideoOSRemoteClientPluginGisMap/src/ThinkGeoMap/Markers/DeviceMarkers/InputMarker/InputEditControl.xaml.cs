/*
 * Code-behind for the popup editor of an input map item. It reads the item from the
 * MapItemEditViewModel held in DataContext. It lets the user pick an icon from a list of
 * Guid-to-image pairs and writes the chosen Guid to the item's IconId. A flag shared by the picker
 * button's click handler and the picker popup's Closed handler decides whether the next button
 * click opens the popup or leaves it closed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using ThinkGeo.UI.Wpf;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.GisMapData.MapItems.Inputs;
using VideoOS.RemoteClient.GisMapData.resources.ContextMenu;
using VideoOS.RemoteClient.Plugin.GisMap.resources;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.DeviceMarkers.InputMarker
{
    internal sealed partial class InputEditControl : UserControl
    {
        #region Dependency properties

        /// <summary>
        /// Gets and sets the popup this el is displayed in.
        /// </summary>
        public Popup ParentPopup
        {
            get => (Popup)GetValue(ParentPopupProperty);
            set => SetValue(ParentPopupProperty, value);
        }

        public static readonly DependencyProperty ParentPopupProperty =
            DependencyProperty.Register("ParentPopup", typeof(Popup), typeof(InputEditControl),
                new PropertyMetadata(null));

        /// <summary>
        /// Cast again on every read, so it follows DataContext changes. It throws if DataContext is
        /// not a MapItemEditViewModel or its MapItem is not an InputMapItem.
        /// </summary>
        public InputMapItem InputMapItem => (InputMapItem)((MapItemEditViewModel)DataContext).MapItem;

        #endregion

        /// <summary>
        /// True means the next picker-button click opens the popup. The click handler flips it, and
        /// it is reset when the popup closes.
        /// </summary>
        private bool _reOpenInputIconPickerPopup = true;

        public InputEditControl()
        {
            InitializeComponent();
            Application.Application.ControllerManager.ThemeController.AddWpfControl(this, false);
            Application.Application.ControllerManager.ThemeController.AddWpfControl(InputIconPickerPopup, true);
            InputOnLevelsTextBlock.Text = Strings.BuildingInputVisibleOnLevels;
        }

        private void InputIconPickerButton_OnMouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            InputIconPickerButton.Focus();
            // Opens the popup when the flag is true and sets it to false when it is false, then
            // flips the flag for the next click.
            InputIconPickerPopup.IsOpen = _reOpenInputIconPickerPopup;
            _reOpenInputIconPickerPopup = !_reOpenInputIconPickerPopup;
        }

        private void InputIconSelector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var list = (ListBox)sender;
            if (list.SelectedItems.Count > 0)
            {
                // Only the first selected entry is used. Its Guid key becomes the item's icon, and
                // the image value is ignored.
                var selected = ((KeyValuePair<Guid, ImageSource>)list.SelectedItems[0]);
                InputMapItem.IconId = selected.Key;
                InputIconPickerPopup.IsOpen = false;
            }

            // Marked handled even when nothing is selected, so the routed selection change stops
            // here.
            e.Handled = true;
        }

        private void UIElement_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            InputIconPickerPopup.IsOpen = false;
            e.Handled = true;
        }

        private void UserControl_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Swallows every wheel event so it does not bubble further from this control.
            e.Handled = true;
        }

        private void InputIconPickerPopup_OnClosed(object sender, EventArgs e)
        {
            // If the pointer is over the picker button when the popup closes, the flag becomes
            // false, so that button's following click leaves the popup closed. Otherwise the next
            // click reopens it.
            _reOpenInputIconPickerPopup = !InputIconPickerButton.IsMouseOver;
        }
    }
}
