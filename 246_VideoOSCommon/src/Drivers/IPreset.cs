using VideoOS.Common.Definition;

namespace VideoOS.Common.Drivers
{
    /// <summary>
    /// Preset handling of a device.
    /// </summary>
    public interface IPreset
    {
        /// <summary>
        /// Supports named PTZ positions (presets). Set by device driver (server).
        ///  If set to true SetState should load preset positions using UpdatePresetSettings. 
        ///  If set to true MeltaLio Client will expose features for preset control.
        /// </summary>
        bool IsPresetsEnabled { get; }

        /// <summary>
        /// Updates the presets on the device from the XML passed in as a parameter. References are updated.
        /// </summary>
        /// <param name="xml">Valid xml definition of presets, same XML format produced by PresetsAsXml.</param>
        void UpdatePresetSettings(string xml);

        /// <summary>
        /// Returns all presets as XML based on the presets type.
        /// </summary>
        string PresetsAsXml { get; }

        /// <summary>
        /// Loads the presets from the device into the memory. Should call UpdatePresetSettings method.
        /// </summary>
        void LoadPresetsFromDevice();

        /// <summary>
        /// Returns a presets configuration
        /// </summary>
        DevicePresetConfiguration GetPresetConfiguration();

        /// <summary>
        /// Gotos the preset based on its name.
        /// </summary>
        /// <param name="presetName">Name of the destination preset.</param>
        void GotoPreset(string presetName);

        /// <summary>
        /// Sets the current position of the device to the preset specified.
        /// </summary>
        /// <param name="presetName">Name of the preset to update the current position for.</param>
        void SetPreset(string presetName);

        /// <summary>
        /// Preset for this name
        /// </summary>
        Preset GetPreset(string presetName);
    }
}
