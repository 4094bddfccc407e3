using System.Windows;
using MahApps.Metro.Controls;
using VideoOS.Diagnostics.Tools.Core.MFASites;
using System.Linq;

namespace VideoOS.Diagnostics.Tools.DiagnosticsTool
{
    /// <summary>
    /// Interaction logic for SelectedSiteWindow.xaml
    /// </summary>
    public partial class SelectedSiteWindow : MetroWindow
    {
        /// <summary>
        /// Creates new instance of the <see cref="SelectedSiteWindow"/> class.
        /// </summary>
        public SelectedSiteWindow()
        {
            InitializeComponent();
            DisplaySelectedItems();
        }

        /// <summary>
        /// Displays selected sites on the window.
        /// </summary>
        private void DisplaySelectedItems()
        {
            // The list is bound straight to the manager's SelectedItems, so unchecking a site is
            // expected to change what the list shows.
            listBoxSelectedSites.ItemsSource = MFASitesManager.Instance.SelectedItems;

            // An empty selection disables Deselect for the whole lifetime of the window.
            if (MFASitesManager.Instance.SelectedItems.Count() == 0)
            {
                deselectButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// Deselects selected site(s) from the list view.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void deselect_Button_Click(object sender, RoutedEventArgs e)
        {
            // SelectedItems is copied before the loop, since unchecking a site may take it out of
            // the bound source while iterating.
            foreach (Site selectedItem in listBoxSelectedSites.SelectedItems.Cast<Site>().ToList())
            {
                selectedItem.IsChecked = false;
            }
        }
    }
}
