/*
 * Activation hook for the component page that turns it off in hardware-manufacturer or finalize
 * mode by returning false, and otherwise returns the base result, which is true.
 */
using System.Collections.Generic;
using VideoOS.Installer.Common;

namespace VideoOS.Installer.UI.Framework
{
    public class ComponentsPageActions : PageSetupActionsBase
    {
       public override string PageName
        {
            get { return "ComponentPage";}
        }

        public override bool BeforeActivatePage(Dictionary<string, string> parameters)
        {
            if (GlobalData.GetValueAsBoolean ( "HARDWARE-MANUFACTURER-MODE" ) || GlobalData.GetValueAsBoolean("FINALIZE-MODE"))
            {
                return false;
            }

            return base.BeforeActivatePage(parameters);
        }
    }
}
