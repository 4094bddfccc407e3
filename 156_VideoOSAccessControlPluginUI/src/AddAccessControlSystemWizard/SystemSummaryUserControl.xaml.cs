/*
 * Code-behind for the system summary user control; it only loads the XAML layout.
 */
using System.Windows.Controls;

namespace VideoOS.AccessControl.Plugin.UI.AddAccessControlSystemWizard
{
    /// <summary>
    /// Interaction logic for SystemSummaryUserControl.xaml
    /// </summary>
    public partial class SystemSummaryUserControl : UserControl
    {
        public SystemSummaryUserControl()
        {
            InitializeComponent();
        }
    }
}
