/*
 * Hands the installer one SampleControl as this plugin's only wizard page, both in the page list
 * and by the name "SamplePage"; no pages are given for uninstallation.
 */
using System.Collections.Generic;
using VideoOS.Installer.Interfaces;

namespace VideoOS.Installer.SamplePlugin
{
    public class Foobar : IWizardPageProvider
    {
        /// <summary>
        /// One instance per provider, so the page list and CreateInstance return the same page and
        /// the values entered on it.
        /// </summary>
        private SampleControl _page = new SampleControl();

        #region Implementation of IWizardPageProvider

        public List<IWizardPage> GetWizardPages()
        {
            var result = new List<IWizardPage>();

            result.Add(_page);

            return result;
        }

        public IWizardPage CreateInstance(string name)
        {
            switch (name)
            {
                case "SamplePage":
                    return _page;
                default:
                    return null;
            }
        }

        public List<VideoOS.Installer.Interfaces.IWizardPage> GetWizardPagesUninstallation()
        {
            return null;
        }

        #endregion
        public void Release()
        {
        }
    }
}
