/*
 * Hosts the main-toolbar search box and registers the control as a search-requested listener
 * whenever its data context becomes a SearchViewModel. The text box's key handler clears the
 * search by resetting the view model's Text on Escape, but only when there is text to clear and
 * the box's own data context is a SearchViewModel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.UI.Content.WorkspaceToolbar;

namespace VideoOS.RemoteClient.Application.UI.Search
{
    /// <summary>
    /// Interaction logic for SearchBoxMainToolbar.xaml
    /// </summary>
    public partial class SearchBoxMainToolbar : UserControl, ISearchRequestedListener
    {
        public SearchBoxMainToolbar()
        {
            InitializeComponent();

            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            // Only the new value is checked, and registration repeats each time a SearchViewModel
            // is assigned.
            if (dependencyPropertyChangedEventArgs.NewValue is SearchViewModel searchViewModel)
            {
                searchViewModel.AddSearchRequestedListener(this);
            }
        }

        private void SearchTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // The sender must be a VideoOSTextBoxBase and Escape must be pressed with a non-empty
            // text.
            if (sender is VideoOSTextBoxBase textBox && e.Key == Key.Escape && !string.IsNullOrEmpty(textBox.Text))
            {
                if (textBox.DataContext is SearchViewModel searchViewModel)
                {
                    // The text is cleared through the view model rather than the box, and Escape
                    // is handled only when that view model exists.
                    searchViewModel.Text = string.Empty;
                    e.Handled = true;
                }
            }
        }

        public void NotifySearchRequested()
        {
        }
    }
}
