namespace VideoOS.Management.Common.Tasks
{
    #region FirmwareUpgradeTaskError

    /// <summary>
    /// Static class defining error codes used for firmware update.
    /// </summary>
    public static class FirmwareUpgradeTaskError
    {
        /// <summary>
        /// An error occured while opening the local file for reading. 
        /// This could happen if the local file has disapared or closed between the FileOpen and the actual reading.
        /// </summary>
        public const int ErrorCannotOpenFile = 66101;

        /// <summary>
        /// An error occured in the network communication with the device
        /// </summary>
        public const int ErrorNetwork = 66102;

        /// <summary>
        /// An error occured while the device was reconnecting after the firmware upgrade.
        /// </summary>
        public const int ErrorReconnecting = 66103;

        /// <summary>
        /// The device rejected the update firmware. 
        /// This is typically because the device could not parse the file as a valid firmware or that the firmware is
        /// not in sync with the make and model of the device.
        /// </summary>
        public const int ErrorFirmwareRejected = 66104;

        /// <summary>
        /// A firmware update is already running.
        /// Theese are executed in a serial sequence to avoid taking the device or any resource provided by the device down.
        /// </summary>
        public const int ErrorAlreadyRunning = 66105;

        /// <summary>
        /// Firmware upgrade not supported by device.
        /// </summary>
        public const int ErrorUnsupported = 66106;

        /// <summary>
        /// Firmware not changed. Some devices notifies when you try to upload identical firmware. 
        /// For such an attempt, the return code 66107 is sent. The firmware will not be changed on the device in this case.
        /// </summary>
        public const int WarningNotChanged = 66107;

        /// <summary>
        /// An unknown error occured.
        /// This is not a common scenario and would typically indicate that the device returned an unknow error code for the ongoing operation.
        /// </summary>
        public const int ErrorUnknown = 66108;

        /// <summary>
        /// Try to download but timeout 
        /// </summary>
        public const int ErrorFileTransfer = 66109;

        /// <summary>
        /// An general timeout occured but that does not fit into any of the above definitions.
        /// </summary>
        public const int ErrorTimeout = 60144;

    }

    #endregion
}
