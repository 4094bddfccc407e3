namespace VideoOS.Management.Common
{
    /// <summary>
    /// The state of a device that a recording server's automatic discovery found; it is stored by
    /// name with the detected device.
    /// </summary>
    public enum AutomaticDiscoveryState
    {
        /// <summary>
        /// Found and not yet handled.
        /// </summary>
        Detected,
        /// <summary>
        /// Removed from the list of detected devices by the user.
        /// </summary>
        Removed,
    }
}
