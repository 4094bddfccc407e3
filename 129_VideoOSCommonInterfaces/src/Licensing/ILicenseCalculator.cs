using System.Collections.Generic;

namespace VideoOS.Common.Interfaces.Licensing
{
    /// <summary>
    /// Used for calculating how many license units of each 30 vs. channels a piece of hardware needs, and what driver/model was used to estimate the license count
    /// </summary>
    public interface ILicenseCalculator
    {
        /// <summary>
        /// Receives a license document, the same input ILicenseManagerComponentsProvider uses to
        /// build a calculator. In the list method below, licenseCalculations is an out parameter,
        /// so C# requires it to be assigned on every normal return, including a false one.
        /// </summary>
        void Initialize(ILicenseDocument licenseDocument);

        /// <summary>
        /// Calculate the license requirements for the list of hardware
        /// </summary>
        /// <param name="hardwareInfoList">A list with hardware to calculate licenses for</param>
        /// <param name="licenseCalculations">Output of calculations.</param>
        /// <returns>True if all hardware on the list was found in the whitelist.</returns>
        bool CalculateLicenseRequirements(IEnumerable<IHardwareInfo> hardwareInfoList, out List<ILicenseCalculationResult> licenseCalculations);

        /// <summary>
        /// The same as <see cref="CalculateLicenseRequirements"/> but for a single hardware.
        /// </summary>
        /// <param name="hardwareInfo"></param>
        /// <returns></returns>
        ILicenseCalculationResult CalculateLicenseRequirementsForHardware(IHardwareInfo hardwareInfo);
    }
}
