/*
 * A TreeView that tracks one marked item, separate from selection, and exposes that item's
 * DataContext through the two-way MarkedItem property. NotifyItemMarkingChanged keeps at most one
 * container marked by unmarking the previous one. Focus entering the tree goes to the first item,
 * and unhandled Up and Down keys move focus.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VideoOS.UI.Common.WPF.CustomControls
{
    public class ExtendedTreeView : TreeView
    {
        /// <summary>
        /// Binds two-way by default, so a binding writes the marked data object back to its source.
        /// </summary>
        public static readonly DependencyProperty MarkedItemProperty = DependencyProperty.Register(
            "MarkedItem", typeof(object), typeof(ExtendedTreeView),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, MarkedItemPropertyChanged));

        private ExtendedTreeViewItem _markedTreeViewItem;

        public object MarkedItem
        {
            get => GetValue(MarkedItemProperty);
            set => SetValue(MarkedItemProperty, value);
        }

        internal void NotifyItemMarkingChanged(ExtendedTreeViewItem item)
        {
            if (item.IsMarked)
            {
                if (!ReferenceEquals(_markedTreeViewItem, item))
                {
                    ExtendedTreeViewItem oldMarkedTreeViewItem = _markedTreeViewItem;
                    // Updated before unmarking the old item, so a re-entrant call for that item
                    // fails the check below and does not clear MarkedItem.
                    _markedTreeViewItem = item;
                    if (oldMarkedTreeViewItem != null)
                    {
                        oldMarkedTreeViewItem.IsMarked = false;
                    }

                    // SetCurrentValue keeps any binding on MarkedItem in place.
                    SetCurrentValue(MarkedItemProperty, _markedTreeViewItem != null ? _markedTreeViewItem.DataContext : null);
                }
            }
            else
            {
                if (ReferenceEquals(_markedTreeViewItem, item))
                {
                    _markedTreeViewItem = null;
                    SetCurrentValue(MarkedItemProperty, null);
                }
            }
        }

        /// <summary>
        /// Acts only when the tree itself gets focus; if the first container is not generated yet,
        /// focus stays on the tree.
        /// </summary>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);

            // Take focus on the first item
            if (ReferenceEquals(e.OriginalSource, this) && HasItems && Items.Count > 0)
            {
                // Get the first item from item container generator and set focus.
                if (ItemContainerGenerator.ContainerFromIndex(0) is UIElement firstItem)
                {
                    // Focus on the first item.
                    firstItem.Focus();
                }
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // Only keys the base TreeView left unhandled move focus.
            if (!e.Handled)
            {
                if (e.Key == Key.Down)
                {
                    MoveFocus(new TraversalRequest(FocusNavigationDirection.Down));
                    e.Handled = true;
                }
                else if (e.Key == Key.Up)
                {
                    MoveFocus(new TraversalRequest(FocusNavigationDirection.Up));
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Top-level items get ExtendedTreeViewItem containers.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new ExtendedTreeViewItem();
        }

        /// <summary>
        /// Acts only when a value is itself an ExtendedTreeViewItem, so a DataContext stored by
        /// NotifyItemMarkingChanged changes no marking.
        /// </summary>
        private static void MarkedItemPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ExtendedTreeViewItem oldValue = e.OldValue as ExtendedTreeViewItem;
            ExtendedTreeViewItem newValue = e.NewValue as ExtendedTreeViewItem;

            if (newValue != null)
            {
                newValue.IsMarked = true;
            }
            else if (oldValue != null)
            {
                oldValue.IsMarked = false;
            }
        }
    }
}
