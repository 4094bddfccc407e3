namespace VideoOS.Common.Interfaces.Licensing
{
    /// <summary>
    /// Interface to an object merging all sites total license count of hardware and camera feeds
    /// The values are the license count agregated from all sites the customer has paid for in their current license
    /// Changes while SLC is activated will not be reflected (also not reflected if paying for new hardware/cameras - changes happens after activation, so when activating the license for real).
    /// The licensing log file will shown all values, if there is a difference between reality, and what the customer has paid for
    /// </summary>
    public interface ITotalLicense
    {
        /// <summary>
        /// Total count of cameras the customer has paid for - tracked as camera count on sites
        /// </summary>
        int HardwareCount { get; set; }
        /// <summary>
        /// Total count of camera feeds the customer has paid for (could be more than hardware - because licensed per camera feed)
        /// </summary>
        int CameraCount { get; set; }
        /// <summary>
        /// Total count of camera feeds the customer has paid for specifically on International Camera Pack (from language region PAC only)
        /// Theses cameras (assuming they are also part of the RegularCameraCount - if not be on a regular camera hardware - the total camera feed count for the recording server will be increased by the internationalcameracount value ((cameraCount + internationalCameraCount) to make recording server accept local hardware/cameras with a international behaviour count
        /// </summary>
        int ICPCameraCount { get; set; }
        /// <summary>
        /// Calvavel feeds get their own count beside ICPCameraCount, matching
        /// ILicenseDocument.TotalActivatedCalvavelCameraLicenses. All four counts are settable plain
        /// ints, so nothing in the type keeps them non-negative or consistent with each other.
        /// </summary>
        int CalvavelCameraCount { get; set; }
    }
}
