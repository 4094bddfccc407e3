/*
 * Defines the data behind the list of automatically detected devices: a device record the list
 * binds to, the states an add can reach, and the outcome of adding one device. DetectedDeviceInfo
 * carries what discovery reported as fixed properties. It also has four settable properties that
 * change while the user works, each raising a property change so bound rows update.
 * AddDetectedDeviceResult identifies the device it reports on by address, port and recording
 * server id, and carries a state and an optional message.
 */
using System;
using System.Drawing;
using VideoOS.Management.Common;

namespace VideoOS.Administration.WpfControls.Devices.AutomaticallyDetectedDevices
{
    /// <summary>
    /// What a device that was found on a recording server's network reports, as its list row shows it
    /// and the add and remove commands read it.
    /// </summary>
    public interface IDetectedDeviceInfo
    {
        Guid Id { get; }
        string MacAddress { get; }
        string IPAddress { get; }
        int Port { get; }
        string Driver { get; }
        int DriverNumber { get; }
        string UserName { get; }
        string Password { get; }
        AutomaticDiscoveryState DiscoveryState { get; }
        string RecordingServerName { get; }
        Guid RecordingServerId { get; }
        /// <summary>
        /// The four settable members are the ones the user or an add changes; the rest are fixed
        /// when the record is made.
        /// </summary>
        string HardwareModel { get; set; }
        bool IsChecked { get; set; }
        DiscoveredDevicesState State { get; set; }
        string Message { get; set; }
    }

    /// <summary>
    /// The state of adding a detected device, or why it cannot be added.
    /// </summary>
    public enum DiscoveredDevicesState
    {
        /// <summary>
        /// Success is also the state a new DetectedDeviceInfo starts in.
        /// </summary>
        Success,
        Refresh,
        RecordingServerUnavailable,
        NoDriversFound,
        DriverNotFound,
        LoadFailed,
        Adding,
        Added,
        Failed
    }

    /// <summary>
    /// The outcome of adding the device at an address on a recording server.
    /// </summary>
    public class AddDetectedDeviceResult
    {
        /// <summary>
        /// Leaves Message null, for outcomes that need no text.
        /// </summary>
        public AddDetectedDeviceResult(string ipAddress, int port, Guid recordingServerId, DiscoveredDevicesState state)
            : this(ipAddress, port, recordingServerId, state, null)
        {
        }

        public AddDetectedDeviceResult(string ipAddress, int port, Guid recordingServerId, DiscoveredDevicesState state, string message)
        {
            IPAddress = ipAddress;
            Port = port;
            RecordingServerId = recordingServerId;
            State = state;
            Message = message;
        }

        public string IPAddress { get; }
        public int Port { get; }
        public Guid RecordingServerId { get; }
        public DiscoveredDevicesState State { get; }
        public string Message { get; }
    }

    /// <summary>
    /// Binding-ready implementation of the device record. It also holds the device's image, which
    /// the interface does not expose.
    /// </summary>
    public class DetectedDeviceInfo : ViewModelBase, IDetectedDeviceInfo
    {
        private string _hardwareModel;
        private bool _isChecked;
        /// <summary>
        /// A row stays Success until State is set to something else.
        /// </summary>
        private DiscoveredDevicesState _state = DiscoveredDevicesState.Success;
        private string _message;

        public DetectedDeviceInfo(Guid id, string macAddress, string ipAddress, int port, string driver, int driverNumber, string userName, string password,
            AutomaticDiscoveryState discoveryState, string recordingServerName, Guid recordingServerId, Bitmap image, Action<string> showErrorMessage)
        {
            Id = id;
            MacAddress = macAddress;
            IPAddress = ipAddress;
            Port = port;
            Driver = driver;
            DriverNumber = driverNumber;
            UserName = userName;
            Password = password;
            DiscoveryState = discoveryState;
            RecordingServerName = recordingServerName;
            RecordingServerId = recordingServerId;
            Image = image;
        }

        public Guid Id { get; }
        public string MacAddress { get; }
        public string IPAddress { get; }
        public int Port { get; }
        public string Driver { get; }
        public int DriverNumber { get; }
        public string UserName { get; }
        public string Password { get; }
        public AutomaticDiscoveryState DiscoveryState { get; }
        public string RecordingServerName { get; }
        public Guid RecordingServerId { get; }
        public Bitmap Image { get; }

        public string HardwareModel
        {
            get => _hardwareModel;
            // Each setter raises the change even when the value is the same, so bindings refresh
            // on every assignment.
            set { _hardwareModel = value; OnPropertyChanged(nameof(HardwareModel)); }
        }

        public bool IsChecked
        {
            get => _isChecked;
            set { _isChecked = value; OnPropertyChanged(nameof(IsChecked)); }
        }

        public DiscoveredDevicesState State
        {
            get => _state;
            set { _state = value; OnPropertyChanged(nameof(State)); }
        }

        public string Message
        {
            get => _message;
            set { _message = value; OnPropertyChanged(nameof(Message)); }
        }
    }
}
