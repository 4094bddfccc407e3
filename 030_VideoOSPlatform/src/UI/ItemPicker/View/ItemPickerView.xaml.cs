using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.Platform.UI.ItemPicker.Data;
using VideoOS.Platform.UI.ItemPicker.ViewModel;

namespace VideoOS.Platform.UI.ItemPicker.View
{
    ///<summary> Interaction logic for ItemPickerView.xaml </summary>
    internal partial class ItemPickerView : IDisposable
    {
        /// <summary>
        /// Add all the items to a list that should be used in the tree
        /// </summary>
        public IEnumerable<Item> Items { set { _viewModel.Items = value; } }

        /// <summary>
        /// Get all the selected Items
        /// </summary>
        public IEnumerable<Item> SelectedItems { get { return _viewModel.SelectedItems.Select(x => x.DrarivelItem); } }

        /// <summary>
        /// Used to filter what items should be displayed in the UserControl
        /// </summary>
        public List<Guid> KindFilter { get { return _viewModel.KindsFilter; } set { _viewModel.KindsFilter = value; } }

        /// <summary>
        /// Items in treeview should be expanded automatically
        /// </summary>
        public bool AutoExpand { get { return _viewModel.AutoExpand; } set { _viewModel.AutoExpand = value; } }

        /// <summary>
        /// Callback defining if an item is visible or not
        /// </summary>
        public Func<Item, bool> IsVisibleCallback { set { _viewModel.IsVisibleCallback = value; } }

        /// <summary>
        /// Callback defining if an item is valid selection or not
        /// </summary>
        public Func<Item, bool> IsValidSelectionCallback { set { _viewModel.IsValidSelectionCallback = value; } }

        /// <summary>
        /// Callback delegate when a new <see cref="SelectedItems"/> has been added. <para/>
        /// If <see cref="IsMultiSelection"/> = false, then this is the same as the only selected item.
        /// </summary>
        public delegate void SelectedItemChangedEvent(object sender, EventArgs e);
        public event SelectedItemChangedEvent SelectedItemChanged;

        /// <summary>
        /// Set to true if more than one item can be selected at a time.
        /// This is only used when SelectionMode = <see cref="Utilities.SelectionModeOptions.Default"/>
        /// </summary>
        public bool IsMultiSelection { get { return _viewModel.IsMultiSelection; } set { _viewModel.IsMultiSelection = value; } }

        /// <summary>
        /// Set to true if group items can be selected
        /// </summary>
        public bool AllowGroupSelection { get { return _viewModel.AllowGroupSelection; } set { _viewModel.AllowGroupSelection = value; } }

        /// <summary>
        /// This is only used when SelectionMode = <see cref="Utilities.SelectionModeOptions.MultiSelect"/>
        /// </summary>
        public string TableHeader { get { return _viewModel.TableHeader; } set { _viewModel.TableHeader = value; } }

        private bool _isDisposed;
        private readonly ItemPickerViewModel _viewModel;

        public ItemPickerView()
        {
            InitializeComponent();

            _viewModel = new ItemPickerViewModel();
            _viewModel.SelectedItemChanged += HandleSelectedItemChanged;
            _viewModel.PropertyChanged += SetVisibilityViewMode;

            DataContext = _viewModel;
        }

        private void SetVisibilityViewMode(object sender, PropertyChangedEventArgs e)
        {
            // Only selection mode and multi-selection changes affect layout; every other property
            // change is ignored.
            if (e.PropertyName != nameof(_viewModel.SelectionMode) && e.PropertyName != nameof(_viewModel.IsMultiSelection)) return;

            // MultiSelect shows the tree plus the chosen-items table with Remove All; every other
            // mode shows only the single tree.
            if (_viewModel.SelectionMode == SelectionModeOptions.MultiSelect)
            {
                RemoveAll.Visibility = Visibility.Visible;
                MultiItemGrid.Visibility = Visibility.Visible;
                SingleItemGrid.Visibility = Visibility.Collapsed;
            }
            else
            {
                RemoveAll.Visibility = Visibility.Collapsed;
                MultiItemGrid.Visibility = Visibility.Collapsed;
                SingleItemGrid.Visibility = Visibility.Visible;
            }
        }

        private void ItemPicker_Selected(object sender, RoutedEventArgs e)
        {
            // Selection events can bubble up from nested elements, so only events that come from a
            // tree view itself are handled.
            VideoOS.Platform.UI.Controls.VideoOSTreeView item = e.OriginalSource as VideoOS.Platform.UI.Controls.VideoOSTreeView;
            if (item == null) return;

            DrarivelConfigItemViewModel vmItem = item.SelectedItem as DrarivelConfigItemViewModel;
            // Entries without an underlying item are never added to the selection.
            if (vmItem == null || vmItem.DrarivelItem == null) return;

            _viewModel.AppendItemPicked(vmItem);
        }

        private void ChosenList_MouseUpRemoveItemClick(object sender, MouseButtonEventArgs e)
        {
            // If nothing is selected in the table, item is null and Remove is called with null.
            DrarivelConfigItemViewModel item = ChosenListTable.SelectedItem as DrarivelConfigItemViewModel;
            _viewModel.SelectedItems.Remove(item);
        }

        private void RemoveAllTextBox_MouseUpClick(object sender, RoutedEventArgs e)
        {
            _viewModel.SelectedItems.Clear();
        }

        private void TreeView_ScrollView(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scrollViewer = (ScrollViewer)sender;
            // The wheel is handled here and the offset moved by the wheel delta, so the inner
            // control cannot swallow scrolling; a positive delta moves the content up.
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
            // Marking it handled stops the same wheel event from also scrolling a parent.
            e.Handled = true;
        }

        private void Table_ScrollView(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scrollViewer = (ScrollViewer)sender;
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
            e.Handled = true;
        }

        private void HandleSelectedItemChanged(object sender, EventArgs e)
        {
            // When the selection is emptied, the highlighted node in the single tree is deselected
            // too, so tree and list stay in agreement.
            if (!_viewModel.SelectedItems.Any() && SingleTreeView.SelectedItem != null)
                ((DrarivelConfigItemViewModel)SingleTreeView.SelectedItem).IsSelected = false;

            // Raised after that cleanup so listeners see a tree that matches the selection.
            SelectedItemChanged?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed && disposing)
            {
                // Handlers are detached before the view model is disposed so it cannot call back
                // into this view.
                _viewModel.SelectedItemChanged -= HandleSelectedItemChanged;
                _viewModel.PropertyChanged -= SetVisibilityViewMode;
                _viewModel.Dispose();
                _isDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
