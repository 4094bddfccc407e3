/*
 * Stops the user at the language page when Windows enforces FIPS-only algorithms and the installed
 * product reports NotCompliant. That case throws a ComplianceException whose inner
 * DetailedErrorException carries a title callback and linked explanatory text; any other case
 * defers to the base check.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using VideoOS.Installer.Common;
using VideoOS.Installer.Common.Utilities;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Interfaces.Content;
using VideoOS.Installer.UI.Framework.Properties;

namespace VideoOS.Installer.UI.Framework.PageActions
{
    public class LanguagePageActions : PageSetupActionsBase
    {
        public override string PageName => "LanguagePage";

        public override bool BeforeLeavePage(Dictionary<string, string> parameters)
        {
            // AllowOnlyFipsAlgorithms mirrors the system FIPS policy, so the same input can pass
            // on one machine and fail on another.
            if (CryptoConfig.AllowOnlyFipsAlgorithms &&
                ProductComplianceVersion.NotCompliant == ProductCompliance.ProductComplianceVersion)
            {
                var errorTextCallback = new Func<string>(() => Resources.ErrorMessage_FipsEnabledOnUpgradeTitle);
                Func<ContentLinkText> complianceCallback = () => new ContentLinkText(Resources.ErrorMessage_FipsEnabledOnUpgrade,
                    (Resources.ErrorMessage_FipsEnabledOnUpgradeLinkText,
                        new Uri("https://docs.microsoft.com/en-us/windows/security/threat-protection/security-policy-settings/system-cryptography-use-fips-compliant-algorithms-for-encryption-hashing-and-signing")));
                // The title callback runs once here for the outer message and is passed on
                // unevaluated for the detailed error.
                throw new ComplianceException(errorTextCallback(), new DetailedErrorException(errorTextCallback, complianceCallback, false));
            }

            return base.BeforeLeavePage(parameters);
        }
    }
}
