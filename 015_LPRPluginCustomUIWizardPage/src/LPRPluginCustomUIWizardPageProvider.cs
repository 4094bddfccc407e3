/*
 * Offers the installer one custom page, shared by every call. GetWizardPages and CreateInstance
 * both return the single control created with the provider, so its selection carries over between
 * calls. Any other name gets null, and no pages are offered for uninstallation.
 */
using System.Collections.Generic;
using VideoOS.Installer.Interfaces;

namespace LPRPluginCustomUIWizardPage
{
    public class LPRPluginCustomUIWizardPageProvider : IWizardPageProvider
    {
        private LPRPluginCustomUIWizardPageControl _page = new LPRPluginCustomUIWizardPageControl();

        public List<IWizardPage> GetWizardPages()
        {
            return new List<IWizardPage> { _page };
        }

        public IWizardPage CreateInstance(string name)
        {
            if (name == "LPRPluginCustomUIPage")
            {
                return _page;
            }
            return null;
        }

        public void Release()
        {
        }

        public List<IWizardPage> GetWizardPagesUninstallation()
        {
            return null;
        }
    }
}
