/*
 * Supplies channel-licensing helpers for one license document. Both methods return null unless the
 * document has the ChannelLicensing feature licensed, so callers must treat null as meaning
 * channel licensing is off.
 */
using System;
using VideoOS.Common.Interfaces.Licensing;

namespace VideoOS.Common.Integration.LicenseInfo
{
    public class LicenseManagerComponentsProvider : ILicenseManagerComponentsProvider
    {
        public IHardwareLicenseCountEvaluator CreateHardwareLicenseCountEvaluator(ILicenseDocument licenseDocument)
        {
            if (licenseDocument == null)
            {
                throw new ArgumentNullException(nameof(licenseDocument));
            }

            if (licenseDocument.IsFeatureLicensed("ChannelLicensing"))
            {
                // The evaluator receives a whitelist built from the document's whitelist XML node.
                return new HardwareLicenseCountEvaluatorChannel(new LicenseWhitelist(licenseDocument.WhitelistAsXmlNode));
            }
            return null;
        }

        public ILicenseCalculator CreateLicenseCalculator(ILicenseDocument licenseDocument)
        {
            if (licenseDocument == null)
            {
                throw new ArgumentNullException(nameof(licenseDocument));
            }

            if (licenseDocument.IsFeatureLicensed("ChannelLicensing"))
            {
                ILicenseCalculator calculator = LicenseFactory.CreateLicenseCalculator();
                // Initialize runs before the calculator is returned, so callers receive it already
                // bound to this document.
                calculator.Initialize(licenseDocument);

                return calculator;
            }

            return null;
        }
    }
}
