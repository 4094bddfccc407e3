/*
 * Code-behind for the units tab that connects the source filter tree, door grid, search box and
 * multi-select combo boxes to the UnitsTabViewModel found in DataContext. Picking a custom item in
 * the source filter tree opens a dialog for choosing operationable instances, and cancelling it
 * restores the prior tree selection in the view model. Handlers that need the view model do
 * nothing when DataContext is not a UnitsTabViewModel.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.RemoteClient.AccessControl.Resources;
using VideoOS.RemoteClient.AccessControl.UI.Dialogs;
using VideoOS.RemoteClient.AccessControl.ViewModel;
using VideoOS.UI.Common.WPF.FilterTree;
using VideoOS.UI.Common.WPF.MultipleSelectComboBoxControl;
using VideoOS.UI.Common.WPF.Utils.Threading;

namespace VideoOS.RemoteClient.AccessControl.QuadaRo.WorkSpace.UnitsTab
{
    /// <summary>
    /// Interaction logic for UnitsTabUserControl.xaml
    /// </summary>
    public partial class UnitsTabUserControl
    {
        public UnitsTabUserControl()
        {
            InitializeComponent();
            Loaded += UnitsTabUserControl_Loaded;

            // The root is not selected automatically, so no search source is chosen until the user
            // picks one.
            _sourceSelectFilterTree.AutoSelectRoot = false;
            // A click inside the tree closes the dropdown that hosts it, so choosing a source
            // needs no extra click.
            _sourceSelectFilterTree.MouseLeftButtonUp += _sourceSelectFilterTree_MouseLeftButtonUp;
        }

        private void UnitsTabUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Each combo box gets a custom item labelled with the localized "more options" text,
            // set once the control has loaded.
            _operationableTypeMultiSelectComboBox.CustomItems =
                new List<CustomItem>
                {
                    new CustomItem
                    {
                        Label = Strings.MORE_OPTIONS
                    }
                };
            _stateTypeMultiSelectComboBox.CustomItems =
                new List<CustomItem>
                {
                    new CustomItem
                    {
                        Label = Strings.MORE_OPTIONS
                    }
                };
        }

        private void _sourceSelectFilterTree_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _sourceSelectDropDown.IsDropDownOpen = false;
        }

        private void _doorsDataGrid_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_doorsDataGrid.SelectedItem != null)
            {
                // Refreshing layout first lets ScrollIntoView work against the grid's current rows
                // for the newly selected item.
                _doorsDataGrid.UpdateLayout();
                _doorsDataGrid.ScrollIntoView(_doorsDataGrid.SelectedItem);
            }

            // Focus is moved to the grid only when it is already inside the access control
            // workroom, so selection changes never pull focus in from elsewhere; deferring it lets
            // the selection change finish first.
            if (this.IsKeyboardFocusWithinAccessControlWorkroom())
            {
                Dispatcher.BeginInvoke(() => _doorsDataGrid.Focus());
            }
        }

        /// <summary>
        /// Raised after typing pauses; the text is pushed to the view model, which handles the
        /// search.
        /// </summary>
        private void _searchTextBox_OnSearchTextChangedDelayed(object sender, System.EventArgs e)
        {
            if (DataContext is UnitsTabViewModel viewModel)
            {
                viewModel.SearchText = _searchTextBox.SearchText;
            }
        }

        private void _sourceSelectFilterTree_OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (!(DataContext is UnitsTabViewModel viewModel))
                return;

            // Stored even when null, which ends handling without changing the search source.
            viewModel.SelectedFilterTreeItem = e.NewValue as FilterTreeItem;
            if (viewModel.SelectedFilterTreeItem == null)
                return;

            if (viewModel.SelectedFilterTreeItem.IsCustomItem)
            {
                // The dialog starts from the current elements; a null result means it was
                // cancelled.
                var result = SelectAccessControlOperationableInstancesDialog.DoShowDialog(
                    viewModel.SearchSourceOperationableInstanceElements, null, null);

                if (result != null)
                {
                    // The chosen elements are stored as a read-only snapshot.
                    viewModel.SearchSourceOperationableInstanceElements = result.ToList().AsReadOnly();
                }
                else
                {
                    // On cancel the previous tree item is restored and SelectedSearchSource is
                    // left unchanged.
                    viewModel.SelectedFilterTreeItem = e.OldValue as FilterTreeItem;
                }
            }
            else
            {
                // Ordinary tree items become the search source directly.
                viewModel.SelectedSearchSource = viewModel.SelectedFilterTreeItem;
            }
        }
    }
}
