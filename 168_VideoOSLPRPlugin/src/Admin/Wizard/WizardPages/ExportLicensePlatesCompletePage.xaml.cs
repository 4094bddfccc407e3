/*
 * Final page of the export wizard, which reports completion and leaves forward as the only way
 * out.
 */
using VideoOS.LPR.Common.UI.Wizard;

namespace VideoOS.LPR.Plugin.Admin.Wizard.WizardPages
{
	/// <summary>
	/// Interaction logic for ExportLicensePlatesCompletePage.xaml
	/// </summary>
	internal partial class ExportLicensePlatesCompletePage
    {
        public ExportLicensePlatesCompletePage()
        {
            InitializeComponent();

            // Back and cancel are both disabled and hidden, so once this page is shown the wizard
            // can only be finished.
            EnableBackwardNavigation = false;
            EnableForwardNavigation = true;
            EnableWizardCancellation = false;
            ShowBackwardNavigation = false;
            ShowWizardCancellation = false;
        }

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
    }
}
