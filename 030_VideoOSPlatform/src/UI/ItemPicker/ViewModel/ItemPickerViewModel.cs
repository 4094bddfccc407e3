using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using VideoOS.Platform.UI.ItemPicker.Data;

namespace VideoOS.Platform.UI.ItemPicker.ViewModel
{
    /// <summary>
    /// The state of an item picker: the tree of the items to pick from (<see cref="RootItems"/>),
    /// built from <see cref="Items"/> and their children and filtered by kind and by
    /// <see cref="IsVisibleCallback"/>, and the picked items (<see cref="SelectedItems"/>). In
    /// multi-select mode a picked item is added to the selection, otherwise it replaces it.
    /// </summary>
    internal class ItemPickerViewModel : ViewModelBase, IDisposable
    {
        private IEnumerable<Item> _items;
        private List<Guid> _kindsFilter;
        private Func<Item, bool> _isVisibleCallback;
        private SelectionModeOptions _selectionMode = SelectionModeOptions.SingleSelect;
        private bool _allowGroupSelection;
        private bool _autoExpand;
        private bool _searchEnabled;
        private string _tableHeader;
        private string _searchPlaceholderText;
        private string _removeActionTooltip;
        private string _emptyListOverlayText;
        private string _errorText;

        public ItemPickerViewModel()
        {
            SelectedItems.CollectionChanged += SelectedItems_CollectionChanged;
        }

        public event EventHandler SelectedItemChanged;

        /// <summary>
        /// The nodes at the top of the tree.
        /// </summary>
        public ObservableCollection<DrarivelConfigItemViewModel> RootItems { get; } = new ObservableCollection<DrarivelConfigItemViewModel>();

        public ObservableCollection<DrarivelConfigItemViewModel> SelectedItems { get; } = new ObservableCollection<DrarivelConfigItemViewModel>();

        /// <summary>
        /// The items at the top of the tree; their children are added below them.
        /// </summary>
        public IEnumerable<Item> Items
        {
            set
            {
                _items = value;
                BuildTree();
            }
        }

        /// <summary>
        /// The kinds of item that can be picked; null or empty allows all kinds. Folders stay in the
        /// tree while they hold an item of one of the kinds.
        /// </summary>
        public List<Guid> KindsFilter
        {
            get => _kindsFilter;
            set
            {
                _kindsFilter = value;
                BuildTree();
                OnPropertyChanged(nameof(KindsFilter));
            }
        }

        public Func<Item, bool> IsVisibleCallback
        {
            set
            {
                _isVisibleCallback = value;
                BuildTree();
            }
        }

        public Func<Item, bool> IsValidSelectionCallback { get; set; }

        /// <summary>
        /// Gives the item to select in place of a picked item; null picks nothing.
        /// </summary>
        public Func<Item, Item> ReplaceSelectionCallback { get; set; }

        /// <summary>
        /// Selects these items, in place of the current selection.
        /// </summary>
        public List<Item> PreSelectedItemsCollection
        {
            set
            {
                SelectedItems.Clear();
                foreach (var item in value)
                {
                    SelectedItems.Add(CreateNode(item));
                }
            }
        }

        public SelectionModeOptions SelectionMode
        {
            get => _selectionMode;
            set
            {
                if (_selectionMode == value)
                {
                    return;
                }

                _selectionMode = value;
                OnPropertyChanged(nameof(SelectionMode));
                OnPropertyChanged(nameof(IsMultiSelection));
            }
        }

        public bool IsMultiSelection
        {
            get => SelectionMode == SelectionModeOptions.MultiSelect;
            set => SelectionMode = value ? SelectionModeOptions.MultiSelect : SelectionModeOptions.SingleSelect;
        }

        /// <summary>
        /// Whether folders and groups can be picked as well as single items.
        /// </summary>
        public bool AllowGroupSelection
        {
            get => _allowGroupSelection;
            set
            {
                _allowGroupSelection = value;
                OnPropertyChanged(nameof(AllowGroupSelection));
            }
        }

        /// <summary>
        /// Whether the nodes of the tree show expanded.
        /// </summary>
        public bool AutoExpand
        {
            get => _autoExpand;
            set
            {
                _autoExpand = value;
                SetAutoExpand(RootItems, value);
                OnPropertyChanged(nameof(AutoExpand));
            }
        }

        public bool SearchEnabled
        {
            get => _searchEnabled;
            set
            {
                _searchEnabled = value;
                OnPropertyChanged(nameof(SearchEnabled));
            }
        }

        public string TableHeader
        {
            get => _tableHeader;
            set
            {
                _tableHeader = value;
                OnPropertyChanged(nameof(TableHeader));
            }
        }

        public string SearchPlaceholderText
        {
            get => _searchPlaceholderText;
            set
            {
                _searchPlaceholderText = value;
                OnPropertyChanged(nameof(SearchPlaceholderText));
            }
        }

        public string RemoveActionTooltip
        {
            get => _removeActionTooltip;
            set
            {
                _removeActionTooltip = value;
                OnPropertyChanged(nameof(RemoveActionTooltip));
            }
        }

        public string EmptyListOverlayText
        {
            get => _emptyListOverlayText;
            set
            {
                _emptyListOverlayText = value;
                OnPropertyChanged(nameof(EmptyListOverlayText));
            }
        }

        /// <summary>
        /// The text shown when a picked item is not accepted.
        /// </summary>
        public string ErrorText
        {
            get => _errorText;
            set
            {
                _errorText = value;
                OnPropertyChanged(nameof(ErrorText));
            }
        }

        /// <summary>
        /// Picks the item of a node: folders only when group selection is allowed, and only items
        /// that IsValidSelectionCallback accepts, possibly replaced by ReplaceSelectionCallback.
        /// </summary>
        public void AppendItemPicked(DrarivelConfigItemViewModel itemViewModel)
        {
            var item = itemViewModel?.DrarivelItem;
            if (item == null || (item.FQID.FolderType != FolderType.No && !AllowGroupSelection))
            {
                return;
            }

            if (IsValidSelectionCallback != null && !IsValidSelectionCallback(item))
            {
                return;
            }

            if (ReplaceSelectionCallback != null)
            {
                var replacement = ReplaceSelectionCallback(item);
                if (replacement == null)
                {
                    return;
                }

                if (!ReferenceEquals(replacement, item))
                {
                    itemViewModel = CreateNode(replacement);
                }
            }

            if (SelectionMode == SelectionModeOptions.MultiSelect)
            {
                if (!SelectedItems.Any(selected => selected.DrarivelItem.FQID.Equals(itemViewModel.DrarivelItem.FQID)))
                {
                    SelectedItems.Add(itemViewModel);
                }
            }
            else
            {
                SelectedItems.Clear();
                SelectedItems.Add(itemViewModel);
            }
        }

        public void RemoveAllSelectedItems()
        {
            SelectedItems.Clear();
        }

        public void Dispose()
        {
            SelectedItems.CollectionChanged -= SelectedItems_CollectionChanged;
        }

        private void SelectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SelectedItemChanged?.Invoke(this, EventArgs.Empty);
        }

        private void BuildTree()
        {
            RootItems.Clear();
            if (_items == null)
            {
                return;
            }

            foreach (var item in _items)
            {
                var node = CreateVisibleNode(item);
                if (node != null)
                {
                    RootItems.Add(node);
                }
            }
        }

        /// <summary>
        /// The node of an item with its visible children, or null when the item is hidden, or is of
        /// another kind than those filtered on and holds none of them.
        /// </summary>
        private DrarivelConfigItemViewModel CreateVisibleNode(Item item)
        {
            if (item == null || (_isVisibleCallback != null && !_isVisibleCallback(item)))
            {
                return null;
            }

            var node = CreateNode(item);
            if (item.FQID.FolderType != FolderType.No || item.HasChildren == HasChildren.Yes)
            {
                node.ChildItems = new ObservableCollection<DrarivelConfigItemViewModel>(item.GetChildren().Select(CreateVisibleNode).Where(child => child != null));
            }

            var isOfFilteredKind = _kindsFilter == null || _kindsFilter.Count == 0 || _kindsFilter.Contains(item.FQID.Kind);
            return isOfFilteredKind || node.ChildItems.Count > 0 ? node : null;
        }

        private DrarivelConfigItemViewModel CreateNode(Item item)
        {
            return new DrarivelConfigItemViewModel { DrarivelItem = item, AutoExpand = _autoExpand };
        }

        private static void SetAutoExpand(IEnumerable<DrarivelConfigItemViewModel> nodes, bool autoExpand)
        {
            foreach (var node in nodes)
            {
                node.AutoExpand = autoExpand;
                SetAutoExpand(node.ChildItems, autoExpand);
            }
        }
    }
}
