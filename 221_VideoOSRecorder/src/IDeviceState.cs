namespace VideoOS.Recorder
{
    /// <summary>
    /// Represents a device state that can be compared with a new state
    /// </summary>
    internal interface IDeviceState
    {
        /// <summary>
        /// Returns true when moving to newState requires a change to be applied.
        /// </summary>
        bool IsChangeRequired(IDeviceState newState);
    }
}
