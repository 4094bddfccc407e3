using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using VideoOS.Platform.UI.Commands;

namespace VideoOS.Platform.UI.ItemPicker.ViewModel
{
    /// <summary>
    /// The state of an item picker window: its texts and buttons, around the item picker whose view
    /// model is handed to <see cref="Initialize"/>. SelectedItemChanged is raised when the picked
    /// items change and when OK or Cancel asks the window to close (<see cref="Close"/>).
    /// </summary>
    internal class ItemPickerWindowViewModel : ViewModelBase, IDisposable
    {
        private ItemPickerViewModel _itemPickerViewModel;
        private string _header;
        private string _description;
        private string _acceptButtonText;
        private string _cancelButtonText;

        public ItemPickerWindowViewModel()
        {
            OkCommand = new DelegateCommand(parameter => RequestClose(parameter as Window));
            CancelCommand = new DelegateCommand(parameter =>
            {
                // Cancelling leaves nothing picked.
                _itemPickerViewModel?.RemoveAllSelectedItems();
                RequestClose(parameter as Window);
            });
        }

        public event EventHandler SelectedItemChanged;

        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }

        /// <summary>
        /// True once OK or Cancel has been chosen.
        /// </summary>
        public bool Close { get; private set; }

        /// <summary>
        /// False while a selection is set from outside, so that setting it does not close a window
        /// that closes on the first pick.
        /// </summary>
        public bool AutoCloseOnSelectModeReady { get; private set; } = true;

        public IEnumerable<Item> Items
        {
            set => _itemPickerViewModel.Items = value;
        }

        public IEnumerable<Item> SelectedItems
        {
            get => _itemPickerViewModel.SelectedItems.Select(itemViewModel => itemViewModel.DrarivelItem).ToList();
            set
            {
                AutoCloseOnSelectModeReady = false;
                try
                {
                    _itemPickerViewModel.PreSelectedItemsCollection = value.ToList();
                }
                finally
                {
                    AutoCloseOnSelectModeReady = true;
                }
            }
        }

        public Func<Item, bool> IsValidSelectionCallback
        {
            set => _itemPickerViewModel.IsValidSelectionCallback = value;
        }

        public Func<Item, Item> ReplaceSelectionCallback
        {
            set => _itemPickerViewModel.ReplaceSelectionCallback = value;
        }

        public Func<Item, bool> IsVisibleCallback
        {
            set => _itemPickerViewModel.IsVisibleCallback = value;
        }

        public SelectionModeOptions SelectionMode
        {
            get => _itemPickerViewModel.SelectionMode;
            set => _itemPickerViewModel.SelectionMode = value;
        }

        public bool AutoExpand
        {
            get => _itemPickerViewModel.AutoExpand;
            set => _itemPickerViewModel.AutoExpand = value;
        }

        public bool SearchEnabled
        {
            get => _itemPickerViewModel.SearchEnabled;
            set => _itemPickerViewModel.SearchEnabled = value;
        }

        public string TableHeader
        {
            get => _itemPickerViewModel.TableHeader;
            set => _itemPickerViewModel.TableHeader = value;
        }

        public string SearchPlaceholderText
        {
            get => _itemPickerViewModel.SearchPlaceholderText;
            set => _itemPickerViewModel.SearchPlaceholderText = value;
        }

        public string RemoveActionTooltip
        {
            get => _itemPickerViewModel.RemoveActionTooltip;
            set => _itemPickerViewModel.RemoveActionTooltip = value;
        }

        public string EmptyListOverlayText
        {
            get => _itemPickerViewModel.EmptyListOverlayText;
            set => _itemPickerViewModel.EmptyListOverlayText = value;
        }

        public string Header
        {
            get => _header;
            set
            {
                _header = value;
                OnPropertyChanged(nameof(Header));
            }
        }

        public string Description
        {
            get => _description;
            set
            {
                _description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

        public string AcceptButtonText
        {
            get => _acceptButtonText;
            set
            {
                _acceptButtonText = value;
                OnPropertyChanged(nameof(AcceptButtonText));
            }
        }

        public string CancelButtonText
        {
            get => _cancelButtonText;
            set
            {
                _cancelButtonText = value;
                OnPropertyChanged(nameof(CancelButtonText));
            }
        }

        /// <summary>
        /// Ties the window to the item picker shown in it.
        /// </summary>
        public void Initialize(ItemPickerViewModel itemPickerViewModel)
        {
            _itemPickerViewModel = itemPickerViewModel;
            _itemPickerViewModel.SelectedItemChanged += ItemPickerViewModel_SelectedItemChanged;
        }

        public void Dispose()
        {
            if (_itemPickerViewModel != null)
            {
                _itemPickerViewModel.SelectedItemChanged -= ItemPickerViewModel_SelectedItemChanged;
            }
        }

        private void ItemPickerViewModel_SelectedItemChanged(object sender, EventArgs e)
        {
            SelectedItemChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Tells the window to close through SelectedItemChanged and Close; a window given as the
        /// command parameter is closed here.
        /// </summary>
        private void RequestClose(Window window)
        {
            Close = true;
            SelectedItemChanged?.Invoke(this, EventArgs.Empty);
            window?.Close();
        }
    }
}
