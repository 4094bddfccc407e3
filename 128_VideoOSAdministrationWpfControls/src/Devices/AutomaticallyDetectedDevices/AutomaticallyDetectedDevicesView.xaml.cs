using System.Windows.Controls;

namespace VideoOS.Administration.WpfControls.Devices.AutomaticallyDetectedDevices
{
    /// <summary>
    /// The detected devices page: toolbox, device list and detection settings.
    /// </summary>
    public partial class AutomaticallyDetectedDevicesView : UserControl
    {
        public AutomaticallyDetectedDevicesView(AutomaticallyDiscoveredDevicesViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
