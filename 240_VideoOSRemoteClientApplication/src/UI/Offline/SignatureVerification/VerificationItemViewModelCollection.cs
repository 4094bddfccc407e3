/*
 * Observable collection of verification rows that reduces changes in which rows are marked to a
 * single SelectionChanged event and keeps HasSelectedItems current. It subscribes to
 * PropertyChanged on each added row and unsubscribes removed or cleared rows. A change to
 * IsSelectedForVerification, adding or removing a marked row, or a reset while something was
 * marked each go through OnSelectionChanged, which recomputes HasSelectedItems before raising the
 * event.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace VideoOS.RemoteClient.Application.UI.Offline.SignatureVerification
{
    public class VerificationItemViewModelCollection : ObservableCollection<VerificationItemViewModel>
    {
        internal event EventHandler<SelectionChangedEventArgs> SelectionChanged;
        private bool _hasSelectedItems;

        public bool HasSelectedItems
        {
            get { return _hasSelectedItems; }
            set 
            { 
                if(_hasSelectedItems != value)
                {
                    _hasSelectedItems = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(HasSelectedItems)));
                }
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            // A Reset lists no old items, so a clear that drops marked rows is detected from the
            // HasSelectedItems value held before the reset.
            bool eraseSelection = e.Action == NotifyCollectionChangedAction.Reset && HasSelectedItems;
            var oldItems = e.OldItems;
            if(oldItems != null)
            {
                foreach (var oldItem in oldItems)
                {
                    VerificationItemViewModel item = oldItem as VerificationItemViewModel;
                    if (item != null)
                    {
                        // Removing a marked row changes the selection; removing an unmarked row
                        // raises nothing.
                        if(item.IsSelectedForVerification)
                        {
                            eraseSelection = true; 
                        }
                        item.PropertyChanged -= VerificationItem_PropertyChanged;
                    }
                }
            }
            var newItems = e.NewItems;
            if (newItems != null)
            {
                foreach (var newItem in newItems)
                {
                    VerificationItemViewModel item = newItem as VerificationItemViewModel;
                    if (item != null)
                    {
                        // A row added already marked counts as a selection change, which is how
                        // pre-marked rows from the dialog's Initialize enable the Verify button.
                        if (item.IsSelectedForVerification)
                        {
                            eraseSelection = true;
                        }
                        item.PropertyChanged += VerificationItem_PropertyChanged;
                    }
                }
            }
            if(eraseSelection)
            {
                OnSelectionChanged(new SelectionChangedEventArgs());
            }
        }

        /// <summary>
        /// Handlers are detached here, while Items still holds the rows, because the Reset raised
        /// by base.ClearItems carries no old items to unsubscribe in OnCollectionChanged.
        /// </summary>
        protected override void ClearItems()
        {
            foreach (var item in Items)
            {
                if (item != null)
                {
                    item.PropertyChanged -= VerificationItem_PropertyChanged;
                }
            }
            base.ClearItems();
        }

        private void VerificationItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(VerificationItemViewModel.IsSelectedForVerification))
            {
                OnSelectionChanged(new SelectionChangedEventArgs());
            }
        }

        /// <summary>
        /// Rescans every row on each selection change; the setter raises PropertyChanged only when
        /// the result flips.
        /// </summary>
        private void UpdateHasSelectedItems()
        {
            var selectedItems = Items
                .Where(item => item.IsSelectedForVerification);
            HasSelectedItems = selectedItems.Any();
        }
        
        /// <summary>
        /// HasSelectedItems is updated before listeners run, so the dialog's SetReadyState reads
        /// the new value.
        /// </summary>
        protected virtual void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            UpdateHasSelectedItems();
            SelectionChanged?.Invoke(this, e);
        }
    }
}
