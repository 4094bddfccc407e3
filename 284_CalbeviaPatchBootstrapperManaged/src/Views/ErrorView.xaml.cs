/*
 * Code-behind for a WPF user control that loads its XAML layout. Its RequestNavigate handler has
 * an empty body, so link clicks get no handling here.
 */
using System.Windows.Controls;
using System.Windows.Navigation;

namespace Calbevia.Patch.Bootstrapper.ManagedApplication.Views
{
    /// <summary>
    /// Interaction logic for ErrorView.xaml
    /// </summary>
    public partial class ErrorView : UserControl
    {
        public ErrorView()
        {
            InitializeComponent();
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
        }
    }
}
