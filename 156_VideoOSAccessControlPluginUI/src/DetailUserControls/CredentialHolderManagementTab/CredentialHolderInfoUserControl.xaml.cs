/*
 * Code-behind for the credential holder detail view; it only loads its XAML, and its data comes
 * from the CredentialHolderInfoModel that the tab sets as DataContext.
 */
using System.Windows.Controls;

namespace VideoOS.AccessControl.Plugin.UI.DetailUserControls.CredentialHolderManagementTab
{
    /// <summary>
    /// Interaction logic for CredentialHolderInfoUserControl.xaml
    /// </summary>
    public partial class CredentialHolderInfoUserControl : UserControl
    {
        public CredentialHolderInfoUserControl()
        {
            InitializeComponent();
        }
    }
}
