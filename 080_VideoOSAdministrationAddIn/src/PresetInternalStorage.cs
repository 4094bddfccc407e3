using VideoOS.Common.Integration.Drivers;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Stores the information about a single preset.
    /// This class is storing to internal storage location.
    /// </summary>
    public class PresetInternalStorage
    {
        #region Properties
        //identifying information
        /// <summary>
        /// Preset name
        /// </summary>
        public string PresetName { get; private set; }

        /// <summary>
        /// Preset Description
        /// </summary>
        public string PresetDescription { get; private set; }

        /// <summary>
        /// Is the preset locked?
        /// </summary>
        public bool Locked { get; private set; }

        /// <summary>
        /// Driver PTZ arguments
        /// </summary>
        public PtzArgs PtzArgs { get; private set; }

        /// <summary>
        /// Should this preset be a preset on the device?
        /// </summary>
        public bool DevicePreset { get; private set; }
        #endregion

        /// <summary>
        /// Constructor for PresetInternalStorage
        /// </summary>
        public PresetInternalStorage(string presetName, string presetDescription, PtzArgs ptzArgs, bool devicePreset, bool locked)
        {
            // Values are stored as passed; null name, description or PtzArgs are not rejected
            // here. All properties have private setters, so an instance cannot be changed after
            // construction.
            PresetName = presetName;
            PresetDescription = presetDescription;
            PtzArgs = ptzArgs;
            DevicePreset = devicePreset;
            Locked = locked;
        }
    }
}
