/*
 * Runs a wizard page where the user steps through the snapshots one at a time, sees the recognized
 * plate, and marks each snapshot that has plates as a correct or an incorrect detection. PageShown
 * clears both mark lists and the position, and then calls UpdateUI. Each radio button, navigation
 * button and overlay click changes that shared state and calls UpdateUI again, which redraws the
 * image, the plate details, the progress text and the navigation state. PageHided replaces
 * Snapshots with the snapshots that have plates and were not marked incorrect. Snapshots must hold
 * at least one item before the page is shown, because UpdateUI indexes it directly.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using VideoOS.LPR.Common.UI.Wizard;
using VideoOS.LPR.Common.WCF.DataContracts.RecognitionDetails;
using VideoOS.LPR.Plugin.Admin.VideoSource;
using VideoOS.LPR.Plugin.Resources;
using Rectangle = System.Windows.Shapes.Rectangle;

namespace VideoOS.LPR.Plugin.Admin.Wizard.WizardPages
{
    /// <summary>
    /// Interaction logic for ValidateSnapshotsWizardPage.xaml
    /// </summary>
    internal partial class ValidateSnapshotsWizardPage
    {
        /// <summary>
        /// Snapshots the user confirmed. The radio handlers keep a snapshot in at most one of the
        /// two lists, so the counts in UpdateUI can be added without counting a snapshot twice.
        /// </summary>
        private readonly List<Snapshot> _detectionCorrectSnapshots = new List<Snapshot>();
        private readonly List<Snapshot> _detectionIncorrectSnapshots = new List<Snapshot>();
        /// <summary>
        /// Position in Snapshots of the snapshot on screen. The handlers change it without bounds
        /// checks and rely on UpdateUI disabling the previous and next buttons at each end.
        /// </summary>
        private int _currentSnapshotIndex;

        /// <summary>
        /// Initializes a new instance of the <see cref="ValidateSnapshotsWizardPage"/> class.
        /// </summary>
        public ValidateSnapshotsWizardPage()
        {
            InitializeComponent();

            // Fills the filler text with the progress template that UpdateUI uses, but with the
            // fixed value 999 in both places rather than the real position and count.
            _progressFillerTextBlock.Text = string.Format(
                CultureInfo.InvariantCulture,
                Strings.WizardPageValidateSnapshots_ProgressTextValidating,
                999,
                999);
            
        }

        /// <summary>
        /// Gets or sets the snapshots.
        /// </summary>
        public Collection<Snapshot> Snapshots { get; set; }

        /// <summary>
        /// The return value of this function indicates whether or not the wizard is allowed to navigate in the proposed direction.
        /// </summary>
        /// <param name="navigationType">Type of the navigation.</param>
        /// <returns></returns>
        public override bool ApproveNavigation(NavigationType navigationType)
        {
            // Navigation is never refused here; forward movement is gated instead through
            // EnableForwardNavigation, which UpdateUI sets.
            return true;
        }

        /// <summary>
        /// This function is called before a wizard page is shown, this gives the page a moment before it's displayed to do something (if needed).
        /// Eg. To refresh the data on the page or set the navigation buttons.
        /// </summary>
        /// <param name="navigationType">Type of the navigation.</param>
        public override void PageShown(NavigationType navigationType)
        {
            EnableBackwardNavigation = true;
            // Forward stays disabled until UpdateUI finds every snapshot with plates marked and at
            // least one marked correct.
            EnableForwardNavigation = false;
            EnableWizardCancellation = true;

            // Marks from an earlier visit are discarded, so each showing of the page starts
            // validation from the first snapshot.
            _detectionCorrectSnapshots.Clear();
            _detectionIncorrectSnapshots.Clear();
            _currentSnapshotIndex = 0;

            UpdateUI();
        }

        /// <summary>
        /// This function is called when a wizard page is hided, this gives the page a moment before it's hided to do something (if needed).
        /// Eg. To save the modified data before hiding the page.
        /// </summary>
        /// <param name="navigationType">Type of the navigation.</param>
        public override void PageHided(NavigationType navigationType)
        {
            // Snapshots without plates are dropped, and so are those marked incorrect. For
            // example, with 4 snapshots, one without plates and one marked incorrect, 2 remain for
            // the later pages.
            var result = new Collection<Snapshot>();

            foreach (var snapshot in this.Snapshots)
            {
                if (snapshot.RecognitionResult != null && snapshot.RecognitionResult.Plates.Any() == true)
                {
                    if (!_detectionIncorrectSnapshots.Contains(snapshot))
                    {
                        result.Add(snapshot);
                    }
                }
            }

            this.Snapshots = result;
        }

        /// <summary>
        /// Moves the current snapshot into the correct list. The Contains checks stop duplicates
        /// when this runs again for the same snapshot, such as when UpdateUI sets IsChecked.
        /// </summary>
        private void _detectioCorrectRadioButton_OnChecked(object sender, RoutedEventArgs e)
        {
            if (_detectionIncorrectSnapshots.Contains(this.Snapshots[_currentSnapshotIndex]))
            {
                _detectionIncorrectSnapshots.Remove(this.Snapshots[_currentSnapshotIndex]);
            }

            if (!_detectionCorrectSnapshots.Contains(this.Snapshots[_currentSnapshotIndex]))
            {
                _detectionCorrectSnapshots.Add(this.Snapshots[_currentSnapshotIndex]);
            }

            this.UpdateUI();
        }

        /// <summary>
        /// Mirror of the correct handler: moves the current snapshot into the incorrect list.
        /// </summary>
        private void _detectioIncorrectRadioButton_OnChecked(object sender, RoutedEventArgs e)
        {
            if (_detectionCorrectSnapshots.Contains(this.Snapshots[_currentSnapshotIndex]))
            {
                _detectionCorrectSnapshots.Remove(this.Snapshots[_currentSnapshotIndex]);
            }

            if (!_detectionIncorrectSnapshots.Contains(this.Snapshots[_currentSnapshotIndex]))
            {
                _detectionIncorrectSnapshots.Add(this.Snapshots[_currentSnapshotIndex]);
            }

            this.UpdateUI();
        }

        private void _previousSnapshotButton_OnClick(object sender, RoutedEventArgs e)
        {
            _currentSnapshotIndex--;
            this.UpdateUI();
        }

        private void _nextSnapshotButton_OnClick(object sender, RoutedEventArgs e)
        {
            _currentSnapshotIndex++;
            this.UpdateUI();
        }

        /// <summary>
        /// The overlay is sized from the image control's ActualWidth, so the rectangles are
        /// recomputed whenever the control is resized.
        /// </summary>
        private void _lprImageControl_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.UpdateImageOverlay();
        }

        private void UpdateUI()
        {
            var snapshot = this.Snapshots[_currentSnapshotIndex];

            _lprImageControl.Image = snapshot.JpegImageData.ImageSource;
            this.UpdateImageOverlay();

            if (snapshot.RecognitionResult != null && snapshot.RecognitionResult.Plates.Any())
            {
                // Only the first plate feeds the details and the cropped preview. Clicking another
                // plate's rectangle in the overlay moves that plate to the front.
                var plate = snapshot.RecognitionResult.Plates[0];

                _licensePlateDetectedInfoGrid.Visibility = Visibility.Visible;
                _noLicensePlateDetectedInfoGrid.Visibility = Visibility.Hidden;

                if (snapshot.RecognitionResult.Plates.Length > 1)
                {
                    _licensPlateDetectedTextBlock.Visibility = Visibility.Hidden;
                    _severalPlatesRecognizedTextBlock.Visibility = Visibility.Visible;
                }
                else
                {
                    _licensPlateDetectedTextBlock.Visibility = Visibility.Visible;
                    _severalPlatesRecognizedTextBlock.Visibility = Visibility.Hidden;
                }

                _countryTextBlock.Text = plate.Country.CountryCode;
                _plateTextBlock.Text = plate.RegistrationNumber.Value;
                // P0 formats a fraction as a percentage with no decimals, so a confidence of 0.87
                // shows as 87 percent in the current culture's style.
                _confidenceTextBlock.Text = plate.Confidence == null ? Strings.WizardTestConfiguration_NoValue : plate.Confidence.Value.ToString("P0", CultureInfo.CurrentCulture);

                _detectioCorrectRadioButton.IsChecked = _detectionCorrectSnapshots.Contains(snapshot);
                _detectioIncorrectRadioButton.IsChecked = _detectionIncorrectSnapshots.Contains(snapshot);
                _snapshotWillBeRemovedTextBlock.Visibility = _detectionIncorrectSnapshots.Contains(snapshot) ? Visibility.Visible : Visibility.Hidden;

                // Calculate region around the license plate
                var regionAroundPlateRectangle = RectangleTools.BoundingBox(plate.Location);
                // The bounding box is mapped onto the snapshot's own pixel size, so that it can be
                // used to crop the full-resolution image.
                regionAroundPlateRectangle = RectangleTools.Denormalize(regionAroundPlateRectangle, new Size(snapshot.JpegImageData.Size.Width, snapshot.JpegImageData.Size.Height));
                // Margin is 3% of the smaller image side, truncated. For a 1280x720 image that is
                // 21.6, giving 21 pixels.
                var marginMinimum = (int)(Math.Min(snapshot.JpegImageData.Size.Width, snapshot.JpegImageData.Size.Height) * 0.03);
                regionAroundPlateRectangle = RectangleTools.ApplyMargin(regionAroundPlateRectangle, marginMinimum, snapshot.JpegImageData.Size.Width, snapshot.JpegImageData.Size.Height);

                // Calculate max-sized matching region
                var aspect = (double)_detectionResultImage.Width / _detectionResultImage.Height;
                // Grows one side so the region matches the aspect ratio of the preview image, and
                // never shrinks the other side. For example, a 200x50 region and an aspect of 2
                // give 4 > 2, so the height becomes 100 and the region becomes 200x100.
                var newHeight = regionAroundPlateRectangle.Height;
                var newWidth = regionAroundPlateRectangle.Width;
                if (regionAroundPlateRectangle.Width / regionAroundPlateRectangle.Height > aspect)
                {
                    newHeight = regionAroundPlateRectangle.Width / aspect;
                }
                else
                {
                    newWidth = regionAroundPlateRectangle.Height * aspect;
                }

                // The image width and height are passed so that the enlarged region can be fitted
                // to the snapshot's bounds before it is used for cropping.
                regionAroundPlateRectangle = RectangleTools.ExpandToSize(regionAroundPlateRectangle, new Size(newWidth, newHeight), snapshot.JpegImageData.Size.Width, snapshot.JpegImageData.Size.Height);

                var regionAroundPlateImageSource = snapshot.JpegImageData.ImageSource;

                // The crop uses the region's coordinates truncated to whole pixels.
                _detectionResultImage.Source = new System.Windows.Media.Imaging.CroppedBitmap(
                    regionAroundPlateImageSource,
                    new Int32Rect(
                        (int)regionAroundPlateRectangle.X,
                        (int)regionAroundPlateRectangle.Y,
                        (int)regionAroundPlateRectangle.Width,
                        (int)regionAroundPlateRectangle.Height));
            }
            else
            {
                // No plate, so no marking is needed; the next button and the completion checks
                // treat this snapshot as already handled.
                _licensePlateDetectedInfoGrid.Visibility = Visibility.Hidden;
                _noLicensePlateDetectedInfoGrid.Visibility = Visibility.Visible;
            }

            // Shows a 1-based position, so index 2 of 5 snapshots is shown as 3 of 5.
            _progressTextBlock.Text = string.Format(
                CultureInfo.InvariantCulture,
                Strings.WizardPageValidateSnapshots_ProgressTextValidating,
                _currentSnapshotIndex + 1,
                this.Snapshots.Count);

            _previousSnapshotButton.IsEnabled = _currentSnapshotIndex > 0;

            // Next is enabled only when the current snapshot is not the last one and either has no
            // plates or already has a choice made. This forces a decision on each plate-bearing
            // snapshot before moving on.
            _nextSnapshotButton.IsEnabled = false;
            if (_currentSnapshotIndex < this.Snapshots.Count - 1)
            {
                if (snapshot.RecognitionResult == null || !snapshot.RecognitionResult.Plates.Any()
                    || _detectioCorrectRadioButton.IsChecked == true
                    || _detectioIncorrectRadioButton.IsChecked == true)
                {
                    _nextSnapshotButton.IsEnabled = true;
                }
            }

            // Show any warnings/information from validating the snapshots
            if (this.Snapshots.Count(x => x.RecognitionResult == null || x.RecognitionResult.Plates.Any() == false) + _detectionIncorrectSnapshots.Count == this.Snapshots.Count)
            {
                // Shown when no confirmed detection can remain. For example, with 5 snapshots
                // where 2 have no plates and 3 are marked incorrect, 2 + 3 = 5. It is also shown
                // when no snapshot has plates.
                _noValidSnapshotsTextBlock.Visibility = Visibility.Visible;
            }
            else
            {
                _noValidSnapshotsTextBlock.Visibility = Visibility.Hidden;
            }

            // Forward is allowed only when every snapshot is accounted for, as having no plates,
            // marked incorrect, or marked correct, and at least one is correct. For example, 1 + 1
            // + 3 = 5 of 5 passes, but 2 + 3 + 0 = 5 fails.
            if (this.Snapshots.Count(x => x.RecognitionResult == null || x.RecognitionResult.Plates.Any() == false) + _detectionIncorrectSnapshots.Count + _detectionCorrectSnapshots.Count == this.Snapshots.Count && _detectionCorrectSnapshots.Any())
            {
                this.EnableForwardNavigation = true;
                _allSnapshotsValidatedTextBlock.Visibility = Visibility.Visible;
            }
            else
            {
                this.EnableForwardNavigation = false;
                _allSnapshotsValidatedTextBlock.Visibility = Visibility.Hidden;
            }
        }

        private void UpdateImageOverlay()
        {
            // The canvas is cleared on each call, so redraws after a resize or a reorder leave no
            // stale rectangles.
            _imageOverlayCanvas.Width = _lprImageControl.ActualWidth;
            _imageOverlayCanvas.Children.Clear();

            var snapshot = this.Snapshots[_currentSnapshotIndex];

            if (snapshot.RecognitionResult != null && snapshot.RecognitionResult.Plates.Any())
            {
                // The first plate, which is the one shown in the details, is drawn in red; every
                // later plate is drawn in yellow.
                var color = Colors.Red;
                foreach (var plate in snapshot.RecognitionResult.Plates)
                {
                    // Rectangles are computed against the displayed canvas size rather than the
                    // image's pixels, so they line up with the scaled image on screen.
                    var targetSize = new Size(_imageOverlayCanvas.Width, _imageOverlayCanvas.ActualHeight);

                    var scaledPlateRectangle = RectangleTools.BoundingBox(plate.Location);
                    var denormalizedPlateRectangle = RectangleTools.Denormalize(scaledPlateRectangle, targetSize);

                    // Same 3% rule as the crop margin, but taken from the displayed size.
                    var marginMinimum = (int)(Math.Min(targetSize.Width, targetSize.Height) * 0.03);
                    var plateRectangleWithMargin = RectangleTools.ApplyMargin(denormalizedPlateRectangle, marginMinimum, targetSize.Width, targetSize.Height);

                    var rectangle = new Rectangle
                                        {
                                            Fill = new SolidColorBrush(Colors.Transparent),
                                            Stroke = new SolidColorBrush(color),
                                            StrokeThickness = 2
                                        };
                    // Clicking a plate other than the first rewrites the snapshot's Plates array
                    // with that plate at the front. UpdateUI then shows that plate's details,
                    // recrops around it and redraws the overlay so that it turns red. The change
                    // stays on the snapshot object after the page is left.
                    rectangle.MouseLeftButtonDown += (object s, MouseButtonEventArgs e) =>
                        {
                            if (plate != snapshot.RecognitionResult.Plates[0])
                            {
                                var platesList = snapshot.RecognitionResult.Plates.ToList();
                                platesList.Remove(plate);
                                platesList.Insert(0, plate);
                                snapshot.RecognitionResult.Plates = platesList.ToArray();
                                this.UpdateUI();
                            }
                        };

                    // Position and size are truncated to whole units before the rectangle is
                    // placed on the canvas.
                    Canvas.SetLeft(rectangle, (int)plateRectangleWithMargin.X);
                    Canvas.SetTop(rectangle, (int)plateRectangleWithMargin.Y);
                    rectangle.Width = (int)plateRectangleWithMargin.Width;
                    rectangle.Height = (int)plateRectangleWithMargin.Height;

                    _imageOverlayCanvas.Children.Add(rectangle);

                    color = Colors.Yellow;
                }
            }
        }
    }
}
