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
    }

    /// <summary>
    /// A device whose recordings on the device itself can be browsed.
    /// </summary>
    public interface IBrowseMedia
    {
    }
}
