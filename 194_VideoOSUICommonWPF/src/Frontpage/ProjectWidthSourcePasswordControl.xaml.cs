/*
 * Keeps a grid of per-source password rows ready for typing and copies each typed password onto
 * its row's OfflinePasswordSourceInfo. Loading a row or changing the selection puts the grid into
 * edit mode, losing focus clears the cell selection, and Return on the last row moves focus out of
 * the grid.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.Common;

namespace VideoOS.UI.Common.WPF.Frontpage
{
    /// <summary>
    /// Interaction logic for ProjectWidthSourcePasswordControl.xaml
    /// </summary>
    public partial class ProjectWidthSourcePasswordControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the ProjectWidthSourcePasswordControl class.
        /// </summary>
        public ProjectWidthSourcePasswordControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs for every loaded row, yet always targets the first item, so the first row's
        /// password cell ends up in edit mode.
        /// </summary>
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            DataGrid dg = sender as DataGrid;
            if (dg != null && dg.Items.Count > 0) // Avoid edit when three is no passwords
            {
                // Column index 1 is taken to hold the password box, so the grid needs at least two
                // columns.
                dg.CurrentCell = new DataGridCellInfo(dg.Items[0], dg.Columns[1]);
                dg.BeginEdit();
            }
        }

        private void DataGrid_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            DataGrid dg = sender as DataGrid;
            if (dg != null)
            {
                dg.BeginEdit();
            }
        }

        private void DataGrid_LostFocus(object sender, RoutedEventArgs e)
        {
            DataGrid dg = sender as DataGrid;
            if (dg != null)
            {
                // Clearing the selection lets a later click register as a selection change, which
                // puts the grid back into edit mode.
                dg.UnselectAllCells();
            }
        }

        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // The password of the row's source, which the model's Connect hands on.
            var passwordBox = (PasswordBox)sender;
            // Rows whose data is not an OfflinePasswordSourceInfo are ignored.
            if (passwordBox.DataContext is OfflinePasswordSourceInfo source)
            {
                source.SourcePassword = passwordBox.Password;
            }
        }

        private void PasswordBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return && _dataGrid != null)
            {
                // Return only leaves the grid on the last row; on earlier rows nothing is done
                // here.
                if (_dataGrid.CurrentCell.Item == _dataGrid.Items[_dataGrid.Items.Count - 1])
                {
                    _dataGrid.MoveFocus(new TraversalRequest(FocusNavigationDirection.Down));
                    _dataGrid.UnselectAll();
                }
                
            }
        }
    }
}
