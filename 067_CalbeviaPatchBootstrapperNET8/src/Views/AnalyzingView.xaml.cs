/*
 * Code-behind for the analyzing screen. It applies the same company-colour override as the main
 * window, and when loaded it asks its view model to start analysis.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Calbevia.Patch.Bootstrapper.NET8.Services;

namespace Calbevia.Patch.Bootstrapper.NET8.Views
{
    /// <summary>
    /// Interaction logic for AnalyzingView.xaml
    /// </summary>
    public partial class AnalyzingView : UserControl
    {
        public AnalyzingView()
        {
            InitializeComponent();

            var colorCode = FindResource("CompanyColor")?.ToString();
            if (!string.IsNullOrEmpty(colorCode) && !string.Equals(colorCode, Variables.ColorCode, System.StringComparison.OrdinalIgnoreCase))
            {
                var color = (Color)ColorConverter.ConvertFromString(Variables.ColorCode);

                Resources["CompanyColorBrush"] = new SolidColorBrush(color);
            }
        }

        /// <summary>
        /// The call is late-bound through dynamic, so a null DataContext, or one without a
        /// parameterless Analyze, fails at run time.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as dynamic).Analyze();
        }
    }
}
