namespace VideoOS.Common.SharedComponent
{
    /// <summary>
    /// Settings for camera viewitem
    /// </summary>
    public class ViewItemSettings
    {
        /// <summary>
        /// Camera stream quality.
        /// </summary>
        public int ImageQuality { get; set; }

        /// <summary>
        /// Camera stream frame rate.
        /// </summary>
        public int FrameRate { get; set; }

        /// <summary>
        /// Display type - applies only for IPIX cameras.
        /// </summary>
        public int IpixSplitMode { get; set; }

        /// <summary>
        /// Option to maintain image aspect ratio.
        /// </summary>
        public bool MaintainImageAspectRatio { get; set; }

        /// <summary>
        /// Option to restore image quality when maximized.
        /// </summary>
        public bool KeepImageQualityWhenMaximized { get; set; }

        /// <summary>
        /// Option to limit image updates to occur only when motion is detected. 
        /// </summary>
        public bool UpdateOnMotionOnly { get; set; }

        /// <summary>
        /// Sound to be played when camera detects motion.
        /// </summary>
        public int SoundOnMotion { get; set; }

        /// <summary>
        /// Sound to be played when event occurs.
        /// </summary>
        public int SoundOnEvent { get; set; }

        /// <summary>
        /// Width of the grid used in Smart search.
        /// </summary>
        public int SmartSearchGridWidth { get; set; }

        /// <summary>
        /// Height of the grid used in Smart search.
        /// </summary>
        public int SmartSearchGridHeight { get; set; }

        /// <summary>
        /// A mask in text format for the grid used in Smart search.
        /// </summary>
        public string SmartSearchGridMask { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewItemSettings"/> class.
        /// </summary>
        public ViewItemSettings()
        {
            // These defaults give a new view slot full image quality, a kept aspect ratio, and no
            // motion-only updates. The sounds and the smart search grid stay unset.
            ImageQuality = 100;
            // A frame rate of 0 is the default here. Code that reads this value must handle 0
            // rather than use it as a divisor.
            FrameRate = 0;
            IpixSplitMode = 0;
            MaintainImageAspectRatio = true;
            KeepImageQualityWhenMaximized = false;
            UpdateOnMotionOnly = false;
            // Both sound values start at 0, the same as the field default for an int. They are set
            // explicitly so every default appears in one place.
            SoundOnMotion = 0;
            SoundOnEvent = 0;
            // A zero-by-zero grid with an empty mask is the starting state for smart search. Code
            // that reads the mask should not assume it has width times height entries.
            SmartSearchGridWidth = 0;
            SmartSearchGridHeight = 0;
            // The mask starts as an empty string instead of null, so it can be read without a null
            // check until someone sets it to null.
            SmartSearchGridMask = "";
        }
    }
}
