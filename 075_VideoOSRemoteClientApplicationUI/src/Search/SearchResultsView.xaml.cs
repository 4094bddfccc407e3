using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.UI.Panels.ViewModels;
using VideoOS.RemoteClient.Application.UI.Search.ViewModel;
using VideoOS.UI.Common.WPF.Utils;

namespace VideoOS.RemoteClient.Application.UI.Search
{
    /// <summary>
    /// Interaction logic for SearchResultsView.xaml
    /// </summary>
    public partial class SearchResultsView
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchResultsView"/> class.
        /// </summary>
        public SearchResultsView()
        {
            // The base type is not named in this partial declaration, so it comes from the root
            // element of SearchResultsView.xaml.
            InitializeComponent();
        }

        #endregion Constructor

        /// <summary>
        /// Runs on release, after the row has taken focus, so the view model's FocusedItem is the clicked row.
        /// </summary>
        private void OnItemMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            (DataContext as SearchViewModelBase)?.ClickItemCommand.Execute(null);
        }
    }
}
