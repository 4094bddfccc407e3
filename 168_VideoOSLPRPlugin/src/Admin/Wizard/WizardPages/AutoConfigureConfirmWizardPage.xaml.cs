/*
 * Wizard page that allows going forward or cancelling the wizard but not going back. It approves
 * every navigation request and does nothing when shown or hidden, and it leaves button visibility
 * at whatever the base class sets.
 */
using VideoOS.LPR.Common.UI.Wizard;
using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.Admin.Wizard.WizardPages
{
	/// <summary>
	/// Interaction logic for AutoConfigureConfirmWizardPage.xaml
	/// </summary>
	internal partial class AutoConfigureConfirmWizardPage : WizardPage
	{
		#region Constructors

		public AutoConfigureConfirmWizardPage()
		{
			InitializeComponent();

			EnableBackwardNavigation = false;
			EnableForwardNavigation = true;
			EnableWizardCancellation = true;
		}

		#endregion

		#region Public methods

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
