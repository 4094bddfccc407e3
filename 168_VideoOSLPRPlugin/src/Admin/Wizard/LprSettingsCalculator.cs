/*
 * Derives LPR recognition settings and stopping criteria from snapshots that have already been
 * through plate recognition. CalculateSettings first checks its input, then uses the first plate
 * of each result. That plate's character height sets the minimum and maximum height, its
 * confidence sets the discard threshold, and its location feeds a mask. The plate counts per
 * result set the maximum number of plates. Each raw value is snapped to an allowed value through
 * AllowedConfigurationValues, and AreaCalculator builds the mask from the plate outlines.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using VideoOS.LPR.Common.Config;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Common.WCF.DataContracts.RecognitionDetails;
using VideoOS.LPR.Plugin.Admin.VideoSource;

namespace VideoOS.LPR.Plugin.Admin.Wizard
{
    internal class LprSettingsCalculator
    {
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public CalculationResult CalculateSettings(IEnumerable<ISnapshot> snapshotsWithResults)
        {
            if (snapshotsWithResults == null)
                throw new ArgumentNullException("snapshotsWithResults");

            if (!snapshotsWithResults.Any())
                throw new ArgumentException("Snapshots must not be empty", "snapshotsWithResults");

            // These checks run in order because later ones dereference JpegImageData,
            // RecognitionResult and Plates, which earlier checks have proven non-null.
            if (snapshotsWithResults.Any(s => s.JpegImageData == null))
                throw new ArgumentException("All snapshots must contain an image", "snapshotsWithResults");

            if (snapshotsWithResults.Any(s => s.JpegImageData.Size.Height <= 0))
                throw new ArgumentException("All snapshots must have height larger than 0 ", "snapshotsWithResults");

            // One shared size is required because the height of the first snapshot is used to
            // convert the character heights of every snapshot into pixels.
            if (snapshotsWithResults.Select(s => s.JpegImageData.Size).Distinct().Count() != 1)
                throw new ArgumentException("All snapshots must have same size", "snapshotsWithResults");

            if (snapshotsWithResults.Any(s => s.RecognitionResult == null))
                throw new ArgumentException("All snapshots must contain a recognition result", "snapshotsWithResults");

            if (snapshotsWithResults.Any(s => s.RecognitionResult.Plates == null))
                throw new ArgumentException("All results must contain at least on plate recognition", "snapshotsWithResults");

            if (snapshotsWithResults.Any(s => !s.RecognitionResult.Plates.Any()))
                throw new ArgumentException("All results must contain at least on plate recognition", "snapshotsWithResults");

            var calculationResult = new CalculationResult
                                        {
                                            RecognitionSettings = new RecognitionSettingsItemConfig(new Dictionary<string, string>()),
                                            StoppingCriterion = new StoppingCriterionItemConfig(new Dictionary<string, string>()),
                                        };

            var imageHeight = (float) snapshotsWithResults.First().JpegImageData.Size.Height;
            // Character heights are fractions of image height, so 0.05 in a 480-pixel image
            // becomes 24 pixels; only the first plate of each result counts.
            var characterHeightInPixels = snapshotsWithResults.Select(s => s.RecognitionResult.Plates.First().CharacterHeight * imageHeight);

            calculationResult.RecognitionSettings.MinHeight = CalculcateMinimumCharacterHeight(characterHeightInPixels, imageHeight);
            calculationResult.RecognitionSettings.MaxHeight = CalculcateMaximumCharacterHeight(characterHeightInPixels, imageHeight);

            var plateRecognitions = snapshotsWithResults.Select(r => r.RecognitionResult.Plates.First());

            // The stop threshold is fixed at 0.8, and the discard threshold is capped at the same
            // 0.8, so it never exceeds the stop threshold.
            calculationResult.StoppingCriterion.StopRecognitionAbove = 0.8f;
            calculationResult.StoppingCriterion.DiscardRecognitionsBelow = CalculcateRejectConfidence(plateRecognitions);

            var mask = CalculateMask(plateRecognitions);
            calculationResult.RecognitionSettings.MaskSize = mask.Size;
            // The mask buffer is copied into an array for the settings object.
            calculationResult.RecognitionSettings.Mask = mask.MaskBuffer.ToArray();

            var results = snapshotsWithResults.Select(s => s.RecognitionResult);
            calculationResult.StoppingCriterion.MaxPlates = CalculcateMaxPlates(results);

            return calculationResult;
        }

        private VideoOS.LPR.Plugin.Admin.VideoSource.Mask CalculateMask(IEnumerable<PlateRecognitionDetails> plateRecognitions)
        {
            // The outlines of all first plates are merged into one convex polygon, drawn onto the
            // 32x32 mask grid, then grown by two cells on each axis.
            IEnumerable<Quadrangle> quadrangles = plateRecognitions.Select(pr => pr.Location);
            IEnumerable<PointF> convexPolyon = _areaCalculator.ConvexPolygon(quadrangles);
            VideoOS.LPR.Plugin.Admin.VideoSource.Mask mask = _areaCalculator.MaskFromPolygon(convexPolyon, MaskSize);

            VideoOS.LPR.Plugin.Admin.VideoSource.Mask extendedMask = _areaCalculator.ExtendMask(mask, MaskExtendX, MaskExtendY);
            return extendedMask;
        }

        private float CalculcateMaximumCharacterHeight(IEnumerable<float> characterHeightInPixels, float imageHeight)
        {
            float maxHeightInPixels = characterHeightInPixels.Max();

            // Slack is added in pixels before normalising: a 24-pixel maximum in a 480-pixel image
            // gives 34/480, about 0.071, capped at 1.0.
            float rawMaxHeightInPixels = maxHeightInPixels + CharacterHeightSlack;
            float rawMaxHeight = Math.Min(rawMaxHeightInPixels/imageHeight, 1.0f);

            float bestHeight = _allowedConfigurationValues.GetBestPossibleCharacterHeightValue(rawMaxHeight);
            return bestHeight;
        }

        private float CalculcateMinimumCharacterHeight(IEnumerable<float> characterHeightInPixels, float imageHeight)
        {
            float minHeightInPixels = characterHeightInPixels.Min();

            // A 20-pixel minimum gives 10/480, about 0.021; any height below the 10-pixel slack
            // clamps to 0.
            float rawMinHeightInPixels = minHeightInPixels - CharacterHeightSlack;
            float rawMinHeight = Math.Max(rawMinHeightInPixels/imageHeight, 0.0f);

            float bestHeight = _allowedConfigurationValues.GetBestPossibleCharacterHeightValue(rawMinHeight);
            return bestHeight;
        }

        private float CalculcateRejectConfidence(IEnumerable<PlateRecognitionDetails> plateRecognitions)
        {
            // Plates without a confidence are skipped; if none of the first plates has one, Min
            // throws InvalidOperationException on the empty sequence.
            float minConfidence = plateRecognitions.Where(r => r.Confidence.HasValue).Min(r => r.Confidence.Value);
            // For example, a lowest confidence of 0.75 gives 0.65, and results are held within 0
            // to 0.8 before snapping.
            float minConfidenceMinusSlack = Math.Min(Math.Max(minConfidence - ConfidenceSlack, 0.0f), 0.8f);

            float bestConfidence = _allowedConfigurationValues.GetBestPossibleRejectConfidenceValue(minConfidenceMinusSlack);
            return bestConfidence;
        }

        private int CalculcateMaxPlates(IEnumerable<RecognitionResult> recognitions)
        {
            // Starts at 1, so the result is at least 1 unless it is replaced by -1 below.
            int maxNumber = 1;
            foreach (RecognitionResult recognitionResult in recognitions)
            {
                // The first plate's confidence is the reference: confidences 0.7, 0.9 and 0.5
                // count 2 plates. A null reference makes every lifted comparison false, giving 0.
                float? validatedPlateConfidence = recognitionResult.Plates[0].Confidence;

                int numberOfPlatesAboveConfidence = recognitionResult.Plates.Count(p => p.Confidence >= validatedPlateConfidence);
                if (numberOfPlatesAboveConfidence > maxNumber)
                    maxNumber = numberOfPlatesAboveConfidence;
            }

            // More than the largest allowed value is encoded as "-1"
            if (maxNumber > _allowedConfigurationValues.AllowedMaxPlates.Max())
                maxNumber = -1;

            return maxNumber;
        }

        private readonly AllowedConfigurationValues _allowedConfigurationValues = new AllowedConfigurationValues();
        private readonly AreaCalculator _areaCalculator = new AreaCalculator();
        /// <summary>
        /// Mask resolution in cells; the extend constants below are counted in these cells.
        /// </summary>
        private static readonly Size MaskSize = new Size(32, 32);

        /// <summary>
        /// Measured in pixels, unlike ConfidenceSlack, which is in confidence units from 0 to 1.
        /// </summary>
        private const float CharacterHeightSlack = 10.0f;
        private const float ConfidenceSlack = 0.10f;

        private const int MaskExtendX = 2;
        private const int MaskExtendY = 2;

        public class CalculationResult
        {
            public RecognitionSettingsItemConfig RecognitionSettings { get; set; }
            public StoppingCriterionItemConfig StoppingCriterion { get; set; }
        }
    }
}
