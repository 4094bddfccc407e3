using System.Windows.Controls;

namespace VideoOS.Event.Server.TrayController.KeyManagement
{
    public partial class SystemConfigurationPasswordControl : UserControl
    {
        public SystemConfigurationPasswordControl()
        {
            InitializeComponent();
          
        }
    }
}
