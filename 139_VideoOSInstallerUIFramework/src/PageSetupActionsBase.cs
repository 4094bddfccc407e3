/*
 * Default hooks for installer pages. Both the activation and leave hooks return true, and
 * CollectParameters returns a new empty dictionary, so a subclass overrides only what it needs and
 * must supply PageName.
 */
using System.Collections.Generic;
using VideoOS.Installer.Interfaces;

namespace VideoOS.Installer.UI.Framework
{
    [System.CLSCompliant(true)]
    public abstract class PageSetupActionsBase : IPageSetupActions
    {
        public abstract string PageName { get; }
        public virtual bool BeforeActivatePage(Dictionary<string, string> parameters)
        {
            return true;
        }

        public virtual bool BeforeLeavePage(Dictionary<string, string> parameters)
        {
            return true;
        }

        public virtual Dictionary<string, string> CollectParameters()
        {
            return new Dictionary<string, string>();
        }
    }
}
