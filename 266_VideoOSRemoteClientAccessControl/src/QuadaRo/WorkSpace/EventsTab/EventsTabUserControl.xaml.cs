using System.Windows;
using VideoOS.RemoteClient.AccessControl.ViewModel;
using VideoOS.UI.Common.WPF.FilterTree;

namespace VideoOS.RemoteClient.AccessControl.QuadaRo.WorkSpace.EventsTab
{
    /// <summary>
    /// The events tab: the events found by the search text and the door picked in the filter tree.
    /// </summary>
    public partial class EventsTabUserControl
    {
        public EventsTabUserControl()
        {
            InitializeComponent();
        }

        private void SearchTextBox_OnSearchTextChangedDelayed(object sender, System.EventArgs e)
        {
            if (DataContext is EventsTabViewModel viewModel)
            {
                viewModel.SearchText = _searchTextBox.SearchText;
            }
        }

        private void FilterTree_OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (DataContext is EventsTabViewModel viewModel)
            {
                viewModel.SelectedFilterTreeItem = e.NewValue as FilterTreeItem;
            }
        }
    }
}
