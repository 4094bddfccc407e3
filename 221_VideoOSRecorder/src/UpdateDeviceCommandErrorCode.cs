namespace VideoOS.Recorder
{
    /// <summary>
    /// Command error code
    /// </summary>
    enum UpdateDeviceCommandErrorCode
    {
        /// <summary>
        /// Device not found
        /// </summary>
        DeviceNotFound,

        /// <summary>
        /// Invalid action has been supplied UpdateSettings
        /// </summary>
        InvalidActionUpdateSettings,

        /// <summary>
        /// Invalid action has been supplied DeviceAdd
        /// When in hardware update only mode.
        /// </summary>
        InvalidActionDeviceAddOnlyDoingHardwareUpdate
    }
}
