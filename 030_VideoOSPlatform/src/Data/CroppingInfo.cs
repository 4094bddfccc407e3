namespace VideoOS.Platform.Data
{
    /// <summary>
    /// The part of the camera image that a frame shows, when it was cropped.
    /// </summary>
    public abstract class CroppingInfo
    {
        /// <summary>
        /// True when the frame was cropped; the crop rectangle is then given.
        /// </summary>
        public bool CroppingDefined { get; set; }

        /// <summary>
        /// Left edge of the crop rectangle, relative to the image width (0 to 1).
        /// </summary>
        public double CropX { get; set; }

        /// <summary>
        /// Top edge of the crop rectangle, relative to the image height (0 to 1).
        /// </summary>
        public double CropY { get; set; }

        /// <summary>
        /// Width of the crop rectangle, relative to the image width, 1.0 for the full width.
        /// </summary>
        public double CropWidth { get; set; }

        /// <summary>
        /// Height of the crop rectangle, relative to the image height, 1.0 for the full height.
        /// </summary>
        public double CropHeight { get; set; }
    }
}
