using System.Windows;
using System.Windows.Controls;

namespace VideoOS.Administration.WpfControls.Login
{
    /// <summary>
    /// Interaction logic for DualAuthenticationControl.xaml
    /// </summary>
    public partial class DualAuthenticationControl : UserControl
    {
        /// <summary>
        /// This control added for the Login, contains mostly xaml setting.
        /// </summary>
        public DualAuthenticationControl()
        {
            // Only loads the XAML; the control has no other logic or state.
            InitializeComponent();
        }
    }
}
