/*
 * Code-behind for a toolbar combo box whose drop-down holds a search box and a tree of items. Once
 * loaded, it registers with its data context so that search requests open the drop-down and focus
 * the search box. Key handlers close the drop-down on Tab and return focus to the root on Escape.
 * A click on a marked tree item also closes the drop-down.
 */
using System.Linq;
using System.Windows;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.Data.WorkspaceToolbar;
using VideoOS.RemoteClient.UI.Common.WPF.Converters;
using VideoOS.UI.Common.WPF.CustomControls;
using VideoOS.UI.Common.WPF.Utils;

namespace VideoOS.RemoteClient.Application.UI.Content.WorkspaceToolbar
{
    public partial class ContentTitleBarComboBox : ISearchRequestedListener
    {
        public ContentTitleBarComboBox()
        {
            Application.ControllerManager.ThemeController.AddWpfControl(this, false);

            InitializeComponent();

            // Listener registration waits for Loaded because the data context is read there, not
            // in the constructor.
            Loaded += ContentTitleBarComboBox_Loaded;
            //register for keyboard presses and preview keyboard presses
            _root.KeyDown += _root_KeyDown;
            _root.PreviewKeyDown += _root_PreviewKeyDown;
        }

        public void NotifySearchRequested()
        {
            // When the drop-down is already open, only the focus moves, to the first focusable
            // element inside the search box container.
            if (_dropDown.IsDropDownOpen)
            {
                _searchBoxContainer.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
                return;
            }
            // Otherwise the owning window gets focus first, then the drop-down opens and the
            // search box is focused; if no window is found, only those last two steps run.
            Window window = Window.GetWindow(this);
            if (window != null)
            {
                window.Focus();
            }
            _dropDown.IsDropDownOpen = true;
            _searchBoxContainer.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
        }

        protected override void OnMouseLeftButtonUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);

            // The ancestor walk starts from the element actually clicked, and only a click inside
            // a marked tree item closes the drop-down and handles the event.
            if (e.OriginalSource is DependencyObject originalSource)
            {
                var clickTreeViewItem = originalSource.GetAncestors<ExtendedTreeViewItem>().FirstOrDefault();
                if (clickTreeViewItem != null && clickTreeViewItem.IsMarked)
                {
                    _dropDown.IsDropDownOpen = false;
                    e.Handled = true;
                }
            }
        }

        private void ContentTitleBarComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            if (DataContext is WorkspaceToolBarItemViewSelector workspaceToolBarItem)
                workspaceToolBarItem.AddSearchRequestedListener(this);
        }

        private void _root_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Tab is caught in the tunnelling preview phase, so the drop-down closes and normal
            // focus traversal is suppressed before any child sees the key.
            if (e.Key == System.Windows.Input.Key.Tab)
            {
                _dropDown.IsDropDownOpen = false;
                e.Handled = true;
            }
        }

        private void _root_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            //on escape key - set focus on the root of the user control
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                e.Handled = true;
                _root.Focus();
            }
        }

        private void OnPreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            var scrollviewer = (System.Windows.Controls.ScrollViewer)sender;
            // Delta is used directly as a pixel offset: one notch down reports -120, so the offset
            // grows by 120. Marking the event handled stops it from bubbling further.
            scrollviewer.ScrollToVerticalOffset(scrollviewer.VerticalOffset - e.Delta);
            e.Handled = true;
        }
    }
}
