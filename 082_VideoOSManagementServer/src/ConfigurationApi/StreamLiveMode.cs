namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// The numeric values are fixed explicitly because they are stored and serialized. Do not
    /// renumber them.
    /// </summary>
    public enum StreamLiveMode
    {
        /// <summary>
        /// Always request live from device
        /// </summary>
        Always = 0,
        /// <summary>
        /// Never request live from device
        /// </summary>
        Never = 1,
        /// <summary>
        /// When needed, for example when using profile for motion detection etc.
        /// </summary>
        WhenNeeded = 2
    }
}
