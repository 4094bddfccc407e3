using System.Windows;
using System.Windows.Controls;

namespace VideoOS.UI.Common.WPF.CustomControls
{
    /// <summary>
    /// The item container of <see cref="ExtendedTreeView"/>: it can be marked, and reports each change of
    /// its marking to the tree it belongs to, which keeps at most one item marked.
    /// </summary>
    public class ExtendedTreeViewItem : TreeViewItem
    {
        public static readonly DependencyProperty IsMarkedProperty = DependencyProperty.Register(
            "IsMarked", typeof(bool), typeof(ExtendedTreeViewItem), new PropertyMetadata(false, IsMarkedPropertyChanged));

        public bool IsMarked
        {
            get => (bool)GetValue(IsMarkedProperty);
            set => SetValue(IsMarkedProperty, value);
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new ExtendedTreeViewItem();
        }

        private static void IsMarkedPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var item = (ExtendedTreeViewItem)sender;
            ItemsControl parent = ItemsControl.ItemsControlFromItemContainer(item);
            while (parent != null && !(parent is ExtendedTreeView))
            {
                parent = ItemsControl.ItemsControlFromItemContainer(parent);
            }

            (parent as ExtendedTreeView)?.NotifyItemMarkingChanged(item);
        }
    }
}
