namespace VideoOS.Common.Integration.Drivers
{
    /// <summary>
    /// Used to set the name of the camera in a multi-channel device.
    /// </summary>
    public interface IPtzName
    {
        /// <summary>
        /// Name given to the camera channel within a multi-channel device; settable so each channel
        /// can carry its own name.
        /// </summary>
        string Name { get; set; }
    }
}
