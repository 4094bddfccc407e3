using System.Collections.Generic;
using VideoOS.Installer.Interfaces;
using VideoOS.ProcessingServer.Plugin.Admin.WarningWizardPage.UserControls;

namespace VideoOS.ProcessingServer.Plugin.Admin.WarningWizardPage
{
    /// <summary>
    /// The plug-in's page for the installer's wizard: the warning page that holds the installation
    /// back until the WebView2 runtime is installed. There is no page for uninstallation.
    /// </summary>
    public class WebView2WarningWizardPageProvider : IWizardPageProvider
    {
        public const string PageName = "WebView2WarningWizardPage";

        private readonly WebView2WarningWizardPageControl _page = new WebView2WarningWizardPageControl(PageName);

        public List<IWizardPage> GetWizardPages()
        {
            return new List<IWizardPage> { _page };
        }

        public IWizardPage CreateInstance(string name)
        {
            return name == PageName ? _page : null;
        }

        public List<IWizardPage> GetWizardPagesUninstallation()
        {
            return null;
        }
    }
}
