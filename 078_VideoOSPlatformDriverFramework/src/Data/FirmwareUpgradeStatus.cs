using System;

namespace VideoOS.Platform.DriverFramework.Data
{

    /// <summary>
    /// Contains information about completion percentage and the current status of
    /// a camera firmware upgrade.
    /// </summary>
    public class FirmwareUpgradeStatus
    {
        /// <summary>
        /// Percentage of file sent to the camera.
        /// <para><c>Int between 0 and 100, both ends included.</c></para>
        /// </summary>
        public int CompletionPercentage { get; set; }

        /// <summary>
        /// If set, the new firmware version on the camera.
        /// </summary>
        public String NewFirmwareVersion { get; set; }

        /// <summary>
        /// The current status of the firmware upgrade.
        /// </summary>
        public UpgradeStatusCode UpgradeStatusCode { get; set; }
    }
}
