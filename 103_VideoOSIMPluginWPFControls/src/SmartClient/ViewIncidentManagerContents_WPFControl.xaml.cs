/*
 * Replaces the data grid's built-in column sorting with sorting in the view model. The view model
 * is captured whenever DataContext changes. Each header click toggles that column's direction,
 * passes it to the view model, and then resets paging and reloads the incidents.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using VideoOS.IM.Common.GlobalDefinitions.Enums;
using VideoOS.IM.Plugin.WPFControls.CommonControls;
using ESortTypes = VideoOS.IM.Common.GlobalDefinitions.Enums.Sorting.ESortTypes;

namespace VideoOS.IM.Plugin.WPFControls.SmartClient
{
    /// <summary>
    /// Interaction logic for ViewIncidentManagerContents_WPFControl.xaml
    /// </summary>
    public partial class ViewIncidentManagerContents_WPFControl : UserControl
    {
        private ViewIncidentManagerContents_WPFControl_ViewModel _viewModel;
        
        public ViewIncidentManagerContents_WPFControl()
        {
            InitializeComponent();
            DataContextChanged += ViewIncidentManagerContents_WPFControl_DataContextChanged;
        }

        private void ViewIncidentManagerContents_WPFControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Any other DataContext type leaves this null, and the sorting handler relies on it
            // being set.
            _viewModel = e.NewValue as ViewIncidentManagerContents_WPFControl_ViewModel;
        }

        private async void Datagrid_IncidentList_OnSorting(object sender, DataGridSortingEventArgs e)
        {
            // Prevent default sorting behavior
            e.Handled = true;

            ListSortDirection newSortDirection = ListSortDirection.Ascending;

            // An ascending column flips to descending, while an unsorted or descending column
            // becomes ascending, so clicks alternate between the two.
            if (e.Column.SortDirection is ListSortDirection.Ascending)
                newSortDirection = ListSortDirection.Descending;

            e.Column.SortDirection = newSortDirection;

            ESortTypes sortType = e.Column.SortDirection == ListSortDirection.Ascending ? ESortTypes.Ascending : ESortTypes.Descending;

            _viewModel.Sort(e.Column.SortMemberPath, sortType);

            // Comes after Sort so the reload uses the sort field and direction just set.
            await _viewModel.ResetPagingAndLoadIncidentsAsync();
        }
    }
}
