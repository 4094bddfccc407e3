/*
 * Code-behind for a WPF user control whose constructor only loads the layout defined in its XAML.
 */
using System.Windows.Controls;

namespace Calbevia.Patch.Bootstrapper.ManagedApplication.Views
{
    /// <summary>
    /// Interaction logic for CloseRunningApplicationsView.xaml
    /// </summary>
    public partial class CloseRunningApplicationsView : UserControl
    {
        public CloseRunningApplicationsView()
        {
            InitializeComponent();
        }
    }
}
