/*
 * Edit panel for an output map item that lets the user pick the output's icon from a popup list.
 * The picker button and the popup's Closed handler share one flag that decides whether the next
 * button click opens or keeps the popup closed. Choosing an icon writes its key to the item's
 * IconId and closes the popup. Mouse clicks, wheel and selection events are marked handled so they
 * stop at this control.
 */
namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.DeviceMarkers.OutputMarker
{
    internal sealed partial class OutputEditControl : System.Windows.Controls.UserControl
    {
        public System.Windows.Controls.Primitives.Popup ParentPopup {
            get {
                return (System.Windows.Controls.Primitives.Popup)this.GetValue(ParentPopupProperty);
            }
            set {
                this.SetValue(ParentPopupProperty, value);
            }
        }
        public static readonly System.Windows.DependencyProperty ParentPopupProperty = System.Windows.DependencyProperty.Register("ParentPopup", typeof(System.Windows.Controls.Primitives.Popup), typeof(OutputEditControl), new System.Windows.PropertyMetadata(null));
        /// <summary>
        /// Casts DataContext to MapItemEditViewModel, so reading this throws if DataContext is null
        /// or of another type.
        /// </summary>
        public GisMapData.MapItems.Outputs.OutputMapItem OutputMapItem
        {
            get { return (GisMapData.MapItems.Outputs.OutputMapItem)((GisMapData.resources.ContextMenu.MapItemEditViewModel)DataContext).MapItem; }
        }
        /// <summary>
        /// Starts true so the first click opens the picker; flipped on each click and reset when
        /// the popup closes.
        /// </summary>
        private bool _reOpenOutputIconPickerPopup = true;
        public OutputEditControl()
        {
            InitializeComponent();
            VideoOS.RemoteClient.Application.Application.ControllerManager.ThemeController.AddWpfControl(this, false);
            VideoOS.RemoteClient.Application.Application.ControllerManager.ThemeController.AddWpfControl(OutputIconPickerPopup, true);
            OutputOnLevelsTextBlock.Text = resources.Strings.BuildingOutputVisibleOnLevels;
        }
        /// <summary>
        /// Opens the popup when the flag is true and then flips it. If the popup closed while the
        /// pointer was over the button, the Closed handler has already set the flag to false, so
        /// this click keeps it closed and sets the flag back to true; the same click therefore
        /// closes the picker instead of reopening it.
        /// </summary>
        private void OutputIconPickerButton_OnMouseLeftButtonUp(object sender, System.Windows.RoutedEventArgs e)
        {
            OutputIconPickerButton.Focus();
            OutputIconPickerPopup.IsOpen = _reOpenOutputIconPickerPopup;
            _reOpenOutputIconPickerPopup = !_reOpenOutputIconPickerPopup;
        }
        private void OutputIconSelector_OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            var iconSelector = (System.Windows.Controls.ListBox)sender;
            // Deselection also raises SelectionChanged with nothing selected; the guard leaves
            // IconId as it was in that case.
            if (iconSelector.SelectedItems.Count > 0)
            {
                // List entries are Guid-to-image pairs, and only the Guid key is stored on the map
                // item.
                var selectedIcon = (System.Collections.Generic.KeyValuePair<System.Guid, System.Windows.Media.ImageSource>)iconSelector.SelectedItems[0];
                OutputMapItem.IconId = selectedIcon.Key;
                OutputIconPickerPopup.IsOpen = false;
            }
            // Marked handled even when nothing was selected, so the selection event never bubbles
            // to ancestor elements.
            e.Handled = true;
        }
        private void UIElement_OnMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            OutputIconPickerPopup.IsOpen = false;
            e.Handled = true;
        }
        private void UserControl_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            e.Handled = true;
        }
        /// <summary>
        /// True only if the popup closed while the pointer was away from the button, so the next
        /// button click opens it again.
        /// </summary>
        private void OutputIconPickerPopup_OnClosed(object sender, System.EventArgs e)
        {
            _reOpenOutputIconPickerPopup = !OutputIconPickerButton.IsMouseOver;
        }
    }
}
