using VideoOS.Administration.WpfControls.Mvvm;
using VideoOS.Common.Integration.DeviceDiscovery;
using System;
using System.Windows.Input;
using System.ComponentModel;

namespace VideoOS.Administration.WpfControls.HardwareSetupDialog
{
    /// <summary>
    /// HardwareSetupDevice view model
    /// </summary>
    public class HardwareSetupDevice : NotifyPropertyChangedBase
    {
        private bool _isSelected;
        private string _username;
        private string _password;
        private HardwareSetupStatus _status;
        /// <summary>
        /// Starts with the not configured text so it matches the default Status before anything
        /// sets it.
        /// </summary>
        private string _statusDescription = HardwareSetupStringResources.DeviceStatusNotConfigured;
        private ICommand _showError;

        /// <summary>
        /// Device Id of this device
        /// </summary>
        public int DeviceId { get; set; }
        /// <summary>
        /// Recorder id of this device
        /// </summary>
        public Guid RecorderId { get; set; }
        /// <summary>
        /// Whether this device is selected or not
        /// </summary>
        public bool Selected
        {
            get => _isSelected;
            set
            {
                // Equal values are ignored, so no notification goes out when nothing has changed.
                if (value == _isSelected)
                    return;

                _isSelected = value;

                OnPropertyChanged("Selected");
            }
        }
        /// <summary>
        /// Device address
        /// </summary>
        public Uri Address { get; set; }
        /// <summary>
        /// Model name of the device
        /// </summary>
        public string ModelName { get; set; }
        /// <summary>
        /// Username for logging into the device if required
        /// </summary>
        public string UserName
        {
            get => _username;
            set
            {
                // Plain string equality; setting the same text again raises no event.
                if (value == _username)
                    return;
                 
                _username = value;
                OnPropertyChanged("UserName");
            }
        }
        /// <summary>
        /// Password for logging into the device if required
        /// </summary>
        public string Password
        {
            get => _password;
            set
            {
                // Same equality check as UserName, so reassigning an unchanged password is silent.
                if (value == _password)
                    return;

                _password = value;
                OnPropertyChanged("Password");
            }
        }
        /// <summary>
        /// The driver number for this device
        /// </summary>
        public int DriverNumber { get; set; }
        /// <summary>
        /// Hostname of the device
        /// </summary>
        public string Host { get; set; }
        /// <summary>
        /// Normal port
        /// </summary>
        public int Port { get; set; }
        /// <summary>
        /// Secure port
        /// </summary>
        public ushort? SecurePort { get; set; }
        /// <summary>
        /// Returns updated discovery model, for instance with new credentials
        /// </summary>
        public Discovery UpdatedDiscovery { get; set; }

        /// <summary>
        /// Status of the device
        /// </summary>
        public HardwareSetupStatus Status
        {
            get => _status;
            // Always notifies even if unchanged, and keeps StatusDescription in step with the new
            // status.
            set
            {
                _status = value;
                // The description is updated before Status is raised, so bindings already see the
                // matching text.
                StatusDescription = GetVisibleDescription(value);
                OnPropertyChanged("Status");
            }
        }

        private static string GetVisibleDescription(HardwareSetupStatus status)
        {
            switch(status)
            {
                case HardwareSetupStatus.NotConfigured:
                    return HardwareSetupStringResources.DeviceStatusNotConfigured;
                case HardwareSetupStatus.Configuring:
                    return HardwareSetupStringResources.DeviceStatusConfiguring;
                case HardwareSetupStatus.Configured:
                    return HardwareSetupStringResources.DeviceStatusConfigured;
                default:
                    // Every status other than the three named ones, including any added later, is
                    // displayed as failed.
                    return HardwareSetupStringResources.DeviceStatusFailed;
            }
        }

        /// <summary>
        /// Description of the current status
        /// </summary>
        public string StatusDescription 
        {
            get 
            { 
                return _statusDescription; 
            }
            // Public so a caller may override the text, but the next Status assignment replaces
            // it.
            set
            {
                _statusDescription = value;
                OnPropertyChanged("StatusDescription");
            }
        }

        /// <summary>
        /// Command to show error message when device is in a failed state
        /// </summary>
        public ICommand ShowErrorCommand
        {
            get => _showError;
            set
            {
                _showError = value;
                OnPropertyChanged("ShowErrorCommand");
            }
        }
    }
}
