/*
 * Steps through captured snapshots beside their recognition results so the user can keep or
 * discard those whose plate was misread or not found. Snapshots and AnalyzedSnapshots are read as
 * parallel lists through one shared index, which the previous and next buttons move and UpdateUI
 * redraws from. Keep/remove choices collect in a pending list that PageShown clears and PageHided
 * applies to Snapshots only on forward navigation, so going back or cancelling discards them.
 * UpdateImageOverlay draws a red box over the first detected plate and runs again whenever the
 * image control is resized.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VideoOS.LPR.Common.UI.Wizard;
using VideoOS.LPR.Common.WCF.DataContracts.RecognitionDetails;
using VideoOS.LPR.Plugin.Admin.VideoSource;
using VideoOS.LPR.Plugin.Admin.VideoSource.LPRImage;

namespace VideoOS.LPR.Plugin.Admin.Wizard.WizardPages
{
    internal partial class ValidateConfigurationDetailsWizardPage : WizardPage
    {
        #region Private fields

        /// <summary>
        /// Snapshots marked for removal, kept apart from Snapshots so a mark can still be undone
        /// until the user moves forward.
        /// </summary>
        private readonly List<Snapshot> _snapshotsToDelete = new List<Snapshot>();
        /// <summary>
        /// Shared position into both Snapshots and AnalyzedSnapshots; the button enabling in
        /// UpdateUI keeps it between 0 and Snapshots.Count - 1.
        /// </summary>
        private int _currentSnapshotIndex;

        #endregion

        #region Public properties

        /// <summary>
        /// Must be set before the page is shown and hold at least one item, because PageShown reads
        /// element 0; only PageHided removes from it.
        /// </summary>
        public Collection<Snapshot> Snapshots { get; set; }
        /// <summary>
        /// Matched to Snapshots by position, so it needs at least as many items as Snapshots.
        /// </summary>
        public Collection<Snapshot> AnalyzedSnapshots { get; set; }

        #endregion

        #region Constructors

        public ValidateConfigurationDetailsWizardPage()
        {
            InitializeComponent();
            _progressFillerTextBlock.Text = string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                                          VideoOS.LPR.Plugin.Resources.Strings.WizardPageValidateSnapshots_ProgressTextValidating,
                                                          999, 999);
        }

        #endregion

        #region Methods

        #region WizardPage members

        /// <summary>
        /// Always approves; forward movement is limited through EnableForwardNavigation in UpdateUI
        /// instead.
        /// </summary>
        public override bool ApproveNavigation(NavigationType navigationType)
        {
            return true;
        }


        public override void PageShown(NavigationType navigationType)
        {
            // The flags are reset on every show because UpdateUI may have disabled forward
            // navigation on an earlier visit.
            EnableBackwardNavigation = true;
            ShowBackwardNavigation = true;
            EnableForwardNavigation = true;
            ShowForwardNavigation = true;
            EnableWizardCancellation = true;
            ShowWizardCancellation = true;

            // Starting from an empty removal list and the first snapshot means marks from a
            // previous visit are not carried over.
            _snapshotsToDelete.Clear();
            _currentSnapshotIndex = 0;
            UpdateUI();
        }


        public override void PageHided(NavigationType navigationType)
        {
            // Only forward navigation commits the marked removals; backward navigation and cancel
            // leave Snapshots untouched.
            if (navigationType == NavigationType.ForwardNavigation)
            {
                // Enumerates the separate removal list, so removing from Snapshots inside the loop
                // does not change the collection being iterated.
                foreach (Snapshot snapshot in _snapshotsToDelete)
                {
                    Snapshots.Remove(snapshot);
                }
            }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Unmarks the current snapshot; List.Remove does nothing if it was not marked. UpdateUI
        /// also sets IsChecked, but WPF raises Checked only when the value changes to true, so the
        /// re-entry ends after one round.
        /// </summary>
        private void _keepSnapshotRadioButton_OnChecked(object sender, RoutedEventArgs e)
        {
            Snapshot snapshot = Snapshots[_currentSnapshotIndex];
            _snapshotsToDelete.Remove(snapshot);
            UpdateUI();
        }


        /// <summary>
        /// The Contains check keeps each snapshot in the list at most once, so the count UpdateUI
        /// compares with Snapshots.Count stays accurate.
        /// </summary>
        private void _removeSnapshotRadioButton_OnChecked(object sender, RoutedEventArgs e)
        {
            Snapshot snapshot = Snapshots[_currentSnapshotIndex];
            if (!_snapshotsToDelete.Contains(snapshot))
            {
                _snapshotsToDelete.Add(snapshot);
            }
            UpdateUI();
        }


        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private void _previousSnapshotButton_OnClick(object sender, RoutedEventArgs e)
        {
            // There is no lower-bound check here; UpdateUI disables this button at index 0.
            _currentSnapshotIndex--;
            UpdateUI();
        }


        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private void _nextSnapshotButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Relies on UpdateUI disabling this button on the last snapshot.
            _currentSnapshotIndex++;
            UpdateUI();
        }


        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private void _lprImageControl_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Redraws the box so it follows the image's new rendered size.
            UpdateImageOverlay();
        }

        #endregion

        /// <summary>
        /// Redraws the page from the current index; each branch sets all three verdict markers so
        /// none is left over from the previous snapshot.
        /// </summary>
        private void UpdateUI()
        {
            Snapshot snapshot = Snapshots[_currentSnapshotIndex];
            Snapshot analyzedSnapshot = AnalyzedSnapshots[_currentSnapshotIndex];

            // Update the image
            _lprImageControl.Image = snapshot.JpegImageData.ImageSource;
            UpdateImageOverlay();

            // Update recognition result
            bool noPlateFoundOrMisread = false;
            // A null RecognitionResult shows the no-result message and counts like a misread,
            // which brings up the keep/remove choice.
            if (analyzedSnapshot.RecognitionResult != null)
            {
                RecognitionResult recognitionResult = analyzedSnapshot.RecognitionResult;
                _noRecognitionResult.Visibility = Visibility.Collapsed;
                _recognitionResultGrid.Visibility = Visibility.Visible;
                // Recognition time is shown in milliseconds, e.g. a TimeSpan of 0.25 seconds gives
                // 250, or the no-value text when it is absent.
                _processingTimeTextBlock.Text = recognitionResult.RecognitionTime == null
                                                ? VideoOS.LPR.Plugin.Resources.Strings.WizardTestConfiguration_NoValue
                                                : string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                                    VideoOS.LPR.Plugin.Resources.Strings.
                                                        WizardTestConfiguration_RecognitionTimeValue,
                                                    recognitionResult.RecognitionTime.Value.TotalMilliseconds);

                // Only the first plate is judged, and it must equal the snapshot's expected Plate
                // exactly; any difference counts as a misread.
                if (recognitionResult.Plates.Any())
                {
                    PlateRecognitionDetails result = recognitionResult.Plates[0];
                    if (result.RegistrationNumber.Value == snapshot.Plate)
                    {
                        _plateRecognizedCorrectly.Visibility = Visibility.Visible;
                        _plateRecognizedIncorrectly.Visibility = Visibility.Hidden;
                        _plateNotRecognized.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        noPlateFoundOrMisread = true;
                        _plateRecognizedCorrectly.Visibility = Visibility.Hidden;
                        _plateRecognizedIncorrectly.Visibility = Visibility.Visible;
                        _plateNotRecognized.Visibility = Visibility.Hidden;
                    }
                    // Auto height shows the detail rows; the no-plate branch collapses them to
                    // zero height instead.
                    _countryRow.Height = GridLength.Auto;
                    _plateRow.Height = GridLength.Auto;
                    _heightRow.Height = GridLength.Auto;
                    _confidenceRow.Height = GridLength.Auto;
                    _plateTextBlock.Text = result.RegistrationNumber.Value;
                    _countryTextBlock.Text = result.Country.CountryCode;
                    // P1 gives a percentage with one decimal, e.g. 0.052 becomes 5.2 percent;
                    // confidence uses P0, so 0.87 becomes 87 percent.
                    _heightTextBlock.Text = result.CharacterHeight.ToString("P1",
                                                                            System.Globalization.CultureInfo.CurrentCulture);
                    _configdenceTextBlock.Text = result.Confidence == null
                                                     ? VideoOS.LPR.Plugin.Resources.Strings.WizardTestConfiguration_NoValue
                                                     : result.Confidence.Value.ToString("P0",
                                                                                        System.Globalization.CultureInfo
                                                                                               .CurrentCulture);
                }
                else
                {
                    noPlateFoundOrMisread = true;
                    _plateRecognizedCorrectly.Visibility = Visibility.Hidden;
                    _plateRecognizedIncorrectly.Visibility = Visibility.Hidden;
                    _plateNotRecognized.Visibility = Visibility.Visible;
                    _countryRow.Height = new GridLength(0);
                    _plateRow.Height = new GridLength(0);
                    _heightRow.Height = new GridLength(0);
                    _confidenceRow.Height = new GridLength(0);
                }
            }
            else
            {
                noPlateFoundOrMisread = true;
                _noRecognitionResult.Visibility = Visibility.Visible;
                _recognitionResultGrid.Visibility = Visibility.Collapsed;
            }

            // Update snapshot action
            if (noPlateFoundOrMisread)
            {
                // The keep/remove choice appears only for unusable snapshots, and its radio button
                // reflects whether this snapshot is already marked.
                _snapshotActionGrid.Visibility = Visibility.Visible;
                if (_snapshotsToDelete.Contains(snapshot))
                {
                    _removeSnapshotRadioButton.IsChecked = true;
                }
                else
                {
                    _keepSnapshotRadioButton.IsChecked = true;
                }
                // True while at least one snapshot is still unmarked: with 2 of 3 marked, 2 < 3
                // keeps forward on, while 3 of 3 disables forward and shows the no-valid-snapshots
                // text. It is recalculated only in this branch.
                bool noMoreSnapshots = _snapshotsToDelete.Count < Snapshots.Count;
                EnableForwardNavigation = noMoreSnapshots;
                _noValidSnapshotsTextBlock.Visibility = noMoreSnapshots ? Visibility.Hidden : Visibility.Visible;
            }
            else
            {
                _snapshotActionGrid.Visibility = Visibility.Hidden;
                // A correctly read snapshot shows keep while the choice itself stays hidden.
                _keepSnapshotRadioButton.IsChecked = true;
            }

            // The position is shown one-based, e.g. index 0 of 3 snapshots formats with 1 and 3.
            _progressTextBlock.Text = string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                                    VideoOS.LPR.Plugin.Resources.Strings.WizardPageValidateSnapshots_ProgressTextValidating,
                                                    _currentSnapshotIndex + 1, Snapshots.Count);

            // These bounds keep _currentSnapshotIndex in range: previous is off at index 0, and
            // with 3 snapshots next is off at index 2.
            _previousSnapshotButton.IsEnabled = _currentSnapshotIndex > 0;
            _nextSnapshotButton.IsEnabled = _currentSnapshotIndex < (Snapshots.Count - 1);
        }


        private void UpdateImageOverlay()
        {
            // The canvas takes the image control's rendered width, and the plate box is scaled to
            // that width and the canvas height.
            _imageOverlayCanvas.Width = _lprImageControl.ActualWidth;
            // Clearing first leaves at most one box on the canvas, however often the image is
            // resized.
            _imageOverlayCanvas.Children.Clear();
            Snapshot analyzedSnapshot = AnalyzedSnapshots[_currentSnapshotIndex];
            if (analyzedSnapshot.RecognitionResult != null)
            {
                Size size = new Size(_imageOverlayCanvas.Width, _imageOverlayCanvas.ActualHeight);
                // Plates is checked for null here before reading element 0, since an empty or
                // missing list means there is nothing to outline.
                if ((analyzedSnapshot.RecognitionResult.Plates != null) &&
                    analyzedSnapshot.RecognitionResult.Plates.Any())
                {
                    // The first plate's Location is reduced to a bounding box, passed with the
                    // canvas size to Denormalize, then grown by the margin within the canvas width
                    // and height.
                    System.Windows.Rect rectangle =
                        RectangleTools.BoundingBox(analyzedSnapshot.RecognitionResult.Plates[0].Location);
                    System.Windows.Rect denormalizedRectangle = RectangleTools.Denormalize(rectangle, size);
                    // The margin is 3 percent of the shorter side, truncated, e.g. a 400 by 300
                    // canvas gives 9.
                    int margin = (int)(System.Math.Min(size.Width, size.Height) * 0.03);
                    System.Windows.Rect marginDenormalizedRectangle =
                        RectangleTools.ApplyMargin(denormalizedRectangle, margin, size.Width, size.Height);

                    Border border =
                        new Border
                            {
                                BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red),
                                BorderThickness = new Thickness(2),
                                Width = (int)marginDenormalizedRectangle.Width,
                                Height = (int)marginDenormalizedRectangle.Height
                            };
                    // Position and size are cast to int, so the border is placed on whole
                    // device-independent units.
                    System.Windows.Controls.Canvas.SetLeft(border, (int)marginDenormalizedRectangle.X);
                    System.Windows.Controls.Canvas.SetTop(border, (int)marginDenormalizedRectangle.Y);
                    _imageOverlayCanvas.Children.Add(border);
                }
            }
        }

        #endregion
    }
}
