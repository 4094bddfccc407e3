using System.Windows;

namespace VideoOS.Administration.WpfControls.HardwareSetupDialog
{
    /// <summary>
    /// The hardware setup dialog: the devices to set up with their new credentials, and the progress
    /// of applying them. <see cref="HardwareSetupDialogViewModel"/> is its data context.
    /// </summary>
    public partial class WindowHardwareSetup : Window
    {
        public WindowHardwareSetup()
        {
            InitializeComponent();
        }
    }
}
