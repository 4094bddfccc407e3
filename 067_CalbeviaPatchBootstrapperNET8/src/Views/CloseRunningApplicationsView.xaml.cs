/*
 * Code-behind for the close-running-applications view. It only loads its XAML.
 */
using System.Windows.Controls;

namespace Calbevia.Patch.Bootstrapper.NET8.Views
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
