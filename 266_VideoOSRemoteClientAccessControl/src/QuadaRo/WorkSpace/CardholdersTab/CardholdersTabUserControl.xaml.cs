/*
 * Code-behind for the cardholders tab, plus an attached property that scrolls a DataGrid to a
 * given cardholder. Delayed search text changes are passed to the CardholdersTabViewModel held in
 * DataContext. A selection change scrolls the selected row into view and refocuses the grid when
 * keyboard focus is inside the workroom. Setting VisibleRow on a DataGrid queues dispatcher work
 * that scrolls to the row whose Id matches.
 */
using System.Windows;
using System.Windows.Controls;

using VideoOS.RemoteClient.AccessControl.Resources;
using VideoOS.RemoteClient.AccessControl.ViewModel;
using VideoOS.UI.Common.WPF.Utils.Threading;

namespace VideoOS.RemoteClient.AccessControl.QuadaRo.WorkSpace.CardholdersTab
{
    public partial class CardholdersTabUserControl
    {
        public CardholdersTabUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// If the DataContext is not a CardholdersTabViewModel, the search text is silently
        /// dropped.
        /// </summary>
        private void _searchTextBox_OnSearchTextChangedDelayed(object sender, System.EventArgs e)
        {
            if (DataContext is CardholdersTabViewModel viewModel)
            {
                viewModel.SearchText = _searchTextBox.SearchText;
            }
        }

        private void _cardholdersDataGrid_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_cardholdersDataGrid.SelectedItem != null)
            {
                // Layout is refreshed first so that ScrollIntoView works against the current rows.
                _cardholdersDataGrid.UpdateLayout();
                _cardholdersDataGrid.ScrollIntoView(_cardholdersDataGrid.SelectedItem);
            }
            if (this.IsKeyboardFocusWithinAccessControlWorkroom())
            {
                // Focus is queued on the dispatcher rather than set directly inside the selection
                // handler.
                Dispatcher.BeginInvoke(() => _cardholdersDataGrid.Focus());
            }
        }
    }

    internal class VisibleRowAttachedProperty
    {
        public static readonly DependencyProperty VisibleRowProperty = DependencyProperty.RegisterAttached(
            "VisibleRow", typeof(CardholderViewModel), typeof(VisibleRowAttachedProperty),
            new PropertyMetadata(null, OnVisibleRowChanged));

        public static CardholderViewModel GetVisibleRow(DependencyObject target)
        {
            return (CardholderViewModel)target.GetValue(VisibleRowProperty);
        }

        public static void SetVisibleRow(DependencyObject target, CardholderViewModel value)
        {
            target.SetValue(VisibleRowProperty, value);
        }

        private static void OnVisibleRowChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var grid = sender as DataGrid;
            var targetRow = GetVisibleRow(sender);
            if (grid == null || targetRow == null)
            {
                return;
            }

            // Rows are matched by Id rather than by reference, so a different instance of the same
            // cardholder still scrolls. Only the first match is used, and nothing happens when no
            // row matches.
            grid.Dispatcher.InvokeAsync(() =>
            {
                grid.UpdateLayout(); 
                foreach (CardholderViewModel cardholder in grid.Items)
                {
                    if (cardholder.Id == targetRow.Id)
                    {
                        grid.ScrollIntoView(cardholder);
                        break;
                    }
                }
            });
        }
    }
}
