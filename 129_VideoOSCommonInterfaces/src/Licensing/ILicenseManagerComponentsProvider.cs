namespace VideoOS.Common.Interfaces.Licensing
{
    /// <summary>
    /// Provide instances of special case classes used in license computations
    /// </summary>
    public interface ILicenseManagerComponentsProvider
    {
        /// <summary>
        /// Both factories take the license document the component will work from.
        /// </summary>
        IHardwareLicenseCountEvaluator CreateHardwareLicenseCountEvaluator(ILicenseDocument licenseDocument);
        ILicenseCalculator CreateLicenseCalculator(ILicenseDocument licenseDocument);
    }
}
