namespace VideoOS.Common.Integration.Drivers
{
    /// <summary>
    /// A camera device of a driver.
    /// </summary>
    public interface ICameraDevice : IDriverDevice
    {
        void CustomCommand(string command);
    }

    /// <summary>
    /// A microphone (audio input) device of a driver.
    /// </summary>
    public interface IMicrophone : IDriverDevice
    {
    }

    /// <summary>
    /// A speaker (audio output) device of a driver.
    /// </summary>
    public interface ISpeaker : IDriverDevice
    {
        /// <summary>
        /// Sends an audio frame to the speaker; false when the device does not take it.
        /// </summary>
        bool PutFrame(VideoOS.Platform.Primitives.IReadOnlyBuffer frame);
    }

    /// <summary>
    /// A metadata device of a driver.
    /// </summary>
    public interface IMetadata : IDriverDevice
    {
    }

    /// <summary>
    /// A device with presets (a PTZ camera).
    /// </summary>
    public interface IPreset
    {
        /// <summary>
        /// Whether the device has PTZ with a preset configuration.
        /// </summary>
        bool IsPresetsEnabled { get; }

        /// <summary>
        /// Moves the camera to the preset (of the recorder's preset list).
        /// </summary>
        void GotoPreset(PtzPreset preset);

        /// <summary>
        /// The presets that the device holds, as preset XML; the recorder's presets are passed for
        /// the device to match its own against.
        /// </summary>
        string QueryPresetsFromDevice(System.Collections.Generic.IEnumerable<PtzPreset> existingPresets);
    }

    /// <summary>
    /// A device whose recordings on the device itself can be browsed.
    /// </summary>
    public interface IBrowseMedia
    {
    }
}
