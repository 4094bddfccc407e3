namespace VideoOS.Common.Interfaces.Licensing
{
    /// <summary>
    /// Provides a way to create a license request
    /// <seealso cref="ILicenseCountManager.GetCameraFeedsUsedByRecorder"/>
    /// </summary>
    public interface ILicenseRequestFactory
    {
        /// <summary>
        /// Creates the license request.
        /// </summary>
        /// <param name="includeHardwareIds"></param>
        /// <returns></returns>
        ILicenseRequest CreateLicenseRequest(bool includeHardwareIds);
    }
}
