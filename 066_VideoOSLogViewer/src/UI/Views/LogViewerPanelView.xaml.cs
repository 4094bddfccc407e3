using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VideoOS.LogViewer.UI.Views
{
    /// <summary>
    /// The log panel; its DataContext is the panel view model that LogViewerPanelViewModelFactory
    /// creates.
    /// </summary>
    public partial class LogViewerPanelView : UserControl
    {
        public LogViewerPanelView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A tab that is shown runs its InitializeCommand (held in the content's Tag): the first
        /// query and its filter values; the command itself skips a tab that has run it once.
        /// </summary>
        private void TabContent_Loaded(object sender, RoutedEventArgs e)
        {
            (((FrameworkElement)sender).Tag as ICommand)?.Execute(null);
        }

        /// <summary>
        /// The grid fetches the next page of lines when it is scrolled to its end.
        /// </summary>
        private void LoglinesDataGrid_Loaded(object sender, RoutedEventArgs e)
        {
            new LoglinesDataGridAutoFetchLogsBehavior().Attach((LoglinesDataGrid)sender);
        }
    }
}
