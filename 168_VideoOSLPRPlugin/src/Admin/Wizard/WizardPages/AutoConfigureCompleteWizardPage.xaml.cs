/*
 * Wizard page that offers only forward navigation. Back and cancel are both disabled and hidden,
 * every navigation request is approved, and showing or hiding the page does nothing.
 */
using VideoOS.LPR.Common.UI.Wizard;
using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.Admin.Wizard.WizardPages
{
	/// <summary>
	/// Interaction logic for AutoConfigureCompleteWizardPage.xaml
	/// </summary>
	internal partial class AutoConfigureCompleteWizardPage : WizardPage
	{
		#region Constructors

		public AutoConfigureCompleteWizardPage()
		{
			InitializeComponent();

			EnableBackwardNavigation = false;
			EnableForwardNavigation = true;
			EnableWizardCancellation = false;

			ShowBackwardNavigation = false;
			ShowForwardNavigation = true;
			ShowWizardCancellation = false;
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
