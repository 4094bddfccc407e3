/*
 * The license update page is activated only when GlobalData holds a non-empty
 * UPDATE_TO_PRODUCTNAME; a missing and an empty value are both treated as nothing to update and
 * skip it.
 */
using System.Collections.Generic;
using VideoOS.Installer.Common;
using VideoOS.Installer.Interfaces;

namespace VideoOS.Installer.UI.Framework.PageActions
{
    public class ProcessLicenseUpdatePageActions : PageSetupActionsBase
    {
        public override string PageName => "ProcessLicenseUpdatePage";
        public override bool BeforeActivatePage(Dictionary<string, string> parameters)
        {
            if (!GlobalData.TryGetValue("UPDATE_TO_PRODUCTNAME", out var productNameCandidate) ||
                string.IsNullOrEmpty(productNameCandidate))
            {
                return false;
            }
            return true;
        }
    }
}
