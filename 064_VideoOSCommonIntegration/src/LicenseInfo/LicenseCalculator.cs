/*
 * Works out how many channel licences each hardware needs. Initialize must run first, because it
 * builds the whitelist from the licence document's Whitelist node; before that, a calculation for
 * any hardware throws InvalidOperationException. For each hardware the need starts at the number
 * of enabled cameras and is capped by the matching whitelist entry's MaximumChannelCount.
 * CalculateLicenseRequirements applies this to every hardware in order.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.Interfaces.Licensing;

namespace VideoOS.Common.Integration.LicenseInfo
{
    /// <summary>
    /// Channel licensing: the channel licenses a hardware needs are its enabled cameras; hardware on
    /// the licence's whitelist needs at most its whitelist entry's channel count.
    /// </summary>
    internal sealed class LicenseCalculator : ILicenseCalculator
    {
        private LicenseWhitelist _whitelist;

        public void Initialize(ILicenseDocument licenseDocument)
        {
            if (licenseDocument == null)
                throw new ArgumentNullException(nameof(licenseDocument));
            // Replaces any earlier whitelist, so calling Initialize again switches all later
            // calculations to the new licence.
            _whitelist = new LicenseWhitelist(licenseDocument.WhitelistAsXmlNode);
        }

        /// <summary>Calculates every hardware; false when there is none to calculate.</summary>
        public bool CalculateLicenseRequirements(IEnumerable<IHardwareInfo> hardwareInfoList, out List<ILicenseCalculationResult> licenseCalculations)
        {
            if (hardwareInfoList == null)
                throw new ArgumentNullException(nameof(hardwareInfoList));
            // An empty sequence returns false with an empty list and never checks initialization;
            // a null entry throws ArgumentNullException from the per-hardware method.
            licenseCalculations = new List<ILicenseCalculationResult>();
            foreach (IHardwareInfo hardwareInfo in hardwareInfoList)
                licenseCalculations.Add(CalculateLicenseRequirementsForHardware(hardwareInfo));
            return licenseCalculations.Count > 0;
        }

        public ILicenseCalculationResult CalculateLicenseRequirementsForHardware(IHardwareInfo hardwareInfo)
        {
            if (hardwareInfo == null)
                throw new ArgumentNullException(nameof(hardwareInfo));
            if (_whitelist == null)
                throw new InvalidOperationException("The calculator is not initialized with a licence.");

            // Hardware with a null EnabledCameras collection counts as zero channels.
            int channels = hardwareInfo.EnabledCameras?.Count ?? 0;
            WhitelistMatchHelper match = _whitelist.FindMatch(hardwareInfo);
            if (match != null)
                channels = Math.Min(channels, match.MaximumChannelCount);
            return LicenseFactory.CreateLicenseCalculationResult(hardwareInfo.MacAddress, hardwareInfo.DetectedModel, hardwareInfo.DriverName, hardwareInfo.Name, channels);
        }
    }
}
