/*
 * Gives this flat-look camera picker the same behaviour as the standard one: while it is loaded, a
 * Find command binding on its window opens the drop-down, or focuses the search box if the
 * drop-down is already open. Loaded and Unloaded add and remove the same binding instance on the
 * stored window. Mouse-wheel scrolling is applied directly to the ScrollViewer. Each time the
 * control is resized, the search-box grid is given the control's actual width.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VideoOS.RemoteClient.Application.UI.Search
{
    public partial class CameraPickerPopupFlatLook : UserControl
    {
        /// <summary>
        /// A single instance, so that Remove in Unloaded matches the Add made in Loaded.
        /// </summary>
        private readonly CommandBinding _findCommandBinding;
        private Window _window;

        public CameraPickerPopupFlatLook()
        {
            InitializeComponent();

            Loaded += CameraPickerPopup_Loaded;
            Unloaded += CameraPickerPopup_Unloaded;

            _findCommandBinding = new CommandBinding(ApplicationCommands.Find, FindExecuted);
        }

        private void CameraPickerPopup_Loaded(object sender, RoutedEventArgs e)
        {
            // GetWindow returns null until the control sits inside a window, and in that case no
            // binding is registered.
            _window = Window.GetWindow(this);
            if (_window != null)
            {
                _window.CommandBindings.Add(_findCommandBinding);
            }
        }

        private void CameraPickerPopup_Unloaded(object sender, RoutedEventArgs e)
        {
            if (_window != null)
            {
                _window.CommandBindings.Remove(_findCommandBinding);
                // Resetting to null makes a later Loaded look up the window again.
                _window = null;
            }
        }

        private void CameraPickerPopupFlatLook_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The grid is sized to ActualWidth on every size change, so it follows the control's
            // rendered width rather than its requested width.
            _searchBoxGrid.Width = ActualWidth;
        }

        private void FindExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Find acts in two steps: the first opens the list, and the next one focuses the
            // search box.
            if (DropDown.IsDropDownOpen)
            {
                SearchBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
            }
            else
            {
                DropDown.IsDropDownOpen = true;
            }
        }

        private void OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var scrollViewer = (ScrollViewer)sender;
            // Wheel Delta is subtracted, so rolling away from the user scrolls up. An offset of
            // 240 with a Delta of -120 becomes 360.
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
            e.Handled = true;
        }
    }
}
