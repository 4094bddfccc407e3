/*
 * Code-behind for the installation progress view. It loads the XAML, then replaces the local
 * "CompanyColorBrush" with one parsed from Variables.ColorCode. This happens only when the
 * "CompanyColor" resource is non-empty and differs from that code, ignoring case.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Calbevia.Patch.Bootstrapper.NET8.Services;

namespace Calbevia.Patch.Bootstrapper.NET8.Views
{
    /// <summary>
    /// Interaction logic for InstallationView.xaml
    /// </summary>
    public partial class InstallationView : UserControl
    {
        public InstallationView()
        {
            InitializeComponent();

            // FindResource throws if no "CompanyColor" key is reachable, so the view depends on it
            // being defined.
            var colorCode = FindResource("CompanyColor")?.ToString();
            if (!string.IsNullOrEmpty(colorCode) && !string.Equals(colorCode, Variables.ColorCode, System.StringComparison.OrdinalIgnoreCase))
            {
                var color = (Color)ColorConverter.ConvertFromString(Variables.ColorCode);

                Resources["CompanyColorBrush"] = new SolidColorBrush(color);
            }
        }
    }
}
