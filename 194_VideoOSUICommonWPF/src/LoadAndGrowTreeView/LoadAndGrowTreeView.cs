using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace VideoOS.UI.Common.WPF.LoadAndGrowTreeView
{
    /// <summary>
    /// A tree of <see cref="TreeViewItemData"/> nodes that grows as it is browsed: the first time a node is
    /// expanded, <see cref="ItemHasBeenExpandedSynchronousEvent"/> is asked for its children.
    /// </summary>
    public class LoadAndGrowTreeView : TreeView
    {
        public LoadAndGrowTreeView()
        {
            var header = new FrameworkElementFactory(typeof(TextBlock));
            header.SetBinding(TextBlock.TextProperty, new Binding(nameof(TreeViewItemData.Header)));
            ItemTemplate = new HierarchicalDataTemplate(typeof(TreeViewItemData))
            {
                ItemsSource = new Binding(nameof(TreeViewItemData.Children)),
                VisualTree = header
            };

            var containerStyle = new Style(typeof(TreeViewItem));
            containerStyle.Setters.Add(new Setter(TreeViewItem.IsSelectedProperty, new Binding(nameof(TreeViewItemData.IsSelected)) { Mode = BindingMode.TwoWay }));
            containerStyle.Setters.Add(new Setter(TreeViewItem.IsExpandedProperty, new Binding(nameof(TreeViewItemData.IsExpanded)) { Mode = BindingMode.TwoWay }));
            containerStyle.Setters.Add(new Setter(System.Windows.Automation.AutomationProperties.AutomationIdProperty, new Binding(nameof(TreeViewItemData.AutomationId))));
            ItemContainerStyle = containerStyle;

            AddHandler(TreeViewItem.ExpandedEvent, new RoutedEventHandler(TreeViewItem_Expanded));
            AddHandler(TreeViewItem.SelectedEvent, new RoutedEventHandler(TreeViewItem_Selected));
            AddHandler(TreeViewItem.CollapsedEvent, new RoutedEventHandler(TreeViewItem_Collapsed));
            MouseDoubleClick += LoadAndGrowTreeView_MouseDoubleClick;
            PreviewMouseLeftButtonDown += LoadAndGrowTreeView_PreviewMouseLeftButtonDown;
            PreviewMouseMove += LoadAndGrowTreeView_PreviewMouseMove;
        }

        /// <summary>
        /// Marks the node that the keyboard has reached while another node stays selected (a theme's item style shows it).
        /// </summary>
        public static readonly DependencyProperty IsSecondaryKeyboardSelectionProperty =
            DependencyProperty.RegisterAttached("IsSecondaryKeyboardSelection", typeof(bool), typeof(LoadAndGrowTreeView), new PropertyMetadata(false));

        public static bool GetIsSecondaryKeyboardSelection(DependencyObject item) => (bool)item.GetValue(IsSecondaryKeyboardSelectionProperty);

        public static void SetIsSecondaryKeyboardSelection(DependencyObject item, bool value) => item.SetValue(IsSecondaryKeyboardSelectionProperty, value);

        /// <summary>
        /// Marks the node whose context menu is opening (a theme's item style shows it).
        /// </summary>
        public static readonly DependencyProperty IsContextMenuOpeningInTreeProperty =
            DependencyProperty.RegisterAttached("IsContextMenuOpeningInTree", typeof(bool), typeof(LoadAndGrowTreeView), new PropertyMetadata(false));

        public static bool GetIsContextMenuOpeningInTree(DependencyObject item) => (bool)item.GetValue(IsContextMenuOpeningInTreeProperty);

        public static void SetIsContextMenuOpeningInTree(DependencyObject item, bool value) => item.SetValue(IsContextMenuOpeningInTreeProperty, value);

        /// <summary>
        /// Marks the node that dragged nodes would be dropped on (a theme's item style shows it).
        /// </summary>
        public static readonly DependencyProperty IsDragTargetInTreeProperty =
            DependencyProperty.RegisterAttached("IsDragTargetInTree", typeof(bool), typeof(LoadAndGrowTreeView), new PropertyMetadata(false));

        public static bool GetIsDragTargetInTree(DependencyObject item) => (bool)item.GetValue(IsDragTargetInTreeProperty);

        public static void SetIsDragTargetInTree(DependencyObject item, bool value) => item.SetValue(IsDragTargetInTreeProperty, value);

        /// <summary>
        /// Marks a node whose selection is not allowed (the client's pane trees mark the rejected node; a theme's item style shows it).
        /// </summary>
        public static readonly DependencyProperty IsInvalidSelectionProperty =
            DependencyProperty.RegisterAttached("IsInvalidSelection", typeof(bool), typeof(LoadAndGrowTreeView), new PropertyMetadata(false));

        public static bool GetIsInvalidSelection(DependencyObject item) => (bool)item.GetValue(IsInvalidSelectionProperty);

        public static void SetIsInvalidSelection(DependencyObject item, bool value) => item.SetValue(IsInvalidSelectionProperty, value);

        /// <summary>
        /// While set, the mouse starts no drag of the selected nodes (text is being selected in a node's edit box).
        /// </summary>
        public bool IgnoreMouseDrag { get; set; }

        public delegate void SelectedItemsDraggedHandler(object sender, SelectedItemsDraggedArgs args);

        /// <summary>
        /// The mouse has moved a drag distance with the left button down on the tree: the handler starts the
        /// drag of the selected nodes it is given.
        /// </summary>
        public event SelectedItemsDraggedHandler SelectedItemsDraggedEvent;

        private Point? _dragStartPoint;

        /// <summary>
        /// Asked, on the UI thread, for the children of a node expanded for the first time.
        /// </summary>
        /// <summary>
        /// Asks for the children of a node that is expanded for the first time; the handler returns them,
        /// or null to leave the node as it is.
        /// </summary>
        public delegate List<TreeViewItemData> ItemHasBeenExpandedHandler(object sender, ItemHasBeenExpandedSynchronousArgs args);

        public event ItemHasBeenExpandedHandler ItemHasBeenExpandedSynchronousEvent;

        /// <summary>
        /// Asks for the children of a node that is expanded for the first time; the handler sets them in the arguments.
        /// </summary>
        public event EventHandler<ItemHasBeenExpandedSynchronousArgs> ItemHasBeenExpandedSynchronousEvent2;

        public event EventHandler<ItemDoubleClickedArgs> ItemDoubleClickedEvent;

        /// <summary>
        /// Told of a node that the user collapses (the map overview drops the nodes below it from its lookups).
        /// </summary>
        public event EventHandler<PreviewItemCollapseArgs> PreviewItemCollapseEvent;

        /// <summary>
        /// Told of a node expanded for the first time; its handler hands the children back later.
        /// </summary>
        public event ItemHasBeenExpandedASynchronousEventHandler ItemHasBeenExpandedASynchronousEvent;

        /// <summary>
        /// The container of the selected node, or null.
        /// </summary>
        public TreeViewItem SelectedTreeViewItem { get; private set; }

        private void TreeViewItem_Expanded(object sender, RoutedEventArgs e)
        {
            if (!(e.OriginalSource is TreeViewItem item) || !(item.DataContext is TreeViewItemData data) || data.ChildrenLoaded)
            {
                return;
            }

            var children = ItemHasBeenExpandedSynchronousEvent?.Invoke(this, new ItemHasBeenExpandedSynchronousArgs(data));
            if (children != null)
            {
                data.SetChildren(children);
            }

            var args = new ItemHasBeenExpandedSynchronousArgs(data);
            ItemHasBeenExpandedSynchronousEvent2?.Invoke(this, args);
            if (args.ChildItemDatas != null)
            {
                data.SetChildren(args.ChildItemDatas);
            }

            ItemHasBeenExpandedASynchronousEvent?.Invoke(this, new ItemHasBeenExpandedASynchronousArgs(data, (parent, items) => parent.SetChildren(items)));
        }

        private void LoadAndGrowTreeView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (SelectedItem is TreeViewItemData data)
            {
                ItemDoubleClickedEvent?.Invoke(this, new ItemDoubleClickedArgs(data));
            }
        }

        private void LoadAndGrowTreeView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _dragStartPoint = e.GetPosition(this);
        }

        private void LoadAndGrowTreeView_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed || _dragStartPoint == null || IgnoreMouseDrag)
            {
                _dragStartPoint = null;
                return;
            }

            Vector moved = e.GetPosition(this) - _dragStartPoint.Value;
            if (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }

            _dragStartPoint = null;
            var selected = new List<TreeViewItemData>();
            foreach (object item in Items)
            {
                AddSelected(item as TreeViewItemData, selected);
            }
            if (selected.Count > 0)
            {
                SelectedItemsDraggedEvent?.Invoke(this, new SelectedItemsDraggedArgs(selected));
            }
        }

        /// <summary>
        /// The nodes marked selected, in tree order (the client's (240) sequence explorer adds them to its selection).
        /// </summary>
        public List<TreeViewItemData> SelectedItems
        {
            get
            {
                var selected = new List<TreeViewItemData>();
                foreach (object item in Items)
                {
                    AddSelected(item as TreeViewItemData, selected);
                }
                return selected;
            }
        }

        private static void AddSelected(TreeViewItemData data, List<TreeViewItemData> selected)
        {
            if (data == null)
            {
                return;
            }
            if (data.IsSelected)
            {
                selected.Add(data);
            }
            foreach (TreeViewItemData child in data.Children)
            {
                AddSelected(child, selected);
            }
        }

        private void TreeViewItem_Collapsed(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is TreeViewItem item && item.DataContext is TreeViewItemData data)
            {
                PreviewItemCollapseEvent?.Invoke(this, new PreviewItemCollapseArgs(data));
            }
        }

        private void TreeViewItem_Selected(object sender, RoutedEventArgs e)
        {
            SelectedTreeViewItem = e.OriginalSource as TreeViewItem;
        }
    }
}
