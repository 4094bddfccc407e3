using System;

namespace VideoOS.Common.Media
{
    /// <summary>
    /// Motion level grids are data that can be used for quick query content of motion data. It is primary
    /// used for motion search.
    /// </summary>
    public interface IMotionLevelGrid : IDisposable
    {
        /// <summary>
        /// Gets the begin time.
        /// </summary>
        /// <value>The begin time.</value>
        DateTime BeginTime { get; }

        /// <summary>
        /// Gets the end time.
        /// </summary>
        /// <value>The end time.</value>
        DateTime EndTime { get; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="IMotionLevelGrid"/> is valid.
        /// It turns invalid, if associated data has been changed in the system.
        /// </summary>
        /// <value><c>true</c> if valid; otherwise, <c>false</c>.</value>
        bool Valid { get; }

        /// <summary>
        /// Get the full data for the grid
        /// NOTE! Grids from image analysis are not normalized, so they use a range from 0 to 4*page count. The grid provided by
        /// the stream motion detector has values in the range 0 to 255.
        /// </summary>
        /// <param name="compress">compress the data using running length encoding.</param>
        /// <returns>The raw data.</returns>
        global::VideoOS.Platform.Primitives.ReadOnlySharedBuffer GetData(bool compress);
    }
}
