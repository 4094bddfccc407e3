using System.Windows.Controls;

namespace VideoOS.Event.Server.TrayController.KeyManagement.UI
{
    /// <summary>
    /// The system configuration password notice that SystemConfigurationPasswordNotificationForm
    /// hosts; its Close button closes the form.
    /// </summary>
    internal partial class SystemConfigurationPasswordNotificationControl : UserControl
    {
        public SystemConfigurationPasswordNotificationControl()
        {
        }
    }
}
