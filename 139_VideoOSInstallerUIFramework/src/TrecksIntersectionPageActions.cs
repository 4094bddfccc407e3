/*
 * Decides whether the page named TreckIntersectionPage is shown. It returns false when the
 * HARDWARE-MANUFACTURER-MODE or FINALIZE-MODE global flag is set, and otherwise defers to the base
 * decision. The language page presets TRECK_ID in these same modes.
 */
using System.Collections.Generic;
using VideoOS.Installer.Common;

namespace VideoOS.Installer.UI.Framework
{
    public class TrecksIntersectionPageActions : PageSetupActionsBase
    {
        public override string PageName => "TreckIntersectionPage";

        public override bool BeforeActivatePage(Dictionary<string, string> parameters)
        {
            if (GlobalData.GetValueAsBoolean("HARDWARE-MANUFACTURER-MODE") || GlobalData.GetValueAsBoolean("FINALIZE-MODE"))
            {
                return false;
            }
            return base.BeforeActivatePage(parameters);
        }
    }
}
