/*
 * Runs a configuration optimisation over the supplied snapshots while the page shows an
 * indeterminate progress bar, with every navigation button disabled and hidden. On success it
 * stores the returned recognition settings and stopping criterion in its properties and moves
 * forward by itself. On a null result it shows a failure text, turns the bar red and re-enables
 * back and cancel.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using VideoOS.LPR.Common.Config;
using VideoOS.LPR.Common.UI.Wizard;
using VideoOS.LPR.Plugin.Admin.VideoSource;
using VideoOS.Platform;
using Task = System.Threading.Tasks.Task;

namespace VideoOS.LPR.Plugin.Admin.Wizard.WizardPages
{
	/// <summary>
	/// Interaction logic for AutoConfigureProgressWizardPage.xaml
	/// </summary>
	internal partial class AutoConfigureProgressWizardPage : WizardPage
	{
		#region Constructors

		public AutoConfigureProgressWizardPage()
		{
			InitializeComponent();

			EnableBackwardNavigation = false;
			EnableForwardNavigation = false;
			EnableWizardCancellation = false;

			ShowBackwardNavigation = false;
			ShowForwardNavigation = false;
			ShowWizardCancellation = false;
		}

		#endregion

		#region Public properties

		public Collection<Snapshot> Snapshots { get; set; }
		public RecognitionSettingsItemConfig RecognitionSettings { get; set; }
		public StoppingCriterionItemConfig StoppingCriterion { get; set; }

		#endregion

		#region Public methods

		public override bool ApproveNavigation(NavigationType navigationType)
		{
			return true;
		}

		public override void PageShown(NavigationType navigationType)
		{
			// Queued on the dispatcher, so the work starts after PageShown returns and runs on the
			// UI thread, where the controls are updated.
			Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(async () =>
			{
				_progressTextBlock.Text = String.Empty;
				_progressBar.IsIndeterminate = true;
				_progressBar.ClearValue(ForegroundProperty);

				var startTime = DateTime.Now;
				var result = await CreateLprDeviceWizardPage.OptimizeConfigurationAsync(Snapshots);
				var endTime = DateTime.Now;

				// Keeps the progress display up for at least two seconds; an optimisation that
				// takes 0.5 s is followed by a 1.5 s delay.
				if ((endTime - startTime) < TimeSpan.FromSeconds(2))
					await Task.Delay(TimeSpan.FromSeconds(2) - (endTime - startTime));

				if (result == null)
				{
					_progressTextBlock.Text = VideoOS.LPR.Plugin.Resources.Strings.WizardPageAutoConfigureProgress_ProgressTextAutoConfigureProgressFailed;
					_progressBar.IsIndeterminate = false;
					_progressBar.SetValue(ForegroundProperty, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red));
					EnableBackwardNavigation = true;
					EnableWizardCancellation = true;
				}
				else
				{
					// These properties are updated only on success, so a failed run leaves them as
					// they were.
					RecognitionSettings = result.RecognitionSettings;
					StoppingCriterion = result.StoppingCriterion;
					RequestNavigation(NavigationType.ForwardNavigation);
				}
			}));
		}

		public override void PageHided(NavigationType navigationType)
		{
		}

		#endregion
	}
}
