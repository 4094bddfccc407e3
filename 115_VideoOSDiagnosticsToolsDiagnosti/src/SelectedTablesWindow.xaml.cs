using System.Windows;
using MahApps.Metro.Controls;
using VideoOS.Diagnostics.Tools.Core.Database;
using VideoOS.Diagnostics.Tools.Core.MVVM.Database;
using System.Linq;

namespace VideoOS.Diagnostics.Tools.DiagnosticsTool
{
    /// <summary>
    /// Interaction logic for SelectedTablesWindow.xaml
    /// </summary>
    public partial class SelectedTablesWindow : MetroWindow
    {
        /// <summary>
        /// Creates a new instance of the <see cref="SelectedTablesWindow"/> class.
        /// </summary>
        public SelectedTablesWindow()
        {
            InitializeComponent();
            DisplaySelectedItems();
        }

        /// <summary>
        /// Displays items selected in the <see cref="DatabaseManager"/> on the list view
        /// </summary>
        private void DisplaySelectedItems()
        {
            // The list is bound to the manager's collection directly, so what it shows depends on
            // how that collection reports changes.
            listBoxSelectedTables.ItemsSource = DatabaseManager.Instance.SelectedItems;

            // With nothing selected the Deselect button is disabled. It is never enabled again
            // while this window is open.
            if (DatabaseManager.Instance.SelectedItems.Count() == 0)
            {
                deselectButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// Deselects the selected table(s) from the <see cref="DatabaseManager"/>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void deselect_Button_Click(object sender, RoutedEventArgs e)
        {
            // The selection is copied with ToList first, because clearing IsChecked may take the
            // item out of the bound collection and change SelectedItems during the loop.
            foreach (Table selectedItem in listBoxSelectedTables.SelectedItems.Cast<Table>().ToList())
            {
                selectedItem.IsChecked = false;
            }
        }
    }
}
