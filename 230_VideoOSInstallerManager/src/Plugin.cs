using VideoOS.Installer.Configuration;
using VideoOS.Installer.Interfaces;

namespace VideoOS.Installer.Manager
{
    /// <summary>
    /// One loaded wizard-page plug-in: its page provider, with the page flow and the page list that
    /// its InstallerPlugins entry gives.
    /// </summary>
    public class Plugin
    {
        public IWizardPageProvider WizardProvider { get; set; }

        public FlowStepType[] PageFlow { get; set; }

        public WizardPageRefType[] WizardPages { get; set; }
    }
}
