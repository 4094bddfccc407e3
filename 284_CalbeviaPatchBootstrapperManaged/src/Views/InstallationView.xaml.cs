/*
 * Loads the control's XAML and then may replace its brand brush. When the "CompanyColor" resource
 * differs case-insensitively from Variables.ColorCode, a new SolidColorBrush built from that code
 * is stored as "CompanyColorBrush" in the control's own resources.
 */
using System.Windows.Controls;
using System.Windows.Media;
using Calbevia.Patch.Bootstrapper.ManagedApplication.Services;

namespace Calbevia.Patch.Bootstrapper.ManagedApplication.Views
{
    /// <summary>
    /// Interaction logic for InstallationView.xaml
    /// </summary>
    public partial class InstallationView : UserControl
    {
        public InstallationView()
        {
            InitializeComponent();

            // FindResource throws when the key cannot be found anywhere, so the null check below
            // only covers a resource whose value is null.
            var companyColorCodeObject = this.FindResource("CompanyColor");
            var companyColorCode = companyColorCodeObject?.ToString();
            // Only the text is compared, so "#FF0000" and "Red" count as different and the brush
            // is replaced.
            if (!string.IsNullOrEmpty(companyColorCode) &&
                !string.Equals(companyColorCode, Variables.ColorCode, System.StringComparison.OrdinalIgnoreCase))
            {
                var newCompanyColor = (Color)ColorConverter.ConvertFromString(Variables.ColorCode);
                this.Resources["CompanyColorBrush"] = new SolidColorBrush(newCompanyColor);
            }
        }
    }
}
