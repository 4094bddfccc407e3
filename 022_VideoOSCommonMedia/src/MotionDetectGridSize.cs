using VideoOS.Platform.MediaProcessing;
using VideoOS.Platform.Primitives;
using VideoOS.Common.Integration.Media;

namespace VideoOS.Common.Media
{
    /// <summary>
    /// Provides constants for motion grid width and height.
    /// </summary>
    public abstract class MotionDetectGridSize
    {
        /// <summary>
        /// The width of motion search data grid, in pixels.
        /// </summary>
        public const int SearchDataGridWidth = 64;

        /// <summary>
        /// The height of motion search data grid, in pixels.
        /// </summary>
        public const int SearchDataGridHeight = 64;
    }
}
