/*
 * Keeps SelectedItems in step with the IsSelected state of the items by subscribing to each item's
 * IsSelectedChanged while it is a member.
 */
using System;
using System.Collections.ObjectModel;

namespace VideoOS.UI.Common.WPF.Utils
{
    /// <summary>
    /// An observable collection of selectable items that keeps the selected ones in <see cref="SelectedItems"/>,
    /// in the order they were selected; an item that leaves the collection leaves the selection too.
    /// </summary>
    public class MultiSelectObservableCollection<T> : ObservableCollection<T> where T : ISelectable
    {
        public ObservableCollection<T> SelectedItems { get; } = new ObservableCollection<T>();

        protected override void InsertItem(int index, T item)
        {
            // Attached after insertion, so an item that is already selected joins SelectedItems on
            // arrival.
            base.InsertItem(index, item);
            Attach(item);
        }

        protected override void SetItem(int index, T item)
        {
            // The outgoing item is detached first, which removes it from the selection and
            // unsubscribes its event.
            Detach(this[index]);
            base.SetItem(index, item);
            Attach(item);
        }

        protected override void RemoveItem(int index)
        {
            Detach(this[index]);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            // Unsubscribes each item directly and clears the selection once, rather than removing
            // items from it one by one.
            foreach (T item in this)
            {
                item.IsSelectedChanged -= Item_IsSelectedChanged;
            }
            SelectedItems.Clear();
            base.ClearItems();
        }

        private void Attach(T item)
        {
            item.IsSelectedChanged += Item_IsSelectedChanged;
            if (item.IsSelected)
            {
                SelectedItems.Add(item);
            }
        }

        private void Detach(T item)
        {
            item.IsSelectedChanged -= Item_IsSelectedChanged;
            SelectedItems.Remove(item);
        }

        private void Item_IsSelectedChanged(object sender, EventArgs e)
        {
            T item = (T)sender;
            // The Contains check keeps an item from being listed twice if it reports being
            // selected again.
            if (item.IsSelected && !SelectedItems.Contains(item))
            {
                SelectedItems.Add(item);
            }
            else if (!item.IsSelected)
            {
                // Remove does nothing if the item was not listed.
                SelectedItems.Remove(item);
            }
        }
    }
}
