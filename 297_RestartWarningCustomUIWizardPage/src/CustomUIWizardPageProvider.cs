/*
 * Gives the installer the restart-warning page: one instance for installation and one for
 * uninstallation, each built once with its own page name when the provider is created. The list
 * methods and CreateInstance hand back those same objects, so a page found by name is the one
 * shown in the wizard and keeps its selection.
 */
using System.Collections.Generic;
using VideoOS.Installer.Interfaces;

namespace RestartWarningCustomUIWizardPage
{
    /// <summary>
    /// Constants for page names
    /// </summary>
    public static class PageNames
    {
        public const string RestartWarningWizardPage = "RestartWarningWizardPage";
        public const string RestartWarningUninstallWizardPage = "RestartWarningUninstallWizardPage";
    }

    /// <summary>
    /// Provider for additional wizard pages
    /// </summary>
    public class CustomUIWizardPageProvider : IWizardPageProvider
    {
        CustomUIWizardPageControl _page = new CustomUIWizardPageControl(PageNames.RestartWarningWizardPage);
        CustomUIWizardPageControl _uninstallPage = new CustomUIWizardPageControl(PageNames.RestartWarningUninstallWizardPage);

        /// <summary>
        /// Returns a new list on each call, but the list always holds the same page object.
        /// </summary>
        public List<IWizardPage> GetWizardPages()
        {
            List<IWizardPage> pages = new List<IWizardPage>();
            pages.Add(_page);
            return pages;
        }

        public List<IWizardPage> GetWizardPagesUninstallation()
        {
            List<IWizardPage> pages = new List<IWizardPage>();
            pages.Add(_uninstallPage);
            return pages;
        }
        
        public IWizardPage CreateInstance(string name)
        {
            switch (name)
            {
                case PageNames.RestartWarningUninstallWizardPage: return _uninstallPage;
                case PageNames.RestartWarningWizardPage: return _page;
                // Any other name yields null.
                default: return null;
            }
        }

        /// <summary>
        /// Does nothing; the two pages are not disposed here.
        /// </summary>
        public void Release()
        {
        }
    }
}
