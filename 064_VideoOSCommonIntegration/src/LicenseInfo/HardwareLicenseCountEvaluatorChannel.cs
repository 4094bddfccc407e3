/*
 * Decides whether a hardware item counts under channel licensing by checking it against a license
 * whitelist, storing the outcome on the item so that the whitelist is consulted only while the
 * item's status is NotChecked.
 */
using System;
using VideoOS.Common.Interfaces.Licensing;

namespace VideoOS.Common.Integration.LicenseInfo
{
    public class HardwareLicenseCountEvaluatorChannel : IHardwareLicenseCountEvaluator
    {
        private readonly ILicenseWhitelist _licenseWhitelist;

        public HardwareLicenseCountEvaluatorChannel(ILicenseWhitelist licenseWhitelist)
        {
            _licenseWhitelist = licenseWhitelist ?? throw new ArgumentNullException("licenseWhitelist");
        }

        public bool UpdateLicenseCount(IHardwareInfo hardwareInfo)
        {
            if (hardwareInfo == null)
            {
                throw new ArgumentNullException("hardwareInfo");
            }

            // Only an unchecked item triggers a lookup; a stored match or non-match is reused on
            // later calls.
            if (hardwareInfo.WhitelistStatus == VideoOS.Common.Interfaces.Licensing.HardwareWhitelistStatus.NotChecked)
            {
                bool isMatch = _licenseWhitelist.IsHardwareWhitelisted(hardwareInfo);
                hardwareInfo.WhitelistStatus = isMatch ? HardwareWhitelistStatus.WhitelistMatch : HardwareWhitelistStatus.WhitelistNotMatch;
            }

            // True only for a whitelist match; every other status returns false.
            return hardwareInfo.WhitelistStatus == HardwareWhitelistStatus.WhitelistMatch;
        }

        /// <summary>
        /// Reports the whitelist's own version.
        /// </summary>
        public string Version => _licenseWhitelist.Version;
    }
}
