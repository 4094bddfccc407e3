/*
 * Code-behind for the WPF user-types view; the hosting panel supplies its DataContext.
 */
using System.Windows.Controls;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.UserTypesFeature
{
    public partial class UserTypesWPFUserControl : UserControl
    {
        public UserTypesWPFUserControl()
        {
            InitializeComponent();
        }
    }
}
