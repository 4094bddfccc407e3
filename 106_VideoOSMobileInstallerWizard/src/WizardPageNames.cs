/*
 * Page name strings; WizardPageProvider.CreateInstance maps each one to its page, and
 * WizardPageControl uses PageControl as its PageName.
 */
namespace VideoOS.Mobile.InstallerWizard
{
    public class WizardPageNames
    {
        public const string PageControl = "ServerPage";
        public const string PageUninstall = "UninstallPage";
        public const string PageServiceAccount = "AccountPage";
        public const string PageVmsAccount = "VmsAccountPage";
        public const string PageKeyManagementPassword = "MobileServerKeyManagementPasswordPage";
    };
}
