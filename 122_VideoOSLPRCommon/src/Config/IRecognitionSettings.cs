using System.Drawing;

namespace VideoOS.LPR.Common.Config
{
    /// <summary>
    /// Region of interest and plate size limits for recognition. Mask holds one byte per cell,
    /// sized by MaskSize.
    /// </summary>
    public interface IRecognitionSettings
    {
        /// <summary>
        /// Gets or sets the area of interest of the ROI.
        /// </summary>
        RectangleF Area { get; set; }

        /// <summary>
        /// Gets or sets the mask for the ROI. 0 if nothing is masked, and 1 if masked.
        /// </summary>
        byte[] Mask { get; set; }

        /// <summary>
        /// Gets or sets the mask size.
        /// </summary>
        Size MaskSize { get; set; }

        /// <summary>
        /// Maximum character height measured in % of the selected area.
        /// </summary>
        float MaxHeight { get; set; }

        /// <summary>
        /// Minimum character height measured in % of the selected area.
        /// </summary>
        float MinHeight { get; set; }

        /// <summary>
        /// Gets the fixed size of the mask.
        /// </summary>
        Size FixedMaskSize { get; }

        /// <summary>
        /// Gets or sets the reading direction: the rotation of the plates in degrees.
        /// </summary>
        int Angle { get; set; }

        /// <summary>
        /// Gets or sets whether the image is mirrored.
        /// </summary>
        bool Flipped { get; set; }

        /// <summary>
        /// Gets or sets whether the colors of the image are inverted.
        /// </summary>
        bool Inverted { get; set; }

        /// <summary>
        /// Applies all the settings of the provided <paramref name="recognitionSettings"/> to this one.
        /// </summary>
        /// <param name="recognitionSettings">The settings to replicate or clone over to this.</param>
        void ApplyAll(IRecognitionSettings recognitionSettings);
    }
}
