/*
 * Sets up the main installer window: the constructor swaps in a brush built from
 * Variables.ColorCode when the XAML "CompanyColor" resource differs from it, and closing is routed
 * through ApplicationService.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using Calbevia.Patch.Bootstrapper.NET8.Services;

namespace Calbevia.Patch.Bootstrapper.NET8
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();

            // FindResource throws when the key is missing, so the null check only covers a
            // resource whose value is null.
            var colorCode = FindResource("CompanyColor")?.ToString();
            if (!string.IsNullOrEmpty(colorCode) && !string.Equals(colorCode, Variables.ColorCode, StringComparison.OrdinalIgnoreCase))
            {
                var color = (Color)ColorConverter.ConvertFromString(Variables.ColorCode);

                Resources["CompanyColorBrush"] = new SolidColorBrush(color);
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // While work is in progress the user must confirm. Agreeing sets CancelRequested and
            // exits. Declining cancels the close.
            if (ViewNavigationService.Instance.IsWorking)
            {
                var allowClose = ApplicationService.ShowExitMessage();
                e.Cancel = !allowClose;
                PatchBootstrapper.CancelRequested = allowClose;
                if (allowClose)
                    ApplicationService.Exit(false);
            }
            else
            {
                ApplicationService.Exit(false);
            }
        }
    }
}
