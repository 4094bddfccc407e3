/*
 * Backs the popup editor shown above a microphone marker while its map item is edited. Its
 * DataContext is the MapItemEditViewModel that MicrophoneMarkerContent creates for the microphone.
 * A button toggles an icon picker popup. Picking an icon writes its Guid key to the map item's
 * IconId and closes the picker. Mouse presses and wheel turns are marked handled so they go no
 * further up the element tree.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using VideoOS.RemoteClient.GisMapData.MapItems.Microphones;
using VideoOS.RemoteClient.GisMapData.resources.ContextMenu;
using VideoOS.RemoteClient.Plugin.GisMap.resources;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.DeviceMarkers.MicrophoneMarker
{
    /// <summary>
    /// Interaction logic for MicrophoneEditControl.xaml
    /// </summary>
    internal sealed partial class MicrophoneEditControl
    {
        public static readonly DependencyProperty ParentPopupProperty =
            DependencyProperty.Register("ParentPopup", typeof(Popup), typeof(MicrophoneEditControl), new PropertyMetadata(null));

        /// <summary>
        /// MicrophoneMarkerContent sets this to the popup that hosts this control, after that popup
        /// is already open.
        /// </summary>
        public Popup ParentPopup
        {
            get => (Popup) GetValue(ParentPopupProperty);
            set => SetValue(ParentPopupProperty, value);
        }

        /// <summary>
        /// Throws if DataContext is not a MapItemEditViewModel whose MapItem is a
        /// MicrophoneMapItem, so read it only after the DataContext is set.
        /// </summary>
        [NotNull]
        public MicrophoneMapItem MicrophoneMapItem => (MicrophoneMapItem) ((MapItemEditViewModel) DataContext).MapItem;

        /// <summary>
        /// Tells the next button click what to do with the picker: true opens it, false closes it.
        /// Each click flips the value.
        /// </summary>
        private bool _reOpenMicrophoneIconPickerPopup = true;

        public MicrophoneEditControl()
        {
            InitializeComponent();
            VideoOS.RemoteClient.Application.Application.ControllerManager.ThemeController.AddWpfControl(this);
            VideoOS.RemoteClient.Application.Application.ControllerManager.ThemeController.AddWpfControl(MicrophoneIconPickerPopup, true);
            MicrophoneOnLevelsTextBlock.Text = Strings.BuildingMicrophoneVisibleOnLevels;
        }

        private void MicrophoneIconPickerButton_OnMouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            MicrophoneIconPickerButton.Focus();
            MicrophoneIconPickerPopup.IsOpen = _reOpenMicrophoneIconPickerPopup;
            _reOpenMicrophoneIconPickerPopup = !_reOpenMicrophoneIconPickerPopup;
        }

        private void MicrophoneIconSelector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The sender is assumed to be a ListBox whose items are Guid to ImageSource pairs; the
            // first selected pair supplies the icon id.
            var listBox = (ListBox) sender;

            if (listBox.SelectedItems.Count > 0)
            {
                var selectedItem = (KeyValuePair<Guid, ImageSource>) listBox.SelectedItems[0];
                MicrophoneMapItem.IconId = selectedItem.Key;
                MicrophoneIconPickerPopup.IsOpen = false;
            }
            // Handled is set even when nothing is selected, so the selection change never reaches
            // an enclosing selector.
            e.Handled = true;
        }

        private void UIElement_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MicrophoneIconPickerPopup.IsOpen = false;
            e.Handled = true;
        }

        private void UserControl_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            e.Handled = true;
        }

        private void MicrophoneIconPickerPopup_OnClosed(object sender, EventArgs e)
        {
            // If the picker closes because the user pressed its own button, this becomes false, so
            // the mouse-up that follows keeps the picker shut instead of reopening it. Any other
            // close sets it to true, so the next click opens the picker.
            _reOpenMicrophoneIconPickerPopup = !MicrophoneIconPickerButton.IsMouseOver;
        }
    }
}
