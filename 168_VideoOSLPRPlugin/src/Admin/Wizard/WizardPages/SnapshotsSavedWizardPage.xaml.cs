/*
 * Shows a forward-only wizard step: the constructor disables and hides back navigation and
 * cancellation, every navigation request is approved, and page show and hide do nothing.
 */
using System.Windows;
using VideoOS.LPR.Common.UI.Wizard;

namespace VideoOS.LPR.Plugin.Admin.Wizard.WizardPages
{
    internal partial class SnapshotsSavedWizardPage : WizardPage
    {
        public SnapshotsSavedWizardPage()
        {
            InitializeComponent();

            // These flags are set only in the constructor, so they hold for every visit to the
            // page.
            EnableBackwardNavigation = false;
            EnableForwardNavigation = true;
            EnableWizardCancellation = false;
            ShowBackwardNavigation = false;
            ShowWizardCancellation = false;
        }

        #region WizardPage members

        public override bool ApproveNavigation(NavigationType navigationType)
        {
            return true;
        }

        public override void PageShown(NavigationType navigationType)
        {
        }

        public override void PageHided(NavigationType navigationType)
        {
        }

        #endregion
    }
}
