/*
 * Lets the host window's Find command drive the camera picker: while the control is loaded, a Find
 * binding sits on its window, and each Find either opens the drop-down or, if it is already open,
 * moves focus into the search box. The binding is added in Loaded and removed in Unloaded, using
 * the same window reference. Mouse-wheel input on a ScrollViewer is also handled directly here.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VideoOS.RemoteClient.Application.UI.Search
{
    public partial class CameraPickerPopup : UserControl
    {
        /// <summary>
        /// Created once in the constructor so that the exact instance added to the window's
        /// CommandBindings can later be removed from it.
        /// </summary>
        private readonly CommandBinding _findCommandBinding;
        private Window _window;

        public CameraPickerPopup()
        {
            InitializeComponent();

            Loaded += CameraPickerPopup_Loaded;
            Unloaded += CameraPickerPopup_Unloaded;

            _findCommandBinding = new CommandBinding(ApplicationCommands.Find, FindExecuted);
        }

        private void CameraPickerPopup_Loaded(object sender, RoutedEventArgs e)
        {
            // The window is looked up at Loaded time because it can only be found once the control
            // is in a visual tree. GetWindow gives null when the control is not hosted in a
            // window, and then no binding is added.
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
                // Clearing the reference makes the next Loaded look up the window again, which may
                // be a different one.
                _window = null;
            }
        }

        private void FindExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // The first Find opens the list, and a second Find while it is open sends focus to the
            // first focusable element in the search box.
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
            // A positive Delta means the wheel rolled away from the user, so subtracting it
            // scrolls up. For example, an offset of 300 with a Delta of 120 becomes 180.
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
            // Marking the preview event handled keeps the default wheel handling from scrolling a
            // second time.
            e.Handled = true;
        }
    }
}
