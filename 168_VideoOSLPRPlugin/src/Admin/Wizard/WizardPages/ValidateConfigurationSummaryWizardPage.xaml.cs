/*
 * Builds the summary page of a plate-recognition test wizard. When the page is shown, it pairs
 * each expected snapshot with the analyzed snapshot at the same position. If a recognition result
 * holds the expected plate below the top candidate, that plate is moved to the front. The page
 * then shows the match count, the average top-candidate confidence and the average recognition
 * time, and switches between the all-matched and not-all-matched messages. Both snapshot
 * collections must be set before the page is shown.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Media;
using VideoOS.LPR.Common.UI.Wizard;
using VideoOS.LPR.Common.WCF.DataContracts.RecognitionDetails;
using VideoOS.LPR.Plugin.Admin.VideoSource;
using VideoOS.LPR.Plugin.Resources;

namespace VideoOS.LPR.Plugin.Admin.Wizard.WizardPages
{
	internal partial class ValidateConfigurationSummaryWizardPage
	{
		public Collection<Snapshot> Snapshots { get; set; }
		public Collection<Snapshot> AnalyzedSnapshots { get; set; }

		/// <summary>
		/// Constructor for the page
		/// </summary>
		public ValidateConfigurationSummaryWizardPage()
		{
			// Going back and cancelling are hidden, so the only ways out of this page are forward
			// and finish.
			InitializeComponent();

			// Set the ability to navigate forward and backward
			EnableBackwardNavigation = false;
			ShowBackwardNavigation = false;

			EnableForwardNavigation = true;
			ShowForwardNavigation = true;

			EnableWizardCancellation = false;
			ShowWizardCancellation = false;

			EnableWizardFinish = true;
			ShowWizardFinish = true;
		}

		public override bool ApproveNavigation(NavigationType navigationType)
		{
			// Navigation is never blocked from this page.
			return true;
		}

		public override void PageShown(NavigationType navigationType)
		{
			// Both queries are deferred, so they run only at the averages below. They therefore
			// see the plate order the loop sets, and the averages use the reordered Plates[0].
			var allAnalyzedSnapshots =  AnalyzedSnapshots.Where(s => s.RecognitionResult != null);
			var recognizedSnapshots = allAnalyzedSnapshots.Where(s => s.RecognitionResult.Plates.Any());

			// Snapshots and AnalyzedSnapshots are paired by position, and Zip stops at the shorter
			// one. The loop skips any paired analyzed snapshot that has no recognition result.
			foreach (var sp in Snapshots
				.Zip(AnalyzedSnapshots, (a, b) => new { Snapshot = a, AnalyzedSnapshot = b }))
			{
				if (sp.AnalyzedSnapshot.RecognitionResult == null)
					continue;

				// Keep track if there is better matching plate that the most confidence
				// one but still a valid plate
				var validatedPlate = sp.Snapshot.Plate;

				// Takes the first candidate whose registration number equals the expected plate,
				// or null when none matches.
				var validatedPlateDetails = sp.AnalyzedSnapshot.RecognitionResult.Plates
					.FirstOrDefault(p => p.RegistrationNumber.Value == validatedPlate);

				// If the expected plate is already the first candidate, the array is left as it
				// is. Example: for candidates [AB123 at 0.9, AB128 at 0.7] with expected AB128,
				// the order becomes [AB128, AB123], so 0.7 counts toward the average.
				if (validatedPlateDetails != null && validatedPlateDetails != sp.AnalyzedSnapshot.RecognitionResult.Plates[0])
				{
					// Create a list of the results and move the item to the first position
					var resultsAsList = sp.AnalyzedSnapshot.RecognitionResult.Plates.ToList();
					resultsAsList.Remove(validatedPlateDetails);
					resultsAsList.Insert(0, validatedPlateDetails);

					sp.AnalyzedSnapshot.RecognitionResult.Plates = resultsAsList.ToArray();
				}
			}

			var matchedPlates = Snapshots
				.Zip(AnalyzedSnapshots, (a, b) => new { Snapshot = a, AnalyzedSnapshot = b })
				.Count(t => t.Snapshot.Plate == t.AnalyzedSnapshot.Plate);

			// The nullable Average returns null when no snapshot recognized any plate, and the
			// display falls back to the no-value text.
			var avgConfidence = recognizedSnapshots.Average(s => s.RecognitionResult.Plates[0].Confidence);

			// Results without a recognition time are skipped by the nullable Average, not counted
			// as zero.
			var avgRecognitionTime = allAnalyzedSnapshots.Average(s => s.RecognitionResult.RecognitionTime == null ? null : (double?)s.RecognitionResult.RecognitionTime.Value.TotalMilliseconds);

			_detectionCount.Text = string.Format(CultureInfo.CurrentCulture, Strings.WizardTestConfiguration_DetectionCount, matchedPlates, Snapshots.Count);
			_averageConfidence.Text = avgConfidence.HasValue == false ? Strings.WizardTestConfiguration_NoValue : avgConfidence.Value.ToString("P0", CultureInfo.CurrentCulture);
			_averageProcesssingTime.Text = avgRecognitionTime.HasValue == false ? Strings.WizardTestConfiguration_NoValue : string.Format(CultureInfo.CurrentCulture, Strings.WizardTestConfiguration_RecognitionTimeValue, avgRecognitionTime.Value);

			// Example: 3 matches out of 4 snapshots shows the not-all message and turns the count
			// red.
			if (matchedPlates == Snapshots.Count)
			{
				_allPlatesDetectedTextBlock.Visibility = System.Windows.Visibility.Visible;
				_notAllPlatesDetectedTextBlock.Visibility = System.Windows.Visibility.Collapsed;
			}
			else
			{
				_allPlatesDetectedTextBlock.Visibility = System.Windows.Visibility.Collapsed;
				_notAllPlatesDetectedTextBlock.Visibility = System.Windows.Visibility.Visible;
				_detectionCount.Foreground = Brushes.Red;
			}
		}

		public override void PageHided(NavigationType navigationType)
		{
		}
	}
}
