namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// DRARIVEL specific driver extensions
    /// </summary>
    public interface IMIPMediaDeviceDriver
    {
        /// <summary>
        /// Gets the identification of the device, ICP Id.
        /// </summary>
        /// <value>
        /// The ICP device identifier.
        /// </value>
        string ICPDeviceId { get; }

        /// <summary>
        /// Gets the session identifier.
        /// </summary>
        /// <value>
        /// The session identifier.
        /// </value>
        int SessionId { get; }
    }
}
