/*
 * Code-behind for the toolbar shown on a content holder, bound to a ContentHolderToolbarViewModel
 * through Model. Clicks on toolbar buttons and on entries of the overflow "more" menu lead to
 * ActivateToolbarItem, which runs the item's action and/or opens its popover. The ToolBar's
 * built-in overflow is hidden, and UpdateMoreMenuState works out which items overflowed and
 * whether the more button is needed. Press state is copied into each item's IsHeld for buttons and
 * menu entries alike, and the grip area starts a drag-drop of the content holder. Most
 * interactions first call FireViewItemSelected, so Model must be set before the user can interact.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.Data.ContentHolderToolbar;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.Platform.UI.Controls;
using VideoOS.Platform.UI.Extensions;
using VideoOS.RemoteClient.Application.UI.Content.WorkAreas;

namespace VideoOS.RemoteClient.Application.UI.ContentHolderToolbar
{
    public partial class ContentHolderToolbarView : INotifyPropertyChanged
    {
        private const string DragHandCursorResourceUri = "pack://application:,,,/VideoOS.RemoteClient.Application;component/UI/ContentHolderToolbar/resources/drag_hand_cursor_20x26.cur";
        /// <summary>
        /// Loaded once in the static initializer and shared by every toolbar instance.
        /// </summary>
        private static readonly Cursor _dragHandCursor = LoadDragHandCursor();

        private static Cursor LoadDragHandCursor()
        {
            var sri = System.Windows.Application.GetResourceStream(new Uri(DragHandCursorResourceUri, UriKind.Absolute));
            using (Stream stream = sri.Stream)
            {
                return new Cursor(stream);
            }
        }

        private ContentHolderToolbarViewModel _model;
        private Visibility _moreMenuVisibility;
        

        public event EventHandler MoreMenuClosed;

        public ContentHolderToolbarView()
        {
            Application.ControllerManager.ThemeController.AddWpfControl(this, true);
            InitializeComponent();
            // _mainGrid is created by InitializeComponent, so the cursor can only be set after
            // that call.
            _mainGrid.Cursor = _dragHandCursor;

        }

        /// <summary>
        /// Setting Model raises PropertyChanged so that XAML bindings to the model's items refresh.
        /// </summary>
        public ContentHolderToolbarViewModel Model
        {
            get { return _model; }
            set
            {
                _model = value;
                FirePropChanged("Model");
            }
        }

        /// <summary>
        /// Written by UpdateMoreMenuState; raising PropertyChanged lets the more button show or
        /// hide through its binding.
        /// </summary>
        public Visibility MoreMenuVisibility
        {
            get { return _moreMenuVisibility; }
            set
            {
                _moreMenuVisibility = value;
                FirePropChanged("MoreMenuVisibility");
            }
        }

        private void ToolbarButton_Click(object sender, RoutedEventArgs e)
        {
            // The content holder is reported as selected before any checks, even if the sender
            // carries no toolbar item.
            FireViewItemSelected();

            var senderAsFrameworkElement = sender as FrameworkElement;
            if (senderAsFrameworkElement == null)
            {
                return;
            }

            var toolbarItem = senderAsFrameworkElement.DataContext as ContentHolderToolbarItemBase;
            if (toolbarItem != null)
            {
                ActivateToolbarItem(toolbarItem, senderAsFrameworkElement);
            }
        }

        /// <summary>
        /// A menu item with an action runs as other toolbar buttons do; one without builds its
        /// subitems and opens them below its button.
        /// </summary>
        private void ToolbarMenuButton_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button button && button.DataContext is ContentHolderToolbarItemBase toolbarItem && toolbarItem.Action == null)
            {
                FireViewItemSelected();
                toolbarItem.SubitemsRootShown();
                // The submenu is anchored below the clicked button, and SubitemsRootShown runs
                // first so the item can build its subitems before the menu opens.
                button.ContextMenu.PlacementTarget = button;
                button.ContextMenu.Placement = PlacementMode.Bottom;
                button.ContextMenu.IsOpen = true;
                return;
            }

            ToolbarButton_Click(sender, e);
        }

        private void ToolbarButton_IsPressedChanged(object sender, RoutedEventArgs e)
        {
            var senderAsButton = sender as ContentHolderToolbarButton;
            if (senderAsButton == null)
            {
                return;
            }

            var toolbarItem = senderAsButton.DataContext as ContentHolderToolbarItemBase;
            if (toolbarItem != null)
            {
                // IsHeld follows the button: true on press and false on release, which is what
                // hold-style items rely on.
                toolbarItem.IsHeld = senderAsButton.IsPressed;
            }
        }

        /// <summary>
        /// Handles clicks on more-menu entries, whose DataContext is the wrapper view model rather
        /// than the toolbar item itself.
        /// </summary>
        private void MenuButton_Click(object sender, RoutedEventArgs e)
        {
            FireViewItemSelected();

            var senderAsFrameworkElement = sender as FrameworkElement;
            if (senderAsFrameworkElement == null)
            {
                return;
            }

            var contentHolderToolbarItemViewModel = senderAsFrameworkElement.DataContext as ContentHolderToolBarItemViewModel;
            if (contentHolderToolbarItemViewModel != null && contentHolderToolbarItemViewModel.ToolBarItem != null)
            {
                // Toggle plugin items only flip IsChecked from the menu; their action and popover
                // are not triggered on this path.
                if(contentHolderToolbarItemViewModel.ToolBarItem is ToolbarItemToggleDrarivelPlugin)
                {
                    contentHolderToolbarItemViewModel.ToolBarItem.IsChecked = !contentHolderToolbarItemViewModel.ToolBarItem.IsChecked;
                }
                else
                {
                    // The popover is anchored to the more button, not to the menu entry that was
                    // clicked.
                    ActivateToolbarItem(contentHolderToolbarItemViewModel.ToolBarItem, _buttonMore);
                }
            }
        }

        /// <summary>
        /// The action and the popover are independent: an item may have either, both (action
        /// first), or neither, in which case nothing happens.
        /// </summary>
        private void ActivateToolbarItem(ContentHolderToolbarItemBase toolbarItem, FrameworkElement popoverPlacementTarget)
        {
            if (toolbarItem.Action != null)
            {
                toolbarItem.Action.Invoke();
            }

            if (toolbarItem.PopoverUserControl != null)
            {
                // A new popover is created on each activation, while the child control comes from
                // the item.
                var popup = new VideoOSPopover();
                popup.Child = toolbarItem.PopoverUserControl;
                popup.PlacementTarget = popoverPlacementTarget;

                var popupChild = popup.Child;
                var toolbarPluginWpfUserControl = popupChild as ToolbarPluginWpfUserControl;
                if (toolbarPluginWpfUserControl != null)
                {
                    // The handlers are attached before IsOpen is set, so the first Opened event
                    // already calls Init, and each close calls Close.
                    popup.Opened += (o, args) => toolbarPluginWpfUserControl.Init();
                    popup.Closed += (o, args) => toolbarPluginWpfUserControl.Close();
                }

                popup.IsOpen = true;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void FirePropChanged(string propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        /// <summary>
        /// Hide the toolbar's built-in overflow grid; the more menu
        /// is used for the overflow items instead.
        /// </summary>
        private void _toolBar_Loaded(object sender, RoutedEventArgs e)
        {
            var toolBar = sender as ToolBar;
            // Template.FindName needs the applied template, which is in place by the time Loaded
            // fires. The toolbar is only made visible when the overflow grid is found.
            var overflowGrid = toolBar.Template.FindName("OverflowGrid", toolBar) as FrameworkElement;
            if (overflowGrid != null)
            {
                overflowGrid.Visibility = Visibility.Collapsed;
                toolBar.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Open the more menu when the user clicks on the more button.
        /// </summary>
        private void _buttonMore_Checked(object sender, RoutedEventArgs e)
        {
            FireViewItemSelected();
            // The more menu is the ToolBar's own ContextMenu, placed at the more toggle button
            // that was checked.
            _toolBar.ContextMenu.PlacementTarget = sender as UIElement;
            _toolBar.ContextMenu.IsOpen = true;
        }

        private void _buttonMore_Unchecked(object sender, RoutedEventArgs e)
        {
            _toolBar.ContextMenu.IsOpen = false;
        }

        private void _myMenu_Closed(object sender, RoutedEventArgs e)
        {
            var contextMenu = sender as ContextMenu;
            if (contextMenu != null)
            {
                RemoveContextMenuMenuItemIsPressedEventListeners(contextMenu);
            }

            // Unchecking the toggle keeps it in step when the menu is closed by other means, such
            // as a click outside. MoreMenuClosed is raised with null event args.
            _buttonMore.IsChecked = false;
            if (MoreMenuClosed != null)
            {
                MoreMenuClosed(this, null);
            }
        }

        private void _myMenu_Opened(object sender, RoutedEventArgs e)
        {
            var contextMenu = sender as ContextMenu;
            if (contextMenu != null)
            {
                // Every menu entry is expected to be a ContentHolderToolBarItemViewModel;
                // SubitemsRootShown runs for each one before the listeners are attached.
                foreach (ContentHolderToolBarItemViewModel item in contextMenu.Items)
                {
                    item.ToolBarItem.SubitemsRootShown();
                }

                // Listeners are added on every open and removed on every close, so each entry has
                // one handler while the menu is shown and handlers do not pile up across repeated
                // opens.
                AddContextMenuMenuItemIsPressedEventListeners(contextMenu);
            }
        }

        private void AddContextMenuMenuItemIsPressedEventListeners(ContextMenu contextMenu)
        {
            List<MenuItem> menuItems = ResolveContextMenuMenuItems(contextMenu);
            foreach (var menuItem in menuItems)
            {
                DependencyPropertyDescriptor
                    .FromProperty(MenuItem.IsPressedProperty, typeof(MenuItem))
                    .AddValueChanged(menuItem, ContextMenuMenuItemIsPressedChanged);
            }
        }

        private void RemoveContextMenuMenuItemIsPressedEventListeners(ContextMenu contextMenu)
        {
            List<MenuItem> menuItems = ResolveContextMenuMenuItems(contextMenu);
            foreach (var menuItem in menuItems)
            {
                DependencyPropertyDescriptor
                    .FromProperty(MenuItem.IsPressedProperty, typeof(MenuItem))
                    .RemoveValueChanged(menuItem, ContextMenuMenuItemIsPressedChanged);
            }
        }

        private List<MenuItem> ResolveContextMenuMenuItems(ContextMenu contextMenu)
        {
            var menuItems = new List<MenuItem>();
            // Only direct MenuItem children of the StackPanel found in the menu's visual tree are
            // collected; other children are skipped.
            var stackPanel = contextMenu.FindDescendant<StackPanel>();
            var count = VisualTreeHelper.GetChildrenCount(stackPanel);
            for (int i = 0; i < count; ++i)
            {
                var child = VisualTreeHelper.GetChild(stackPanel, i);
                var child2 = child as MenuItem;
                if (child2 != null)
                {
                    menuItems.Add(child2);
                }
            }

            return menuItems;
        }

        private void ContextMenuMenuItemIsPressedChanged(object sender, EventArgs e)
        {
            // The hard cast holds because this handler is attached only to MenuItem instances.
            var menuItem = (MenuItem)sender;
            var contentHolderToolbarItemViewModel = menuItem.DataContext as ContentHolderToolBarItemViewModel;
            if (contentHolderToolbarItemViewModel != null)
            {
                // Mirrors ToolbarButton_IsPressedChanged, so holding a more-menu entry sets IsHeld
                // the same way as holding a toolbar button.
                contentHolderToolbarItemViewModel.ToolBarItem.IsHeld = menuItem.IsPressed;
            }
        }

        private void UserControl_MouseUp(object sender, MouseButtonEventArgs e)
        {
            FireViewItemSelected();
        }

        private void FireViewItemSelected()
        {
            Model.ContentHolder.DoFireClickEvent();
        }

        /// <summary>
        /// True between a successful mouse capture on left-button-down and either the first mouse
        /// move or the button release. A click without movement therefore never starts a drag.
        /// </summary>
        private bool _dragStarted;

        private void DragBorder_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // ClickCount == 1 keeps the second press of a double-click from starting a drag. The
            // flag is set only if the grid actually got the capture.
            if (IsEnabled && e.ClickCount == 1 && Mouse.LeftButton == MouseButtonState.Pressed)
            {
                _dragStarted = Mouse.Capture(_mainGrid);
            }
        }

        private void DragBorder_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _dragStarted = false;
            Mouse.Capture(null);
        }

        private void DragBorder_OnMouseMove(object sender, MouseEventArgs e)
        {
            if (_dragStarted)
            {
                // The flag is cleared and capture released before the drag-drop starts, so one
                // press starts at most one drag.
                _dragStarted = false;
                Mouse.Capture(null);

                Model.ContentHolder.StartDragDrop(ViewItemDragStartLocation.ToolbarDragHandle);
            }
        }

        /// <summary>
        /// When the ToolBar overflows, every item is first marked Visible, and then the items still
        /// placed in PART_ToolBarPanel (the ones that fit) are set to Collapsed. The items left
        /// Visible are those that overflowed. For example, with 5 items of which 3 fit, 2 stay
        /// Visible, and the more button shows unless both have State Hidden. Without overflow the
        /// button is collapsed and item visibilities are left as they were.
        /// </summary>
        internal void UpdateMoreMenuState()
        {
            var showMoreButton = false;
            if (_toolBar.HasOverflowItems)
            {
                foreach (ContentHolderToolBarItemViewModel model in Model.ToolbarItems)
                {
                    model.Visibility = Visibility.Visible;
                }
                var toolBarItemPanel = _toolBar.Template.FindName("PART_ToolBarPanel", _toolBar) as System.Windows.Controls.Panel;
                foreach (UIElement child in toolBarItemPanel.Children)
                {
                    var presenter = child as ContentPresenter;
                    var model = presenter.DataContext as ContentHolderToolBarItemViewModel;
                    model.Visibility = Visibility.Collapsed;
                }

                foreach (ContentHolderToolBarItemViewModel model in Model.ToolbarItems)
                {
                    showMoreButton |= model.Visibility == Visibility.Visible && model.ToolBarItem.State != Data.ToolbarItem.State.Hidden;
                }
            }
            MoreMenuVisibility = showMoreButton ? Visibility.Visible : Visibility.Collapsed;
        }

        internal void RefreshToolbarLayout()
        {
            // Forces a synchronous re-measure, so HasOverflowItems and the panel's children match
            // the current size when UpdateMoreMenuState next reads them.
            _toolBar.InvalidateMeasure();
            _toolBar.UpdateLayout();
        }

        private void OnCollapseClick(object sender, RoutedEventArgs e)
        {
            // Collapsing is handed to the content holder; the view only forwards the click.
            Model.ContentHolder.SetIsToolbarCollapsed(true);
        }
    }
}
