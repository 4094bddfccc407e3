/*
 * Keeps a ListBox's selection and an IMultipleSelectionHandler's selection in step in both
 * directions. Attaching a handler stores a weak reference to the list in the handler's Tag, copies
 * the handler's selection into the list, then subscribes to both sides' SelectionChanged events. A
 * per-list IsSynchronizingSelection flag is raised while either side is being written, so the
 * change events this writing provokes are ignored instead of being echoed back. After the list
 * pushes a change into the handler, the handler can ask for its own selection to be copied back.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.Administration.WpfControls.Mvvm
{
    /// <summary>
    /// Utility methods to do two way synchronization with List.SelectedItems and <see cref="IMultipleSelectionHandler"/>.
    /// </summary>
    public static class ListBoxMultipleSelection
    {
        /// <summary>
        /// These are cached boxes for the synchronizing flag. GetIsSynchronizingSelection compares
        /// by reference, so only values stored through SetIsSynchronizingSelection, which always
        /// stores one of these two objects, read back as true.
        /// </summary>
        private static readonly object TrueBoxed = true;
        private static readonly object FalseBoxed = false;

        // ReSharper disable InconsistentNaming : Conform to DependencyProperty pattern
        public static readonly DependencyProperty MultipleSelectHandlerProperty =
            DependencyProperty.RegisterAttached(
                "MultipleSelectHandler",
                typeof(IMultipleSelectionHandler),
                typeof(ListBoxMultipleSelection),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None, OnSelectedHandlerChanged));

        public static readonly DependencyProperty IsSynchronizingSelectionProperty = DependencyProperty.RegisterAttached("IsSynchronizingSelection",
            typeof(object), typeof(ListBoxMultipleSelection), new PropertyMetadata(FalseBoxed));

        // ReSharper restore InconsistentNaming

        public static void SetMultipleSelectHandler(DependencyObject element, IMultipleSelectionHandler value)
        {
            if ((element as ListBox) == null)
            {
                throw new System.ArgumentException("Only ListBox is supported", "element");
            }
            element.SetValue(MultipleSelectHandlerProperty, value);
        }

        public static IMultipleSelectionHandler GetMultipleSelectHandler(DependencyObject element)
        {
            if (element == null)
            {
                throw new System.ArgumentNullException("element");
            }

            return (IMultipleSelectionHandler)element.GetValue(MultipleSelectHandlerProperty);
        }

        /// <summary>
        /// Detaches the previous handler from both events and clears its Tag before wiring the new
        /// one, and a null new value leaves the list unsynchronized. The initial copy into the list
        /// runs before the list's event is subscribed.
        /// </summary>
        private static void OnSelectedHandlerChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            var listBox = d as ListBox;
            if (args.OldValue != null)
            {
                var handler = (IMultipleSelectionHandler)args.OldValue;
                handler.SelectionChanged -= OnHandlerSelectionChanged;
                handler.Tag = null;

                listBox.SelectionChanged -= OnListSelectionChanged;    
            }

            if (args.NewValue == null)
            {
                return;
            }

            var newHandler = (IMultipleSelectionHandler)args.NewValue;
            newHandler.Tag = new WeakReference<ListBox>(listBox);

            SynchronizeHandlerToList(newHandler, listBox);

            listBox.SelectionChanged += OnListSelectionChanged;
            newHandler.SelectionChanged += OnHandlerSelectionChanged;
        }

        private static void OnHandlerSelectionChanged(object sender, System.EventArgs e)
        {
            var handler = (IMultipleSelectionHandler)sender;
            var listboxWeak = (WeakReference<ListBox>)handler.Tag;
            ListBox listbox;
            // The handler holds the list only weakly. Once the list is gone, or the Tag has been
            // cleared, this handler detaches itself instead of syncing.
            if (listboxWeak == null || !listboxWeak.TryGetTarget(out listbox))
            {
                handler.SelectionChanged -= OnHandlerSelectionChanged;
                return;
            }

            // The flag is set while the list is pushing its own selection into the handler, so the
            // handler event that push causes is not echoed back.
            if (GetIsSynchronizingSelection(listbox))
            {
                return;
            }
            SynchronizeHandlerToList(handler, listbox);
        }

        private static void SynchronizeHandlerToList(IMultipleSelectionHandler handler, ListBox list)
        {
            SetIsSynchronizingSelection(list, true);
            try
            {
                // A single-selection list holds one item, so only the handler's first item is
                // applied, or null when it has none: handler items [A, B] leave A selected.
                if (list.SelectionMode == SelectionMode.Single)
                {
                    var newSelectedItems = new List<object>();
                    // Items are copied under the handler's SyncRoot, so this enumeration does not
                    // interleave with other code that takes the same lock.
                    lock (handler.SyncRoot)
                    {
                        foreach (var item in handler.SelectedItems)
                        {
                            newSelectedItems.Add(item);
                        }
                    }
                    if (newSelectedItems.Count == 0)
                    {
                        list.SelectedItem = null;
                    }
                    else
                    {
                        list.SelectedItem = newSelectedItems[0];
                    }
                    return;
                }
  
                // Clearing first makes the list end with exactly the handler's items. List events
                // raised by these changes are ignored because the flag is set.
                list.SelectedItems.Clear();
                lock (handler.SyncRoot)
                {
                    foreach (var item in handler.SelectedItems)
                    {
                        list.SelectedItems.Add(item);
                    }
                }
            }
            finally
            {
                // The flag is cleared in finally, so an exception while copying doesn't leave the
                // list ignoring its own events for good.
                SetIsSynchronizingSelection(list, false);
            }
        }

        private static void OnListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var listBox = (ListBox)sender;
            var handler = GetMultipleSelectHandler(listBox);

            // The flag is true when this change came from SynchronizeHandlerToList, and pushing it
            // back into the handler would loop.
            if (GetIsSynchronizingSelection(listBox))
            {
                return;
            }

            SetIsSynchronizingSelection(listBox, true);

            var newItemsSelected = false;
            try
            {
                if (listBox.SelectionMode == SelectionMode.Single)
                {
                    var updateItems = new List<object>(1);
                    if (listBox.SelectedItem != null)
                    {
                        updateItems.Add(listBox.SelectedItem);
                    }
  
                    // In single mode the handler receives a list of zero or one item.
                    newItemsSelected = handler.UpdateSelection(updateItems);
                }
                else
                {
                    newItemsSelected = handler.UpdateSelection(listBox.SelectedItems);
                }
            }
            finally
            {
                // The flag is lowered before any copy-back, because SynchronizeHandlerToList
                // raises and lowers it itself.
                SetIsSynchronizingSelection(listBox, false);
            }

            // A true result from the handler makes the list be re-filled from the handler's
            // selection.
            if (newItemsSelected)
            {
                SynchronizeHandlerToList(handler, listBox);
            }
        }

        public static void SetIsSynchronizingSelection(DependencyObject element, bool value)
        {
            if ((element as ListBox) == null)
            {
                throw new System.ArgumentException("Only ListBox is supported.", "element");
            }
            element.SetValue(IsSynchronizingSelectionProperty, value ? TrueBoxed : FalseBoxed);
        }

        public static bool GetIsSynchronizingSelection(DependencyObject element)
        {
            if ((element as ListBox) == null)
            {
                throw new System.ArgumentException("Only ListBox is supported.", "element");
            }
            return ReferenceEquals(TrueBoxed, element.GetValue(IsSynchronizingSelectionProperty));
        }
    }
}
