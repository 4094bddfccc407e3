using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.Platform.UI.Controls;
using VideoOS.Platform.UI.ItemPicker.Data;
using VideoOS.Platform.UI.ItemPicker.ViewModel;

namespace VideoOS.Platform.UI
{
    /// <summary>
    /// A Control for managing selection of Items e.g. Cameras. This is the user control part of Item Picker. 
    /// </summary>
    public partial class ItemPickerWpfUserControl : IDisposable
    {
        #region private fields

        private bool _isDisposed;
        private readonly ItemPickerViewModel _viewModel;

        #endregion

        #region Internal Properties

        internal string ErrorText
        {
            get => _viewModel.ErrorText;
            set => _viewModel.ErrorText = value;
        }
        #endregion

        #region public properties

        #region Properties from viewModel

        /// <summary>
        /// get/set all selectable items available in item picker
        /// note: The client may not realize that the item will be a selectable item, if so there should have been a hint in the query parameter (overrideQuery).
        /// </summary>
        public IEnumerable<Item> Items
        {
            set => _viewModel.Items = value;
        }

        /// <summary>
        /// Get/Set IEnumerable<Item> containing the selected Items
        /// Note: before selection, confirmed and closed window, only place to read out selection is this property.
        /// </summary>
        public IEnumerable<Item> SelectedItems
        {
            // Unwraps each selected view model to the platform Item it wraps; evaluated lazily on
            // each enumeration.
            get => _viewModel.SelectedItems.Select(x => x.DrarivelItem);
            // Stored as a list copy, so later changes to the caller's sequence do not affect the
            // preselection; a null value throws here.
            set => _viewModel.PreSelectedItemsCollection = value.ToList();
        }

        /// <summary>
        /// Obsolete, do not use
        /// </summary>
        public List<Guid> KindsFilter
        {
            get => _viewModel.KindsFilter;
            set => _viewModel.KindsFilter = value;
        }
        
        /// <summary>
        /// Get/Set property for if the tree structures to start out expanded. Default is true.
        /// </summary>
        public bool AutoExpand {
            get => _viewModel.AutoExpand;
            set => _viewModel.AutoExpand = value;
        }

        /// <summary>
        /// Get/Set property for if the search function should exist or not.
        /// </summary>
        public bool SearchEnabled {
            get => _viewModel.SearchEnabled;
            set => _viewModel.SearchEnabled = value;
        }
        
        /// <summary>
        /// Callback function for determine if an item is visible in the picker or not. Optional, not visible means that the item stays selected, but is impossible to deselect.
        /// </summary>
        public Func<Item, bool> IsVisibleCallback
        {
            set => _viewModel.IsVisibleCallback = value;
        }

        /// <summary>
        /// Callback function for determine if an item is valid selection target. Optional, only need to set if custom restriction exists.
        /// </summary>
        public Func<Item, bool> IsValidSelectionCallback
        {
            set => _viewModel.IsValidSelectionCallback = value;
        }

        /// <summary>
        /// Callback function for when the picker replaces a selection. Optional, only need to set if custom replacement mechanism exists.
        /// </summary>
        public Func<Item, Item> ReplaceSelectionCallback
        {
            set => _viewModel.ReplaceSelectionCallback = value;
        }

        /// <summary>
        /// Sets the selection mode to either allow or not allow multiple selection, default is Single selection mode.
        /// </summary>
        public bool IsMultiSelection
        {
            get => _viewModel.IsMultiSelection;
            set => _viewModel.IsMultiSelection = value;
        }

        /// <summary>
        /// Get/Set property for if selection of groups is allowed. Default is true.
        /// </summary>
        public bool AllowGroupSelection
        {
            get => _viewModel.AllowGroupSelection;
            set => _viewModel.AllowGroupSelection = value;
        }

        /// <summary>
        /// Text in the header of the right side table
        /// </summary>
        public string TableHeader
        {
            get => _viewModel.TableHeader;
            set => _viewModel.TableHeader = value;
        }
        
        /// <summary>
        /// Placeholder text in the search text box in the right side table
        /// </summary>
        public string SearchPlaceholderText
        {
            get => _viewModel.SearchPlaceholderText;
            set => _viewModel.SearchPlaceholderText = value;
        }
        
        /// <summary>
        /// Text displayed over the X to remove selection of item
        /// </summary>
        public string RemoveActionTooltipText
        {
            get => _viewModel.RemoveActionTooltip;
            set => _viewModel.RemoveActionTooltip = value;
        }
        
        /// <summary>
        /// Text displayed in middle of the right side table when no item is selected
        /// </summary>
        public string EmptyListOverlayText
        {
            get => _viewModel.EmptyListOverlayText;
            set => _viewModel.EmptyListOverlayText = value;
        }
        
        #endregion Properties from viewModel.

        #endregion

        #region Event delegates
        /// <summary>
        /// Callback handler for when the selection changes
        /// </summary>
        /// <param name="sender"> The object sending the calback </param>
        /// <param name="e"> The arguments for the callback </param>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "object")]
        public delegate void SelectedItemChangedEvent(object sender, EventArgs e);
        #endregion

        #region Event
        /// <summary>
        /// Event triggered when selection has changed in picker
        /// </summary>
        public event SelectedItemChangedEvent SelectedItemChanged;
        #endregion Event

        #region Constructor
        /// <summary>
        /// Create a new Item Picker User Control
        /// </summary>
        /// 
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public ItemPickerWpfUserControl()
        {
            InitializeComponent();
            _viewModel = new ItemPickerViewModel();
            _viewModel.SelectedItemChanged += HandleSelectedItemChanged;
            // Only SelectionMode and IsMultiSelection changes matter to the layout; other property
            // changes are ignored in the handler.
            _viewModel.PropertyChanged += SetVisibilityViewMode;
            DataContext = _viewModel;
            // Applies the initial layout, since the view model's starting mode raises no change
            // event.
            ChangeVisibilityViewMode();
        }

        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "object")]
        private void SetVisibilityViewMode(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName != nameof(_viewModel.SelectionMode) &&
                e.PropertyName != nameof(_viewModel.IsMultiSelection))
                return;
            
            ChangeVisibilityViewMode();
        }

        private void ChangeVisibilityViewMode()
        {
            // Every mode except MultiSelect, including AutoCloseOnSelect, uses the single tree
            // layout; only MultiSelect shows the chosen-items table and the remove-all button.
            if (_viewModel.SelectionMode != SelectionModeOptions.MultiSelect)
            {
                RemoveAll.Visibility = Visibility.Collapsed;
                MultiItemGrid.Visibility = Visibility.Collapsed;
                SingleItemGrid.Visibility = Visibility.Visible;
            }
            else
            {
                RemoveAll.Visibility = Visibility.Visible;
                MultiItemGrid.Visibility = Visibility.Visible;
                SingleItemGrid.Visibility = Visibility.Collapsed;
            }
        }
        #endregion

        #region Event handling
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "sender")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "e")]
        private void ItemPicker_Selected(object sender, MouseButtonEventArgs e)
        {
            // Clicks can come from elements other than the tree, and tree entries without an item
            // behind them are not pickable, so those are ignored.
            if (!(e.Source is VideoOSTreeView source))
            {
                return;
            }
            if (!(source.SelectedItem is DrarivelConfigItemViewModel selectedItem))
            {
                return;
            }
            if (selectedItem.DrarivelItem == null)
            {
                return;
            }
            _viewModel.AppendItemPicked(selectedItem);
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "e")]
        private void TreeView_ScrollView(object sender, MouseWheelEventArgs e)
        {
            var treeView = (ScrollViewer)sender;
            // Subtracting the wheel delta scrolls down for a negative delta; marking it handled
            // keeps the nested tree from scrolling as well.
            treeView.ScrollToVerticalOffset(treeView.VerticalOffset - e.Delta);
            e.Handled = true;
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "e")]
        private void Table_ScrollView(object sender, MouseWheelEventArgs e)
        {
            var treeView = (ScrollViewer)sender;
            treeView.ScrollToVerticalOffset(treeView.VerticalOffset - e.Delta);
            e.Handled = true;
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "sender")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "e")]
        private void RemoveAllTextBox_MouseUpClick(object sender, RoutedEventArgs e)
        {
            _viewModel.RemoveAllSelectedItems();
        }
        
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "sender")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "e")]
        private void HandleSelectedItemChanged(object sender, EventArgs e)
        {
            // This is required to be done here due to TreeViewItems being virtualized, look at IsSelected in ItemViewModel.cs for more info.
            if (!_viewModel.SelectedItems.Any() && SingleTreeView.SelectedItem != null)
            {
                ((DrarivelConfigItemViewModel)SingleTreeView.SelectedItem).IsSelected = false;
            }
            // Raised after the tree is brought in line, so listeners see a consistent view.
            SelectedItemChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion Event handling

        #region Private Methods

        /// <summary>
        /// use the protected method
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Second calls do nothing; handlers are removed before the view model is disposed.
            if (!_isDisposed && disposing)
            {
                _viewModel.SelectedItemChanged -= HandleSelectedItemChanged;
                _viewModel.PropertyChanged -= SetVisibilityViewMode;
                _viewModel.Dispose();
                _isDisposed = true;
            }
        }

        /// <summary>
        /// do not make this method virtual use the protected method
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion Private methods
    }
}
