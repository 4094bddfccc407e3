using System;
using System.Collections.Generic;
using VideoOS.Installer.Common;
using VideoOS.Installer.Interfaces;

namespace VideoOS.Installer.UI.Framework.PageActions
{
    public class WelcomePageActions : PageSetupActionsBase
    {
        public override string PageName => "WelcomePage";
        /// <summary>
        /// Hides the welcome page when an update already carries a license, so the license update
        /// flow starts directly.
        /// </summary>
        public override bool BeforeActivatePage(Dictionary<string, string> parameters)
        {
            //if the user has selected to update to a new product, we need to show process license update page
            //and not the welcome page.
            if (GlobalData.TryGetValue("UPDATE_TO_PRODUCTNAME",
                    out var productNameCandidate) &&
                GlobalData.TryGetValue("LICENSE", out var licensePathAndName) ||
                GlobalData.TryGetValue("LICENSE", out licensePathAndName) &&
                // Case: upgrade in one action, as in tests
                GlobalData.TryGetValue("UPDATE_LECENSE_NOT_REQUIRED", out var updateLicenseNotRequiredValue) &&
                updateLicenseNotRequiredValue.Equals(Boolean.TrueString, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            return true;
        }
    }
}
