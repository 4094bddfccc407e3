using VideoOS.Installer.UI.Framework;

namespace VideoOS.Mobile.InstallerWizard
{
    /// <summary>
    /// The one shared instance of each of the plug-in's pages (WizardPageProvider holds them), so that a
    /// page can reach the others.
    /// </summary>
    public interface IWizardPages
    {
        WizardPageBase PageControl { get; }
        WizardPageBase PageUninstall { get; }
        WizardPageBase PageServiceAccount { get; }
        WizardPageBase PageVmsAccount { get; }
        WizardPageBase PageKeyManagementPassword { get; }
    }
}
