/*
 * Landing page whose tiles lead to the site picker, to log collection in normal or default mode,
 * or to results for a saved .mclog configuration file. Mouse enter and leave handlers swap each
 * tile's icon between white and blue variants. On load the page applies the OEM logo and moves
 * straight on to the diagnostics results when exactly one site is already in GlobalSystemData.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VideoOS.Diagnostics.Tools.Core.Configuration;
using VideoOS.Diagnostics.Tools.Core.Enumerations;
using VideoOS.Diagnostics.Tools.Core.Services;
using VideoOS.Diagnostics.Tools.Core.SystemData;
using VideoOS.Diagnostics.Tools.DiagnosticsTool.OEM;

namespace VideoOS.Diagnostics.Tools.DiagnosticsTool.Pages
{
    public partial class MainPage : Page
    {
        public MainPage()
        {
            InitializeComponent();
            // Publishes a WindowTitleChanged message carrying "Main Page" with an empty body.
            NotificationService.Instance.NewMessage("Main Page", "", MessageType.WindowTitleChanged, null);
        }

        private void RunDiagnosticsTile_Click(object sender, RoutedEventArgs e)
        {
            // Each tile handler creates a fresh page instance for the shared NavigationService.
            Core.Services.NavigationService.Instance.NavigateTo(new SitePickerPage());
        }

        private void CollectLogsTile_Click(object sender, RoutedEventArgs e)
        {
            Core.Services.NavigationService.Instance.NavigateTo(new LogCollectorPage(false));
        }

        private void CollectdefaultLogsTile_Click(object sender, RoutedEventArgs e)
        {
            // Same page and argument as the plain log tile, with CollectDefaults additionally set
            // to true.
            Core.Services.NavigationService.Instance.NavigateTo(new LogCollectorPage(false) {CollectDefaults = true});
        }

        private void OpenExistingTile_Click(object sender, RoutedEventArgs e)
        {
            // Multiselect is enabled, but only FileName, the first selected path, is read below.
            var open = new System.Windows.Forms.OpenFileDialog
            {
                Filter = @"VideoOS Configuration (*.mclog)|*.mclog",
                FilterIndex = 1,
                InitialDirectory = ConfigurationReader.LastOpenLocation,
                Multiselect = true
            };

            // Cancelling the dialog leaves GlobalSystemData and the last location untouched.
            if (open.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Stored before opening, so OpenConfiguration reads this path and the next dialog
                // starts from it.
                ConfigurationReader.LastOpenLocation = open.FileName;
                // OpenConfiguration returns one key/value pair, which becomes the single entry in
                // GlobalSystemData below.
                var siteKeyValue = ConfigurationReader.OpenConfiguration(ConfigurationReader.LastOpenLocation);
                // Reset discards previously loaded sites, so the results page sees only the site
                // from this file.
                GlobalSystemData.Reset();
                GlobalSystemData.Instance.TryAdd(siteKeyValue.Key, siteKeyValue.Value);
                // Passes false, whereas the site picker passes true after choosing sites from the
                // tree.
                Core.Services.NavigationService.Instance.NavigateTo(new DiagnosticsResultPage(false));
            }
        }

        private void runDiagnosticsTile_MouseOver(object sender, MouseEventArgs e)
        {
            // Each hover handler builds a new BitmapImage from an application pack URI: white on
            // enter, blue on leave.
            runDiagnosticsTileImage.ImageSource = new BitmapImage(new Uri("pack://application:,,,/IconResources/MainPage/run_diagnostic_white.png"));
        }

        private void runDiagnosticsTile_MouseLeave(object sender, MouseEventArgs e)
        {
            runDiagnosticsTileImage.ImageSource = new BitmapImage(new Uri("pack://application:,,,/IconResources/MainPage/run_diagnostic_blue.png"));
        }

        private void collectLogsTile_MouseOver(object sender, MouseEventArgs e)
        {
            collectLogsTileImage.ImageSource = new BitmapImage(new Uri("pack://application:,,,/IconResources/MainPage/collect_logs_white.png"));
        }

        private void collectLogsTile_MouseLeave(object sender, MouseEventArgs e)
        {
            collectLogsTileImage.ImageSource = new BitmapImage(new Uri("pack://application:,,,/IconResources/MainPage/collect_logs_blue.png"));
        }

        private void openExistingTile_MouseOver(object sender, MouseEventArgs e)
        {
            openExistingTileImage.ImageSource = new BitmapImage(new Uri("pack://application:,,,/IconResources/MainPage/open_existing_white.png"));
        }

        private void openExistingTile_MouseLeave(object sender, MouseEventArgs e)
        {
            openExistingTileImage.ImageSource = new BitmapImage(new Uri("pack://application:,,,/IconResources/MainPage/open_existing_blue.png"));
        }

        private void collectdefaultLogsTile_MouseOver(object sender, MouseEventArgs e)
        {
            collectdefaultLogsTileImage.ImageSource = new BitmapImage(new Uri("pack://application:,,,/IconResources/MainPage/default_collect_logs_white.png"));
        }

        private void collectdefaultLogsTile_MouseLeave(object sender, MouseEventArgs e)
        {
            collectdefaultLogsTileImage.ImageSource = new BitmapImage(new Uri("pack://application:,,,/IconResources/MainPage/default_collect_logs_blue.png"));
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Apply company specific icons
            OemManager.ApplyCompanyToolLogoSign(CompanyLogo);

            // If user has selected a single site already we should open that site on the diagnostics result page
            if (GlobalSystemData.Instance.Count == 1)
            {
                // A count of zero or more than one keeps the user on this page.
                Core.Services.NavigationService.Instance.NavigateTo(new DiagnosticsResultPage(false));
            }
        }
    }
}
