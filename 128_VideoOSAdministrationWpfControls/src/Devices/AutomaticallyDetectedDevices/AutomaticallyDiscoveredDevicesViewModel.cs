using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using VideoOS.Management.Common;

namespace VideoOS.Administration.WpfControls.Devices.AutomaticallyDetectedDevices
{
    /// <summary>
    /// The detected devices page: the devices that are still detected (a device the user removed is
    /// marked Removed on the server and left out), the toolbox and the settings pane.
    /// </summary>
    public class AutomaticallyDiscoveredDevicesViewModel : ViewModelBase
    {
        private ObservableCollection<IDetectedDeviceInfo> _devices;

        public AutomaticallyDiscoveredDevicesViewModel(ObservableCollection<IDetectedDeviceInfo> devices,
            DetectedDevicesViewToolboxViewModel toolbox, DetectedDevicesSettingsViewModel settings)
        {
            DetectedDevicesViewToolboxViewModel = toolbox;
            DetectedDevicesSettingsViewModel = settings;
            toolbox.Devices = () => Devices;
            Refresh(devices);
        }

        public DetectedDevicesViewToolboxViewModel DetectedDevicesViewToolboxViewModel { get; }

        public DetectedDevicesSettingsViewModel DetectedDevicesSettingsViewModel { get; }

        public ObservableCollection<IDetectedDeviceInfo> Devices => _devices;

        public void Refresh(ObservableCollection<IDetectedDeviceInfo> devices)
        {
            _devices = new ObservableCollection<IDetectedDeviceInfo>(devices.Where(d => d.DiscoveryState == AutomaticDiscoveryState.Detected));
            foreach (var device in _devices.OfType<INotifyPropertyChanged>())
            {
                device.PropertyChanged += DeviceChanged;
            }
            OnPropertyChanged(nameof(Devices));
        }

        /// <summary>
        /// Shows the state (and message) of adding the device at the result's address on its recording server.
        /// </summary>
        public void UpdateState(AddDetectedDeviceResult result)
        {
            foreach (var device in _devices.Where(d => d.Port == result.Port && d.RecordingServerId == result.RecordingServerId &&
                                                      string.Equals(d.IPAddress, result.IPAddress, StringComparison.OrdinalIgnoreCase)))
            {
                device.State = result.State;
                device.Message = result.Message;
            }
        }

        public bool AnyAreChecked()
        {
            return _devices.Any(d => d.IsChecked);
        }

        public bool IsDirty()
        {
            return DetectedDevicesSettingsViewModel.IsDirty();
        }

        private void DeviceChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IDetectedDeviceInfo.IsChecked))
            {
                DetectedDevicesViewToolboxViewModel.Enabled = AnyAreChecked();
            }
        }
    }
}
