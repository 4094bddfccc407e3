using VideoOS.Mobile.Administrator.Properties;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.Validators
{
    /// <summary>
    /// Shows a validation message to the user: in a Windows Forms panel (Handle) or a WPF view (WpfHandle).
    /// </summary>
    public static class MessageBoxHandler
    {
        public static void Handle(string message)
        {
            System.Windows.Forms.MessageBox.Show(message, Resources.Common_MobileServers,
                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
        }

        public static void WpfHandle(string message)
        {
            System.Windows.MessageBox.Show(message, Resources.Common_MobileServers,
                System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
        }
    }
}
