namespace VideoOS.Common.Interfaces.Licensing
{
    /// <summary>
    /// The hardware passed in has a settable LicenseCount; the bool result only reports a match.
    /// </summary>
    public interface IHardwareLicenseCountEvaluator
    {
        /// <summary>
        /// Updates the license count on the hardware info object.
        /// </summary>
        /// <param name="hardwareInfo">The hardware to verify</param>
        /// <returns>True if there was a match</returns>
        bool UpdateLicenseCount(IHardwareInfo hardwareInfo);

        string Version { get; }
    }
}
