/*
 * Owns one instance of each wizard page, created together with the provider, and hands the same
 * objects out by list or by name. GetWizardPages gives the install sequence: the server, service
 * account, VMS account and key-management password pages. GetWizardPagesUninstallation gives only
 * the uninstall page, and CreateInstance maps a WizardPageNames string to its page.
 */
using System.Collections.Generic;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.UI.Framework;
using VideoOS.Mobile.InstallerWizard.KeyManagement;

namespace VideoOS.Mobile.InstallerWizard
{
    public class WizardPageProvider : IWizardPageProvider, IWizardPages
    {
        private readonly WizardPageControl _pageControl = new WizardPageControl();
        private readonly WizardPageUninstall _pageUninstall = new WizardPageUninstall();
        private readonly WizardPageServiceAccount _pageServiceAccount = new WizardPageServiceAccount();
        private readonly WizardPageVmsAccount _pageVmsAccount = new WizardPageVmsAccount();
        private readonly KeyManagementPasswordWizardPage _pageKeyManagementPassword = new KeyManagementPasswordWizardPage();

        public WizardPageProvider()
        {
            // Only the server page is given a back reference to this provider.
            _pageControl.WizardPagesParent = this;
        }

        /// <summary>
        /// Builds a new list on each call, but always with the same page objects in display order;
        /// the uninstall page is left out.
        /// </summary>
        public List<IWizardPage> GetWizardPages()
        {
            return new List<IWizardPage>
            {
                _pageControl,
                _pageServiceAccount,
                _pageVmsAccount,
                _pageKeyManagementPassword
            };
        }

        /// <summary>
        /// Returns the shared page for a known name and null for any other name, including null.
        /// </summary>
        public IWizardPage CreateInstance(string name)
        {
            switch (name)
            {
                case WizardPageNames.PageControl:
                    return _pageControl;
                case WizardPageNames.PageUninstall:
                    return _pageUninstall;
                case WizardPageNames.PageServiceAccount:
                    return _pageServiceAccount;
                case WizardPageNames.PageVmsAccount:
                    return _pageVmsAccount;
                case WizardPageNames.PageKeyManagementPassword:
                    return _pageKeyManagementPassword;
            }

            return null;
        }

        public List<IWizardPage> GetWizardPagesUninstallation()
        {
            return new List<IWizardPage>
            {
                _pageUninstall,
            };
        }

        public void Release()
        {
        }

        public WizardPageBase PageControl => _pageControl;
        public WizardPageBase PageUninstall => _pageUninstall;
        public WizardPageBase PageServiceAccount => _pageServiceAccount;
        public WizardPageBase PageVmsAccount => _pageVmsAccount;
        public WizardPageBase PageKeyManagementPassword => _pageKeyManagementPassword;
    }
}
