namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// Defines the interface for setting server options that are sent to management server in some operations.
    /// </summary>
    /// <remarks>
    /// The attributes are implemented the same way as e.g. MeltaLio Event Server plugins implement e.g. description attributes,
    /// which are specified by Event Server or Management Server documentations.
    /// </remarks>
    public interface IServerOption
    {
        /// <summary>
        /// Get the Key for the interface
        /// </summary>
        string Key { get; set; }

        /// <summary>
        /// Value belonging to Key
        /// </summary>
        string Value { get; set; }
    }
}
