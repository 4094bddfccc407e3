/*
 * Lets listeners veto changes to an observable collection. Each add, remove, replace or clear
 * first raises ValidationRequested with the proposed action and the items involved. The change
 * runs only if no handler cancels it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace VideoOS.UI.Common.WPF.Utils.Validation
{
    public enum ValidateCollectionChangedAction
    {
        Add,
        Remove,
        Replace,
        Clear
    }

    /// <summary>
    /// A proposed change of a ValidatingObservableCollection; a handler may cancel it.
    /// </summary>
    public class ValidateCollectionChangedEventArgs<T> : CancelEventArgs
    {
        public ValidateCollectionChangedEventArgs(ValidateCollectionChangedAction action, T newItem, T oldItem)
        {
            Action = action;
            NewItem = newItem;
            OldItem = oldItem;
        }

        public ValidateCollectionChangedAction Action { get; }
        public T NewItem { get; }
        public T OldItem { get; }
    }

    /// <summary>
    /// An observable collection whose adds, removes, replacements and clears are first offered to
    /// ValidationRequested; a cancelled change leaves the collection as it was.
    /// </summary>
    public class ValidatingObservableCollection<T> : ObservableCollection<T>
    {
        public ValidatingObservableCollection()
        {
        }

        /// <summary>
        /// No handler can be attached yet, so the initial items are never offered for validation.
        /// </summary>
        public ValidatingObservableCollection(IEnumerable<T> items) : base(items)
        {
        }

        public event EventHandler<ValidateCollectionChangedEventArgs<T>> ValidationRequested;

        private bool IsAccepted(ValidateCollectionChangedAction action, T newItem, T oldItem)
        {
            var e = new ValidateCollectionChangedEventArgs<T>(action, newItem, oldItem);
            // All handlers share one args object, so the last to set Cancel decides. With no
            // handler, the change is accepted.
            ValidationRequested?.Invoke(this, e);
            return !e.Cancel;
        }

        protected override void InsertItem(int index, T item)
        {
            // For an add, OldItem is the default of T; for a remove, NewItem is.
            if (IsAccepted(ValidateCollectionChangedAction.Add, item, default(T)))
                base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            if (IsAccepted(ValidateCollectionChangedAction.Remove, default(T), this[index]))
                base.RemoveItem(index);
        }

        protected override void SetItem(int index, T item)
        {
            // A replacement offers both the incoming item and the item currently at that index.
            if (IsAccepted(ValidateCollectionChangedAction.Replace, item, this[index]))
                base.SetItem(index, item);
        }

        protected override void ClearItems()
        {
            // A clear names no items. The collection is still full while handlers run, so they can
            // inspect it.
            if (IsAccepted(ValidateCollectionChangedAction.Clear, default(T), default(T)))
                base.ClearItems();
        }
    }
}
