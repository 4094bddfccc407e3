/*
 * Backs the toolbar of the detected devices page with three commands and the flags that enable
 * them. When a command runs, it reads the device list through the Devices delegate, picks the
 * checked devices or all of them, and passes them to the callbacks the page supplied. Adding the
 * checked devices also refreshes the page with the results the callback returns. Every flag setter
 * raises changes for all flags and both derived Can properties, so the bindings stay in step.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using VideoOS.Administration.WpfControls.Login;

namespace VideoOS.Administration.WpfControls.Devices.AutomaticallyDetectedDevices
{
    /// <summary>
    /// The buttons above the detected devices: add the checked devices through the wizard, add all
    /// devices, remove the checked devices. Enabled follows whether a device is checked; the three
    /// button flags are cleared by the page while devices are being added.
    /// </summary>
    public class DetectedDevicesViewToolboxViewModel : ViewModelBase
    {
        /// <summary>
        /// Returns the outcome of each add, or null, which skips the refresh.
        /// </summary>
        private readonly Func<IList<IDetectedDeviceInfo>, ReadOnlyCollection<AddDetectedDeviceResult>> _addSelectedHardware;
        private readonly Action<IList<IDetectedDeviceInfo>> _addAllHardware;
        private readonly Action<IList<IDetectedDeviceInfo>> _removeHardware;
        private readonly Action<IList<AddDetectedDeviceResult>, bool> _refreshAfterAdd;
        private bool _enabled;
        private bool _addSelectedHardwareEnabled = true;
        private bool _addAllHardwareEnabled;
        private bool _removeHardwareEnabled = true;

        public DetectedDevicesViewToolboxViewModel(Func<IList<IDetectedDeviceInfo>, ReadOnlyCollection<AddDetectedDeviceResult>> addSelectedHardware,
            Action<IList<IDetectedDeviceInfo>> addAllHardware, Action<IList<IDetectedDeviceInfo>> removeHardware,
            Action<IList<AddDetectedDeviceResult>, bool> refreshAfterAdd, bool hasDevices)
        {
            _addSelectedHardware = addSelectedHardware;
            _addAllHardware = addAllHardware;
            _removeHardware = removeHardware;
            _refreshAfterAdd = refreshAfterAdd;
            // Add all starts enabled only when the list had devices when the toolbar was made. The
            // other two start enabled but are gated by Enabled, which starts false.
            _addAllHardwareEnabled = hasDevices;
            AddSelectedHardwareCommand = new DelegateCommand(o => AddSelectedHardware());
            // Devices is called when the command runs, not when it is built, so the command sees
            // the list as it is at that moment.
            AddAllHardwareCommand = new DelegateCommand(o => _addAllHardware(Devices().ToList()));
            RemoveHardwareCommand = new DelegateCommand(o => _removeHardware(Devices().Where(d => d.IsChecked).ToList()));
        }

        /// <summary>
        /// The devices of the list, set by the view model that shows them.
        /// </summary>
        internal Func<IEnumerable<IDetectedDeviceInfo>> Devices { get; set; } = Enumerable.Empty<IDetectedDeviceInfo>;

        public ICommand AddSelectedHardwareCommand { get; }
        public ICommand AddAllHardwareCommand { get; }
        public ICommand RemoveHardwareCommand { get; }

        public bool Enabled
        {
            get => _enabled;
            set { _enabled = value; Changed(); }
        }

        public bool AddSelectedHardwareEnabled
        {
            get => _addSelectedHardwareEnabled;
            set { _addSelectedHardwareEnabled = value; Changed(); }
        }

        public bool AddAllHardwareEnabled
        {
            get => _addAllHardwareEnabled;
            set { _addAllHardwareEnabled = value; Changed(); }
        }

        public bool RemoveHardwareEnabled
        {
            get => _removeHardwareEnabled;
            set { _removeHardwareEnabled = value; Changed(); }
        }

        /// <summary>
        /// True only when both flags are true; for example, Enabled true with
        /// AddSelectedHardwareEnabled false gives false.
        /// </summary>
        public bool CanAddSelectedHardware => _enabled && _addSelectedHardwareEnabled;
        public bool CanRemoveHardware => _enabled && _removeHardwareEnabled;

        private void AddSelectedHardware()
        {
            // ToList takes a snapshot, so the callback gets a fixed list even if checks change
            // while it runs.
            var results = _addSelectedHardware(Devices().Where(d => d.IsChecked).ToList());
            if (results != null)
            {
                // Passes true to the refresh callback; add all does not refresh from here.
                _refreshAfterAdd(results, true);
            }
        }

        private void Changed()
        {
            // All six are raised because the two Can properties derive from Enabled and the button
            // flags, and any setter may change them.
            OnPropertyChanged(nameof(Enabled));
            OnPropertyChanged(nameof(AddSelectedHardwareEnabled));
            OnPropertyChanged(nameof(AddAllHardwareEnabled));
            OnPropertyChanged(nameof(RemoveHardwareEnabled));
            OnPropertyChanged(nameof(CanAddSelectedHardware));
            OnPropertyChanged(nameof(CanRemoveHardware));
        }
    }
}
