/*
 * Lets the user choose sites from a tree held by the MFASitesManager singleton and run diagnostics
 * on them. The constructor binds the tree to the manager's TreeViewItems. Page_Loaded fills that
 * collection asynchronously behind a loading canvas. The search box uses its own text as a
 * placeholder, and real input is passed to CheckValues. Run copies the selected sites into
 * GlobalSystemData before navigating to results. Unload then clears the manager's tree and
 * selection, so a later visit starts empty.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using MahApps.Metro.Controls;
using VideoOS.Diagnostics.Tools.Core.Configuration;
using VideoOS.Diagnostics.Tools.Core.Enumerations;
using VideoOS.Diagnostics.Tools.Core.Logger;
using VideoOS.Diagnostics.Tools.Core.MFASites;
using VideoOS.Diagnostics.Tools.Core.Services;
using VideoOS.Diagnostics.Tools.Core.SystemData;
using VideoOS.Diagnostics.Tools.DiagnosticsTool.OEM;

namespace VideoOS.Diagnostics.Tools.DiagnosticsTool.Pages
{
    public partial class SitePickerPage : Page
    {
        public SitePickerPage()
        {
            InitializeComponent();
            // Publishes a WindowTitleChanged message carrying "Run Diagnostic".
            NotificationService.Instance.NewMessage("Run Diagnostic", "", MessageType.WindowTitleChanged, null);
            // Binds to the same collection object that CreateSiteTree fills later and that
            // Page_Unloaded clears.
            sitesTreeView.ItemsSource = MFASitesManager.Instance.TreeViewItems;
            // The placeholder string doubles as a sentinel compared in TextChanged, MouseDown and
            // LostFocus, so every copy of the literal must match.
            searchBox.Text = "Search for sites...";
            searchBoxMagnifier.Text = "🔍 ";
        }

        private void runButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // If no items are selected the user has made a mistake and should be notified that its required to make a selection
                if (MFASitesManager.Instance.SelectedItems.Count == 0)
                {
                    NotificationService.Instance.NewMessage("No selected sites", "Select at least one site before continuing.", MessageType.NoSitesSelected);
                    return;
                }

                // TryAdd keeps any entry already present for a site; each new site gets a
                // SystemConfiguration named after it.
                foreach (var site in MFASitesManager.Instance.SelectedItems)
                {
                    GlobalSystemData.Instance.TryAdd(site, new SystemConfiguration(site.Name));
                }

                // Sites are copied before navigating, so clearing SelectedItems on unload does not
                // lose the run's selection.
                Core.Services.NavigationService.Instance.NavigateTo(new DiagnosticsResultPage(true));
            }
            catch (FileNotFoundException f)
            {
                // Caught before the general handler because it is more specific, so the missing
                // file name is logged.
                Logger.LogError("Unable to load file {0}. Exception: {1} Stack trace: {2}", f.FileName, f.Message, f.StackTrace);
            }
            catch (Exception exception)
            {
                // Failures are only logged; the user stays on this page without a notification.
                Logger.LogError("Error collecting information: {0}", exception);
            }
        }

        /// <summary>
        /// Async void because it is an event handler, so exceptions from CreateSiteTree are caught
        /// here and shown as a notification instead of escaping.
        /// </summary>
        private async void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Apply company specific icons
            OemManager.ApplyCompanyToolLogoSign(CompanyLogo);

            // Create the site tree
            try
            {
                // The tree is hidden and the loading canvas shown while awaiting; finally restores
                // both whether or not tree creation succeeded.
                sitesTreeView.Visibility = Visibility.Collapsed;
                loadingCanvas.Visibility = Visibility.Visible;
                await MFASitesManager.Instance.CreateSiteTree();
            }
            catch (Exception ex)
            {
                NotificationService.Instance.NewMessage("Error", $"Unable to create site tree {ex.Message}", MessageType.ErrorCreatingSiteTree);
            }
            finally
            {
                loadingCanvas.Visibility = Visibility.Collapsed;
                sitesTreeView.Visibility = Visibility.Visible;
            }
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = sender as TextBox;
            // Skips the event while either named element is still unassigned.
            if (sitesTreeView != null && searchCanvas != null)
            {
                sitesTreeView.Visibility = Visibility.Collapsed;
                searchCanvas.Visibility = Visibility.Visible;
                // The placeholder text, set in the constructor and on LostFocus, never triggers
                // filtering.
                if (textBox.Text != "Search for sites...")
                {
                    MFASitesManager.Instance.CheckValues(textBox.Text);
                }
                // The search canvas is shown and hidden within this one synchronous handler,
                // around CheckValues.
                searchCanvas.Visibility = Visibility.Collapsed;
                sitesTreeView.Visibility = Visibility.Visible;
            }
        }

        private void selectAll_Button_Click(object sender, RoutedEventArgs e)
        {
            MFASitesManager.Instance.ChangeSelectionAll(true);
        }

        private void clearAll_Button_Click(object sender, RoutedEventArgs e)
        {
            MFASitesManager.Instance.ChangeSelectionAll(false);
        }

        private void viewSelected_Button_Click(object sender, RoutedEventArgs e)
        {
            var selectedSitesWindow = new SelectedSiteWindow { Owner = Application.Current.MainWindow as MetroWindow };
            selectedSitesWindow.ShowDialog();
        }

        private void searchBox_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Contains rather than equality, so any text that includes the placeholder is cleared.
            // Setting "" raises TextChanged, which calls CheckValues with an empty string.
            if (searchBox.Text.Contains("Search for sites..."))
            {
                searchBox.Text = "";
                searchBox.Foreground = Brushes.Black;
                searchBox.FontStyle = FontStyles.Normal;
            }
        }

        private void searchBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Empty or whitespace-only text restores the gray placeholder, which TextChanged then
            // ignores.
            if (string.IsNullOrEmpty(searchBox.Text) || string.IsNullOrWhiteSpace(searchBox.Text))
            {
                searchBox.Text = "Search for sites...";
                searchBox.Foreground = Brushes.Gray;
            }
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            // Clears the shared singleton's collections so stale tree items and selections do not
            // carry into the next SitePickerPage.
            MFASitesManager.Instance.TreeViewItems.Clear();
            MFASitesManager.Instance.SelectedItems.Clear();
        }
    }
}
