/*
 * Sends each snapshot in Snapshots to an LPR server for plate recognition, stores each response's
 * result on its snapshot and advances a progress bar as it goes. Showing the page creates a
 * cancellation source and starts the run. Hiding the page cancels it, and the loop checks that
 * token after each snapshot, so a hidden page stops early. When every snapshot has been analysed,
 * the page moves forward by itself because its forward button is disabled. A service fault stops
 * the run and, unless the run was already cancelled, shows a mapped error message and a red bar.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.LPR.Common.Config;
using VideoOS.LPR.Common.UI.Wizard;
using VideoOS.LPR.Common.WCF.Client;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Admin.VideoSource;
using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.Admin.Wizard.WizardPages
{
	internal partial class AnalyzeSnapshotsWizardPage : WizardPage
	{
		#region Constructors

		/// <summary>
		/// The public properties are settable, so these defaults apply only when the caller leaves
		/// them unchanged; MaxPlates is 1 and the other stopping values are -1.
		/// </summary>
		public AnalyzeSnapshotsWizardPage(PluginCommandClientWrapper pluginCommandClientWrapper, Guid lprServerId)
		{
			Contract.Requires(pluginCommandClientWrapper != null);

			_pluginCommandClientWrapper = pluginCommandClientWrapper;
			_lprServerId = lprServerId;

			InitializeComponent();

			EnableBackwardNavigation = true;
			// Forward stays disabled, so the page advances only through RequestNavigation after
			// the last snapshot is analysed.
			EnableForwardNavigation = false;
			EnableWizardCancellation = true;

			Snapshots = new Collection<Snapshot>();
			CountryModules = new Collection<string>();
			RecognitionSettings = new VideoOS.LPR.Common.Config.RecognitionSettings
			{
				MinHeight = 0.01f,
				MaxHeight = 1f,
			};
			StoppingCriterion = new VideoOS.LPR.Common.Config.StoppingCriterion
			{
				MaxTimePerFrame = -1,
				StopRecognitionAbove = -1f,
				MaxPlates = 1,
				DiscardRecognitionsBelow = -1f,
			};
		}

		#endregion

		#region Public methods

		public override bool ApproveNavigation(NavigationType navigationType)
		{
			return true;
		}

		public override async void PageShown(NavigationType navigationType)
		{
			// A new source is created each time the page is shown, so a run started after coming
			// back to the page gets a token that is not already cancelled.
			_cancellationTokenSource = new CancellationTokenSource();
			await AnalyzeSnapshotsAsync(_cancellationTokenSource.Token);
		}

		public override void PageHided(NavigationType navigationType)
		{
			// Cancels the running analysis. The loop sees this only after its current server call
			// finishes, and it then returns without navigating.
			CloseCancellationToken();
		}

		#endregion

		#region Private methods

		private async Task AnalyzeSnapshotsAsync(CancellationToken cancellationToken)
		{
			Contract.Requires(cancellationToken != null && cancellationToken.CanBeCanceled);

			_descriptionTextBlock.Text = VideoOS.LPR.Plugin.Resources.Strings.WizardPageAnalyzeSnapshots_Description;
			_progressBar.Minimum = 0;
			// One extra step lets the bar start partly filled. With 3 snapshots, Maximum is 4 and
			// Value starts at 1, then reaches 4 after the third success.
			_progressBar.Maximum = Snapshots.Count + 1;
			// Removes the red foreground that an earlier failed run may have set.
			_progressBar.ClearValue(ForegroundProperty);
			_progressBar.Value = 1;

			foreach (var snapshot in Snapshots)
			{
				var analyzeJpegParams = new AnalyzeJpegParams
				{
					ManagementServerId = EnvironmentManager.Instance.CurrentSite.ServerId.Id,
					JpegBytes = snapshot.JpegImageData.Bytes.ToArray(),
					SelectedCountryCodes = CountryModules.ToList(),
					RecognitionSettings = MapRecognitionSettingsToDto(RecognitionSettings),
					StoppingCriterion = MapStoppingCriterionToDto(StoppingCriterion),
				};

				try
				{
					// Resetting first means a null response or a fault leaves no stale result from
					// an earlier run.
					snapshot.RecognitionResult = null;

					AnalyzeJpegResp analyzeJpegResponse = await _pluginCommandClientWrapper
						.CallWithRetryAsync(
							(wcfClient, token) => wcfClient.AnalyzeJpegAsync(token, _lprServerId, analyzeJpegParams));

					if (analyzeJpegResponse != null)
						snapshot.RecognitionResult = analyzeJpegResponse.RecognitionResult;

					_progressBar.Value += 1;
				}
				catch (ServiceFaultException serviceFaultException)
				{
					EnvironmentManager.Instance.Log(
						true,
						"LPR.AnalyzeSnapshotsWizardPage",
						"Failed to analyze snapshots: " + serviceFaultException);

					// Skips the error display when the page was hidden in the meantime.
					if (!cancellationToken.IsCancellationRequested)
					{
						var errorMessage = GetErrorMessage(serviceFaultException.ErrorCode);
						_descriptionTextBlock.Text = String.Format(CultureInfo.CurrentCulture, VideoOS.LPR.Plugin.Resources.Strings.WizardPageAnalyzeSnapshots_Error, errorMessage);
						_progressBar.Value = _progressBar.Maximum;
						_progressBar.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
					}

					// The remaining snapshots are not analysed after a fault.
					return;
				}

				if (cancellationToken.IsCancellationRequested)
					return;
			}

			// Releases the source before navigating, so a later PageHided call finds nothing left
			// to cancel.
			CloseCancellationToken();
			RequestNavigation(NavigationType.ForwardNavigation);
		}

		/// <summary>
		/// Nulling the field makes repeat calls no-ops, for example PageHided after a run that
		/// already completed.
		/// </summary>
		private void CloseCancellationToken()
		{
			if (_cancellationTokenSource != null)
			{
				_cancellationTokenSource.Cancel();
				_cancellationTokenSource.Dispose();
				_cancellationTokenSource = null;
			}
		}

		/// <summary>
		/// Config and DTO names differ: StopRecognitionAbove becomes MinConfidence,
		/// DiscardRecognitionsBelow becomes RejectConfidence and MaxTimePerFrame becomes TimeLimit.
		/// </summary>
		private static VideoOS.LPR.Common.WCF.DataContracts.StoppingCriterion MapStoppingCriterionToDto(IStoppingCriterion stoppingCriterion)
		{
			return new VideoOS.LPR.Common.WCF.DataContracts.StoppingCriterion
			{
				FrameRate = stoppingCriterion.FrameRate,
				Interlaced = stoppingCriterion.Interlaced,
				MaxPlates = stoppingCriterion.MaxPlates,
				MinConfidence = stoppingCriterion.StopRecognitionAbove,
				RejectConfidence = stoppingCriterion.DiscardRecognitionsBelow,
				TimeLimit = stoppingCriterion.MaxTimePerFrame,
			};
		}

		private static VideoOS.LPR.Common.WCF.DataContracts.RecognitionSettings MapRecognitionSettingsToDto(IRecognitionSettings recognitionSettings)
		{
			return new VideoOS.LPR.Common.WCF.DataContracts.RecognitionSettings
			{
				Angle = recognitionSettings.Angle,
				Area = recognitionSettings.Area,
				Flipped = recognitionSettings.Flipped,
				Inverted = recognitionSettings.Inverted,
				Mask = recognitionSettings.Mask,
				MaskSize = recognitionSettings.MaskSize,
				MaxHeight = recognitionSettings.MaxHeight,
				MinHeight = recognitionSettings.MinHeight,
			};
		}

		/// <summary>
		/// Registration and authentication failures share the event-server message, and every code
		/// not listed falls through to the generic LPR-server message.
		/// </summary>
		private static string GetErrorMessage(ErrorCode errorCode)
		{
			switch (errorCode)
			{
				case ErrorCode.EventServerCommunicationError:
					return VideoOS.LPR.Plugin.Resources.Strings.WizardPageAnalyzeSnapshots_EventServerNotResponding;
				case ErrorCode.LPRServerCommunicationError:
					return VideoOS.LPR.Plugin.Resources.Strings.WizardPageAnalyzeSnapshots_LPRServerNotResponding;
				case ErrorCode.EventServerNotRegistered:
				case ErrorCode.AuthenticationError:
					return VideoOS.LPR.Plugin.Resources.Strings.WizardPageAnalyzeSnapshots_EventServerError;
				default:
					return VideoOS.LPR.Plugin.Resources.Strings.WizardPageAnalyzeSnapshots_LPRServerError;
			}
		}

		#endregion

		#region Public properties

		public Collection<Snapshot> Snapshots { get; set; }
		public Collection<string> CountryModules { get; set; }
		public IRecognitionSettings RecognitionSettings { get; set; }
		public IStoppingCriterion StoppingCriterion { get; set; }

		#endregion

		#region Private fields

		private readonly PluginCommandClientWrapper _pluginCommandClientWrapper;
		private readonly Guid _lprServerId;
		private CancellationTokenSource _cancellationTokenSource;

		#endregion
	}
}
