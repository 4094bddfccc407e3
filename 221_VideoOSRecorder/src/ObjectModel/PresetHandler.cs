using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Drivers;

namespace VideoOS.Recorder.ObjectModel
{
    /// <summary>
    /// This class contains the presets handler for devices that support PTZ functionality.
    /// </summary>
    internal sealed class PresetHandler : IPresetHandler
    {
        private Device device;
        // This field contains a copy of the PTZ preset collection defined for the device.
        private volatile PtzPresetCollection presets = new PtzPresetCollection();

        public PresetHandler(Device device)
        {
            this.device = device;
        }

        public void Configure(string xml)
        {
            PtzPresetCollection newPresets = new PtzPresetCollection();
            newPresets.LoadXml(xml);
            // The collection is built and loaded fully before the volatile swap, so readers see
            // either the old set or the new one, never a half-loaded one.
            presets = newPresets;
        }

        public bool IsDefaultPresetDefined
        {
            get
            {
                // Reads the volatile field without the device lock; it is true when any preset is
                // flagged default.
                return presets.FirstOrDefault(p => p.IsDefault) != null;
            }
        }

        public PtzPreset GetPreset(string presetKey)
        {
            lock (device.InternalDeviceSync)
            {
                // Throws when the driver is not loaded, even though the presets come from
                // configuration rather than the driver.
                if (device.InternalDevice == null)
                    throw new DriverNotLoadedException("The property 'InternalDevice' was null");
                return presets[presetKey];
            }
        }
    

        /// <summary>
        /// Whether the device's driver has PTZ with a preset configuration; false while the driver
        /// is not loaded.
        /// </summary>
        public bool IsPresetEnabled
        {
            get
            {
                lock (device.InternalDeviceSync)
                {
                    return device.InternalDevice is IPreset preset && preset.IsPresetsEnabled;
                }
            }
        }

        /// <summary>
        /// The device's presets as configured.
        /// </summary>
        public PtzPreset[] GetPresets()
        {
            return presets.ToArray();
        }

        /// <summary>
        /// Moves the camera to the configured preset of the key.
        /// </summary>
        public void GotoPreset(string presetKey)
        {
            lock (device.InternalDeviceSync)
            {
                if (!(device.InternalDevice is IPreset driverPresets))
                    throw new DriverNotLoadedException("The property 'InternalDevice' was null");
                driverPresets.GotoPreset(presets[presetKey]);
            }
        }

        /// <summary>
        /// Asks the device for its presets (preset XML), matched against the configured ones.
        /// </summary>
        public string QueryPresetsFromDevice()
        {
            lock (device.InternalDeviceSync)
            {
                if (!(device.InternalDevice is IPreset driverPresets))
                    throw new DriverNotLoadedException("The property 'InternalDevice' was null");
                return driverPresets.QueryPresetsFromDevice(presets);
            }
        }
    }
}
