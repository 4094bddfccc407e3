namespace VideoOS.Management.Common
{
    #region Class

    /// <summary>
    /// This class defines constants for property names for data assisting in running 
    /// firmware update tasks.
    /// </summary>
    public static class TaskFirmwareUpgradePropertyName
    {
        /// <summary>
        /// Specified by the management server when calling FirmwareUpgradeTask.
        /// The Id of the Recording Server where the Hardware Device is located.
        /// </summary>
        public const string RecordingServerId = "recordingServerId";

        /// <summary>
        /// Specified by the management server when calling FirmwareUpgradeTask.
        /// The Id of the Hardware Device that we update the Firmware for.
        /// </summary>
        public const string HardwareId = "hardwareId";

        /// <summary>
        /// Specified by the management server when calling FirmwareUpgradeTask.
        /// The name of the Hardware Device that we update the Firmware for.
        /// This is only used for reporting (for example if the operation fails) and has no functional interest.
        /// </summary>
        public const string HardwareName = "hardwareName";

        /// <summary>
        /// Specified by the client and parsed to the task by the management server
        /// The Id of the Firmware file.
        /// </summary>
        public const string FileId = "fileId";
    }

    #endregion
}
