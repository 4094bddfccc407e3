namespace VideoOS.RemoteClient.GisMapData.Common.DeviceStates.Outputs
{
    /// <summary>
    /// Specifies the state of an output.
    /// </summary>
    public enum OutputState
    {
        /// <summary>
        /// The output is not active.
        /// </summary>
        Deactivated = 0,

        /// <summary>
        /// The output is active.
        /// </summary>
        Activated = 1,

        // The state under the name that the Smart Map plug-in (093) reads and sets.
        Active = Activated
    }
}
