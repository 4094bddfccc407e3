using System.Collections.Generic;
using VideoOS.Installer.Configuration;

namespace VideoOS.Installer.Manager
{
    /// <summary>
    /// Filters IWizardCommonPage Subscriptions based on bypass conditions on the subscription.
    /// This class is used in Update scenario.  Consumer of this class should be the SubscriptionPlugins class.
    /// </summary>
    public class SubscriptionBypassFilterInModify : SubscriptionBypassFilter
    {
        public SubscriptionBypassFilterInModify(InstallerConfig installerConfig)
            : base(installerConfig)
        {
        }

        /// <summary>
        /// Takes the package list from the sequence manager instead of the configured execute
        /// sequence conditions, read again on each access.
        /// </summary>
        protected override IEnumerable<string> PackageIdsToBeInstalled
        {
            get { return InstallerManager.Instance.SequenceManager.PackagesToInstall; }
        }
    }
}
