/*
 * A control that shows a filter-tree view model, taken from its DataContext, as a TreeView built
 * in code. Each item shows FilterTreeItem.Title and its children come from Children. IsExpanded
 * and IsSelected are bound two-way to the item, so the view model can open or select nodes and
 * user clicks update the items. When the tree's selection changes, the model's SelectedItem is set
 * and a bubbling SelectedItemChanged event is raised from this control. When the DataContext
 * changes and AutoSelectRoot is on, the first root item is flagged as selected.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace VideoOS.UI.Common.WPF.FilterTree
{
    /// <summary>
    /// Shows a <see cref="FilterTreeUserControlViewModel"/> (its DataContext) as a tree and reports the node
    /// the user selects. Unless <see cref="AutoSelectRoot"/> is cleared, the root is selected when a model is set.
    /// </summary>
    public class FilterTreeUserControl : UserControl
    {
        /// <summary>
        /// The bubbling strategy lets any ancestor handle the selection change without a direct
        /// reference to this control.
        /// </summary>
        public static readonly RoutedEvent SelectedItemChangedEvent = EventManager.RegisterRoutedEvent(
            nameof(SelectedItemChanged), RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<object>), typeof(FilterTreeUserControl));

        private readonly TreeView _treeView = new TreeView();

        public FilterTreeUserControl()
        {
            var title = new FrameworkElementFactory(typeof(TextBlock));
            title.SetBinding(TextBlock.TextProperty, new Binding(nameof(FilterTreeItem.Title)));
            _treeView.ItemTemplate = new HierarchicalDataTemplate(typeof(FilterTreeItem))
            {
                ItemsSource = new Binding(nameof(FilterTreeItem.Children)),
                VisualTree = title
            };
            var itemStyle = new Style(typeof(TreeViewItem));
            itemStyle.Setters.Add(new Setter(TreeViewItem.IsExpandedProperty, new Binding(nameof(FilterTreeItem.IsExpanded)) { Mode = BindingMode.TwoWay }));
            itemStyle.Setters.Add(new Setter(TreeViewItem.IsSelectedProperty, new Binding(nameof(FilterTreeItem.IsSelected)) { Mode = BindingMode.TwoWay }));
            _treeView.ItemContainerStyle = itemStyle;
            // The path is resolved against the DataContext, so any object with a RootItems
            // property fills the tree, even one that is not the view model type.
            _treeView.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(FilterTreeUserControlViewModel.RootItems)));
            _treeView.SelectedItemChanged += OnTreeSelectedItemChanged;
            Content = _treeView;
            DataContextChanged += OnDataContextChanged;
        }

        public event RoutedPropertyChangedEventHandler<object> SelectedItemChanged
        {
            add { AddHandler(SelectedItemChangedEvent, value); }
            remove { RemoveHandler(SelectedItemChangedEvent, value); }
        }

        public bool AutoSelectRoot { get; set; } = true;

        /// <summary>
        /// Null when the DataContext is not a FilterTreeUserControlViewModel or when nothing is
        /// selected.
        /// </summary>
        public FilterTreeItem SelectedItem => Model?.SelectedItem;

        private FilterTreeUserControlViewModel Model => DataContext as FilterTreeUserControlViewModel;

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Checked only when the DataContext changes, so AutoSelectRoot must be set before the
            // model is assigned to take effect.
            if (AutoSelectRoot && Model != null && Model.RootItems.Count > 0)
                Model.RootItems[0].IsSelected = true;
        }

        private void OnTreeSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Marking the TreeView's event handled stops it from bubbling past this control, so
            // ancestors see only the control's own SelectedItemChanged.
            e.Handled = true;
            if (Model == null)
                return;
            // A selected object that is not a FilterTreeItem becomes null in the model.
            Model.SelectedItem = e.NewValue as FilterTreeItem;
            // Not raised when there is no model, because of the early return above.
            RaiseEvent(new RoutedPropertyChangedEventArgs<object>(e.OldValue, e.NewValue, SelectedItemChangedEvent));
        }
    }
}
