/*
 * Code-behind that only loads the XAML-defined view for opening a project without a password.
 */
using System.Windows.Controls;

namespace VideoOS.UI.Common.WPF.LoginDialog
{
    /// <summary>
    /// Interaction logic for ProjectWithoutPasswordControl.xaml
    /// </summary>
    public partial class ProjectWithoutPasswordControl : UserControl
    {
        public ProjectWithoutPasswordControl()
        {
            this.InitializeComponent();
        }
    }
}
