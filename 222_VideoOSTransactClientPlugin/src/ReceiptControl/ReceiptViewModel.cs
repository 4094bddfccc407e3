using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.Transact.ClientPlugin.ReceiptControl
{
    /// <summary>
    /// The lines a receipt control shows for one source, the selected line and the font size; the
    /// live, playback and single-transaction receipts fill the lines.
    /// </summary>
    public abstract class ReceiptViewModel : ViewModelBase
    {
        private int _maxItems;
        private TransactionItemViewModel _selectedItem;
        private FontSize _selectedFontSize = FontSize.Small;

        protected ReceiptViewModel(int maxItems)
        {
            _maxItems = maxItems;
        }

        public ObservableCollection<TransactionItemViewModel> TransactionItems { get; } = new ObservableCollection<TransactionItemViewModel>();

        /// <summary>The number of lines that fit in the control.</summary>
        public virtual int MaxItems
        {
            get { return _maxItems; }
            set { _maxItems = value; }
        }

        public virtual TransactionItemViewModel SelectedItem
        {
            get { return _selectedItem; }
            set { SetProperty(ref _selectedItem, value); }
        }

        /// <summary>Set while the code, not the user, changes <see cref="SelectedItem"/>.</summary>
        public bool ChangingSelectedItemFromCode { get; protected set; }

        public TransactionItemViewModel LastItemSelectedFromCode { get; protected set; }

        public FontSize SelectedFontSize
        {
            get { return _selectedFontSize; }
            set { SetProperty(ref _selectedFontSize, value); }
        }

        /// <summary>New lines come at the end, so the list keeps to the bottom.</summary>
        public virtual VerticalAlignment VerticalAlignment => VerticalAlignment.Bottom;

        public virtual bool AllowUserSelection => true;

        public virtual bool CanContentScroll => false;

        public abstract Guid SourceId { get; }

        public abstract Task PlayAsync();

        public abstract Task StopAsync();

        /// <summary>Called when the user moved the selection with the arrow keys.</summary>
        public virtual void SelectionChangedByUserKey()
        {
        }
    }
}
