/*
 * Holds the receipt view model shown by the view and the font sizes offered for it; the selected
 * font size is read from and written to the current receipt view model, so one must be set first.
 */
using System.Collections.ObjectModel;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.Transact.ClientPlugin.ReceiptControl
{
    public class TransactViewModel : ViewModelBase
    {
        private ReceiptViewModel _receiptViewModel;

        public TransactViewModel()
        {
            FontSizes = new ObservableCollection<FontSize>
            {
                FontSize.Small,
                FontSize.Medium,
                FontSize.Large
            };
        }

        public virtual FontSize SelectedReceiptFontSize
        {
            get { return _receiptViewModel.SelectedFontSize; }
            set { _receiptViewModel.SelectedFontSize = value; }
        }

        public ObservableCollection<FontSize> FontSizes { get; }

        public ReceiptViewModel ReceiptViewModel
        {
            get { return _receiptViewModel; }
            set
            {
                _receiptViewModel = value;
                SetProperty(ref _receiptViewModel, value);
            }
        }
    }
}
