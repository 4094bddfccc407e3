/*
 * Hands the wizard one shared warning page: CreateInstance returns it only for the exact name
 * "LogServerWarningPage" and null for any other name, and no pages are offered for uninstallation.
 */
using System.Collections.Generic;
using VideoOS.Installer.Interfaces;

namespace VideoOS.Installer.LogServerWarningPlugin
{
    public class LogServerWarningPage : IWizardPageProvider
    {
        /// <summary>
        /// Created once per provider, so CreateInstance and GetWizardPages both hand out the same
        /// control and its state.
        /// </summary>
        private LogServerWarningPageControl _page = new LogServerWarningPageControl();

        public IWizardPage CreateInstance(string name)
        {
            if (name == "LogServerWarningPage")
                return _page;

            return null;
        }

        public List<IWizardPage> GetWizardPages()
        {
            return new List<IWizardPage>() { _page };
        }

        public List<IWizardPage> GetWizardPagesUninstallation()
        {
            //Uninstallation not supported
            return null;
        }
    }
}
