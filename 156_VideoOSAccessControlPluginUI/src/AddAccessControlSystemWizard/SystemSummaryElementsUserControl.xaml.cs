/*
 * Code-behind for the summary entries user control; it only loads the layout defined in XAML.
 */
using System.Windows.Controls;

namespace VideoOS.AccessControl.Plugin.UI.AddAccessControlSystemWizard
{
    /// <summary>
    /// Interaction logic for SystemSummaryElementsUserControl.xaml
    /// </summary>
    public partial class SystemSummaryElementsUserControl : UserControl
    {
        public SystemSummaryElementsUserControl()
        {
            InitializeComponent();
        }
    }
}
