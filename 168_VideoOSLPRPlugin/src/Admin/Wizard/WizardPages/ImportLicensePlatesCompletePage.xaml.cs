using VideoOS.LPR.Common.UI.Wizard;

namespace VideoOS.LPR.Plugin.Admin.Wizard.WizardPages
{
    /// <summary>
    /// Interaction logic for ImportLicensePlatesCompletePage.xaml
    /// </summary>
    internal partial class ImportLicensePlatesCompletePage
    {
        /// <summary>
        /// Closing page of the import: it only moves forward, so back and cancel are both disabled
        /// and hidden.
        /// </summary>
        public ImportLicensePlatesCompletePage()
        {
            InitializeComponent();

            // navigation - disable default navigation buttons
            EnableBackwardNavigation = false;
            EnableForwardNavigation = true;
            EnableWizardCancellation = false;
            ShowBackwardNavigation = false;
            ShowWizardCancellation = false;
        }

        #region Wizard Page Overrides

        /// <summary>
        /// Gets a value indicating whether this wizard page is valid and ready to be navigated away from or the wizard finished.
        /// </summary>
        /// <param name="navigationType">Type of the navigation that is from this page to the next page.</param>
        /// <returns>True if this wizard page is valid and ready to be navigated away from, otherwise false.</returns>
        public override bool ApproveNavigation(NavigationType navigationType)
        {
            // Nothing on this page needs validating, so navigation away is always approved.
            return true;
        }

        /// <summary>
        /// Called when this wizard page is shown.
        /// </summary>
        public override void PageShown(NavigationType navigationType)
        {
            // nothing to do
        }

        /// <summary>
        /// Called when this wizard page is hided.
        /// </summary>
        public override void PageHided(NavigationType navigationType)
        {
            // nothing to do
        }

        #endregion
    }
}
