/*
 * Code-behind for a data grid that keeps a cell in edit mode: editing starts when rows load or the
 * selection changes, the selection is cleared when the grid loses focus, and Enter on the last row
 * moves focus out of the grid.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VideoOS.UI.Common.WPF.LoginDialog
{
    /// <summary>
    /// Interaction logic for ProjectWidthSourcePasswordControl.xaml
    /// </summary>
    public partial class ProjectWidthSourcePasswordControl : UserControl
    {
        public ProjectWidthSourcePasswordControl()
        {
            InitializeComponent();
        }

        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            DataGrid dataGrid = sender as DataGrid;
            if (dataGrid != null && dataGrid.Items.Count > 0)
            {
                // Runs for each row as it loads, so every loaded row puts the current cell back on
                // the first row's second column; Columns[1] needs at least two columns.
                dataGrid.CurrentCell = new DataGridCellInfo(dataGrid.Items[0], dataGrid.Columns[1]);
                dataGrid.BeginEdit();
            }
        }

        private void DataGrid_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            DataGrid dataGrid = sender as DataGrid;
            if (dataGrid != null)
            {
                dataGrid.BeginEdit();
            }
        }

        private void DataGrid_LostFocus(object sender, RoutedEventArgs e)
        {
            DataGrid dataGrid = sender as DataGrid;
            if (dataGrid != null)
            {
                dataGrid.UnselectAllCells();
            }
        }

        private void PasswordBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter && _dataGrid != null)
            {
                // Enter moves focus away only when the current cell is on the last item; on
                // earlier rows the key is left unhandled here.
                if (_dataGrid.CurrentCell.Item == _dataGrid.Items[_dataGrid.Items.Count - 1])
                {
                    _dataGrid.MoveFocus(new TraversalRequest(FocusNavigationDirection.Down));
                    _dataGrid.UnselectAll();
                }
            }
        }
    }
}
