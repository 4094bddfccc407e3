namespace VideoOS.Platform.DriverFramework.Data
{
    /// <summary>
    /// Status information from upgrading firmware.
    /// <para><c>Completed</c> - the firmware upgrade operation completed successfully.</para>
    /// <para><c>InProgress</c> - firmware upgrade is still in progress.</para>
    /// <para><c>WarningNotChanged</c>  - firmware was already installed.</para>
    /// <para><c>ErrorCannotOpenFile</c> - cannot open firmware file.</para>
    /// <para><c>ErrorNetwork</c> - network error.</para>
    /// <para><c>ErrorReconnecting</c> - cannot reconnect to camera after firmware update was complete.
    /// External driver process, task manager or device driver plugin must analyze if firmware was
    /// completed because lost connection or because an error.</para>
    /// <para><c>ErrorFirmwareRejected</c> - camera reports an error on the file or firmware version.</para>
    /// <para><c>ErrorAlreadyRunning</c> - firmware upgrade is already in progress for the camera.</para>
    /// <para><c>ErrorUnsupported</c> - the feature is not supported.</para>
    /// <para><c>ErrorUnknown</c> - an unknown error happened, under most cases an exception.</para>
    /// </summary>
    public enum UpgradeStatusCode
    {
        /// <summary>
        /// The firmware upgrade operation completed successfully.
        /// </summary>
        Completed = 11,

        /// <summary>
        /// Firmware upgrade is still in progress.
        /// </summary>
        InProgress = 12,

        /// <summary>
        /// Firmware was already installed.
        /// </summary>
        WarningNotChanged = 13,

        /// <summary>
        /// Cannot open firmware file.
        /// </summary>
        ErrorCannotOpenFile = 21,

        /// <summary>
        /// Network error.
        /// </summary>
        ErrorNetwork = 22,

        /// <summary>
        /// Cannot reconnect to camera after firmware update was complete.
        /// External driver process, task manager or device driver plugin must analyze if firmware was
        /// completed because lost connection or because an error.
        /// </summary>
        ErrorReconnecting = 23,

        /// <summary>
        /// Camera reports an error on the file or firmware version.
        /// </summary>
        ErrorFirmwareRejected = 24,

        /// <summary>
        /// Firmware upgrade is already in progress for the camera.
        /// </summary>
        ErrorAlreadyRunning = 25,

        /// <summary>
        /// The feature is not supported.
        /// </summary>
        ErrorUnsupported = 26,

        /// <summary>
        /// An unknown error happened - under most cases an exception.
        /// </summary>
        ErrorUnknown = 27
    }
}
