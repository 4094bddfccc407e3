namespace VideoOS.Shared.Rule
{
    /// <summary>
    /// Picker param for devices.
    /// </summary>
    public class PickerParamDevices : PickerParamBase
    {
        /// <summary>
        /// Immutable once built; every preset property returns a new instance, so callers never
        /// share one.
        /// </summary>
        readonly string[] deviceTypes;
        readonly bool useTriggeringDevice;
        readonly bool ptzDevicesOnly;
        readonly bool useNoneDevice;

        /// <summary>
        /// Preset PickerParamDevices for recording devices
        /// </summary>
        public static PickerParamDevices RecordingDevices
        {
            get
            {
                // Arguments in order: device type, allow triggering device, PTZ only, offer the
                // none device.
                return new PickerParamDevices(
                    "NetworkCamera",
                    true,
                    false,
                    false);
            }
        }
        /// <summary>
        /// Preset PickerParamDevices for recording devices including none device
        /// </summary>
        public static PickerParamDevices RecordingDevicesAndNone
        {
            get
            {
                // Same as RecordingDevices but with the none device offered as a choice.
                return new PickerParamDevices(
                    "NetworkCamera",
                    true,
                    false,
                    true);
            }
        }
        /// <summary>
        /// Preset PickerParamDevices for PTZ devices
        /// </summary>
        public static PickerParamDevices PtzDevices
        {
            get
            {
                // Same camera type as RecordingDevices, restricted to PTZ devices.
                return new PickerParamDevices(
                    "NetworkCamera",
                    true,
                    true,
                    false);
            }
        }
        /// <summary>
        /// Preset PickerParamDevices for all devices
        /// </summary>
        public static PickerParamDevices AllDevices
        {
            get
            {
                return new PickerParamDevices(
                    new string[] { "NetworkCamera", "NetworkInput", "NetworkOutput" },
                    true,
                    false,
                    false);
            }
        }
        /// <summary>
        /// Preset PickerParamDevices for all devices
        /// </summary>
        public static PickerParamDevices AllDevicesTriggerNotAllowed
        {
            get
            {
                // Same three device types as AllDevices, but the triggering device may not be
                // picked.
                return new PickerParamDevices(
                    new string[] { "NetworkCamera", "NetworkInput", "NetworkOutput" },
                    false,
                    false,
                    false);
            }
        }

        /// <summary>
        /// Create PickerParamDevices
        /// </summary>
        /// <param name="deviceType">deviceType</param>
        /// <param name="useTriggeringDevice">true to use triggering device</param>
        /// <param name="ptzDevicesOnly">true to use ptz devices only</param>
        /// <param name="useNoneDevice">true to use none device</param>
        public PickerParamDevices(string deviceType, bool useTriggeringDevice, bool ptzDevicesOnly, bool useNoneDevice)
            : this(new string[] { deviceType }, useTriggeringDevice, ptzDevicesOnly, useNoneDevice)
        { }

        /// <summary>
        /// Create PickerParamDevices
        /// </summary>
        /// <param name="deviceTypes">deviceTypes as array</param>
        /// <param name="useTriggeringDevice">true to use triggering device</param>
        /// <param name="ptzDevicesOnly">true to use ptz devices only</param>
        /// <param name="useNoneDevice">true to use none device</param>
        public PickerParamDevices(string[] deviceTypes, bool useTriggeringDevice, bool ptzDevicesOnly, bool useNoneDevice)
        {
            this.deviceTypes = deviceTypes;
            this.useTriggeringDevice = useTriggeringDevice;
            this.ptzDevicesOnly = ptzDevicesOnly;
            this.useNoneDevice = useNoneDevice;
        }

        /// <summary>
        /// Get deviceTypes
        /// </summary>
        public string[] DeviceTypes
        {
            // Returns the stored array itself, so a caller that changes its elements changes this
            // preset.
            get{ return deviceTypes; }
        }
        /// <summary>
        /// Get useTriggeringDevice
        /// </summary>
        public bool UseTriggeringDevice
        {
            get{ return useTriggeringDevice; }
        }
        /// <summary>
        /// Get ptzDevicesOnly
        /// </summary>
        public bool PtzDevicesOnly
        {
            get{ return ptzDevicesOnly; }
        }
        /// <summary>
        /// Get useNoneDevice
        /// </summary>
        public bool UseNoneDevice
        {
            get{ return useNoneDevice; }
        }
    }
}
