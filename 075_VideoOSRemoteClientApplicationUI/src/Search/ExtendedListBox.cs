/*
 * Provides list selection without Selector: the generated ExtendedListBoxItem containers report
 * mouse-down and focus through the internal Notify methods, and every selection change goes
 * through Select. Select applies each item's CanSelect and CanMultiSelect flags together with the
 * Shift and Control modifiers. _focusedIndex, _lastSelectedIndex (the Shift anchor) and
 * _lastSelectedItem are the shared state behind range selection and single-select exclusion.
 * Escape, Space, Enter and the SelectAll command also feed Select. Dragging past the system
 * threshold selects the pressed item and then starts a copy drag of DragDataObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.Common.Utils;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.WPF.Dashboard;

namespace VideoOS.RemoteClient.Application.UI.Search
{
    public class ExtendedListBox : ItemsControl
    {
        public static readonly DependencyProperty FocusedItemProperty = DependencyProperty.Register("FocusedItem", typeof(object), typeof(ExtendedListBox));
        public static readonly DependencyProperty DragDataObjectProperty = DependencyProperty.Register("DragDataObject", typeof(object), typeof(ExtendedListBox));

        /// <summary>
        /// Index of the container that most recently got focus, or -1 before any has. It is the far
        /// end of a Shift range.
        /// </summary>
        private int _focusedIndex = -1;
        /// <summary>
        /// Anchor for Shift ranges. SelectItem copies _focusedIndex into it, and while it is still
        /// -1, Select simply sets the clicked item.
        /// </summary>
        private int _lastSelectedIndex = -1;
        /// <summary>
        /// Most recently selected container. Escape acts only when it is non-null, and a
        /// single-select-only item stored here is deselected whenever something else gets selected.
        /// </summary>
        private ExtendedListBoxItem _lastSelectedItem;
        /// <summary>
        /// Set on an item's mouse-down and cleared on left-button up, so a drag can only begin
        /// between those two events.
        /// </summary>
        private Point? _mouseDownPosition;
        private ExtendedListBoxItem _mouseDownItem;

        public ExtendedListBox()
        {
            CommandBindings.Add(new CommandBinding(ApplicationCommands.SelectAll, SelectAllExecuted));
        }

        public object FocusedItem
        {
            get { return GetValue(FocusedItemProperty); }
            set { SetValue(FocusedItemProperty, value); }
        }

        public object DragDataObject
        {
            get { return GetValue(DragDataObjectProperty); }
            set { SetValue(DragDataObjectProperty, value); }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            var source = e.OriginalSource as DependencyObject;
            // The item the key applies to is the ExtendedListBoxItem reached from the key's
            // original source, or null when the key did not come from inside an item.
            var item = source?.GetAncestors<ExtendedListBoxItem>(_ => true, true).FirstOrDefault();

            switch (e.Key)
            {
                case Key.Escape:
                    // When nothing has been selected, Escape stays unhandled and continues to
                    // other handlers.
                    if (_lastSelectedItem != null)
                    {
                        DeselectAll();
                        e.Handled = true;
                    }
                    break;
                case Key.Space:
                    if (item != null)
                    {
                        Select(item, !item.IsSelected);
                        e.Handled = true;
                    }
                    break;
                case Key.Enter:
                    if (item != null && item.CanSelect)
                    {
                        // Ctrl+Enter toggles the item. Plain Enter on an unselected item replaces
                        // the selection, but is not marked handled.
                        if (Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
                        {
                            Select(item, !item.IsSelected);
                            e.Handled = true;
                        }
                        else if (!item.IsSelected)
                        {
                            DeselectAll();
                            Select(item, true);
                        }
                    }
                    break;
            }

            base.OnPreviewKeyDown(e);
        }

        internal void NotifyItemPreviewMouseLeftButtonDown(ExtendedListBoxItem item, MouseButtonEventArgs e)
        {
            _mouseDownPosition = e.GetPosition(this);
            _mouseDownItem = item;
        }

        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            // Only a left-only press that started on an item counts. The move is marked handled
            // even before the drag threshold is reached.
            if (_mouseDownPosition.HasValue
                && e.LeftButton == MouseButtonState.Pressed
                && e.RightButton != MouseButtonState.Pressed
                && e.MiddleButton != MouseButtonState.Pressed)
            {
                e.Handled = true;

                var mouseDownPosition = _mouseDownPosition.Value;
                var position = e.GetPosition(this);
                // The drag starts once either axis has moved at least the system minimum drag
                // distance from the press point.
                if (Math.Abs(position.X - mouseDownPosition.X) >= SystemParameters.MinimumHorizontalDragDistance
                    || Math.Abs(position.Y - mouseDownPosition.Y) >= SystemParameters.MinimumVerticalDragDistance)
                {
                    // An unselected pressed item is selected first so the drag includes it.
                    // Without Control, the earlier selection is cleared.
                    if (_mouseDownItem != null && !_mouseDownItem.IsSelected)
                    {
                        if (!Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
                        {
                            DeselectAll();
                        }

                        Select(_mouseDownItem, true);
                    }

                    if (DragDataObject != null)
                    {
                        DragDropHelper.DoDragDropSafe(this, DragDataObject, DragDropEffects.Copy);
                    }
                }
            }

            base.OnPreviewMouseMove(e);
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            // Releasing the left button ends drag tracking, so later moves with no new press do
            // nothing.
            _mouseDownItem = null;
            _mouseDownPosition = null;
            base.OnPreviewMouseLeftButtonUp(e);
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new ExtendedListBoxItem();
        }

        /// <summary>
        /// Example: with anchor 2 and focus 5 while Shift is held, everything is cleared and
        /// SelectRange(2, 5) runs, ignoring item and value. Control toggles just the item, and no
        /// modifier replaces the selection with it.
        /// </summary>
        internal void Select(ExtendedListBoxItem item, bool value)
        {
            if (item.CanSelect)
            {
                // Selecting an item that disallows multi-select clears every other item first.
                if (value && !item.CanMultiSelect)
                {
                    DeselectAll();
                }

                // A previously selected single-select-only item is dropped as soon as anything
                // else is selected.
                if (value && _lastSelectedItem != null && !_lastSelectedItem.CanMultiSelect)
                {
                    _lastSelectedItem.IsSelected = false;
                }

                if (_lastSelectedIndex == -1)
                {
                    SelectItem(item, value);
                }
                else if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                {
                    DeselectAll();
                    SelectRange(_lastSelectedIndex, _focusedIndex);
                }
                else if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                {
                    SelectItem(item, value);
                }
                else if ((Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) == 0)
                {
                    DeselectAll();
                    SelectItem(item, value);
                }
            }
        }

        internal void SelectAll()
        {
            // Selects every index from first to last, subject to each container's flags in
            // SelectRange.
            SelectRange(0, Items.Count - 1);
        }

        internal void DeselectAll()
        {
            DeselectRange(0, Items.Count - 1);
            // With the last-selected reference cleared, Escape has nothing to act on until
            // something is selected again.
            _lastSelectedItem = null;
        }

        internal void NotifyItemGotFocus(ExtendedListBoxItem container)
        {
            // Recording the focused index here is what lets arrow-key focus moves redefine the
            // Shift range end.
            _focusedIndex = ItemContainerGenerator.IndexFromContainer(container);

            var item = ItemContainerGenerator.ItemFromContainer(container);
            SetCurrentValue(FocusedItemProperty, item);

            // When focus moves while Shift is held and an anchor exists, the range is re-selected
            // from the anchor to the new focus.
            if (_lastSelectedIndex != -1
                && (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
            {
                Select(container, container.IsSelected);
            }
        }

        private void SelectRange(int startIndex, int endIndex)
        {
            // Reversing puts the endIndex container first. Indices without a realized container
            // give null and are dropped by OfType. The query is lazy, so it is evaluated for
            // FirstOrDefault and again for ForEach.
            var items = GetIndexRange(startIndex, endIndex)
                .Reverse()
                .Select(index => ItemContainerGenerator.ContainerFromIndex(index))
                .OfType<ExtendedListBoxItem>()
                .Where(item => item.CanSelect);

            var endItem = items.FirstOrDefault();
            if (endItem != null)
            {
                // Example: for SelectRange(2, 5), if item 5 allows multi-select, every
                // multi-select item from 5 down to 2 is selected and single-only ones are skipped;
                // otherwise item 5 alone ends up selected.
                if (endItem.CanMultiSelect)
                {
                    if (_lastSelectedItem != null && !_lastSelectedItem.CanMultiSelect)
                    {
                        _lastSelectedItem.IsSelected = false;
                    }

                    items.Where(item => item.CanMultiSelect)
                        .ForEach(item => item.IsSelected = true);
                }
                else
                {
                    DeselectAll();
                    endItem.IsSelected = true;
                }

                // The end of the range becomes the last-selected item, even for a descending
                // range.
                _lastSelectedItem = endItem;
            }
        }

        private void DeselectRange(int startIndex, int endIndex)
        {
            foreach (var index in GetIndexRange(startIndex, endIndex))
            {
                // Indices without a realized container, and items that cannot be selected, are
                // left untouched.
                if (ItemContainerGenerator.ContainerFromIndex(index) is ExtendedListBoxItem item && item.CanSelect)
                {
                    item.IsSelected = false;
                }
            }
        }

        private void SelectItem(ExtendedListBoxItem item, bool value)
        {
            // Every single-item change moves the Shift anchor to the currently focused index,
            // whether the item is being selected or deselected.
            _lastSelectedIndex = _focusedIndex;

            item.IsSelected = value;
            if (value)
            {
                _lastSelectedItem = item;
            }
        }

        private IEnumerable<int> GetIndexRange(int startIndex, int endIndex)
        {
            // Both ends are inclusive, and the order follows the arguments: (2, 5) yields 2,3,4,5
            // and (5, 2) yields 5,4,3,2.
            if (startIndex <= endIndex)
            {
                for (var index = startIndex; index <= endIndex; ++index)
                {
                    yield return index;
                }
            }
            else
            {
                for (var index = startIndex; index >= endIndex; --index)
                {
                    yield return index;
                }
            }
        }

        private void SelectAllExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            SelectAll();
            e.Handled = true;
        }
    }
}
