using System;

namespace VideoOS.Common.Media
{
    /// <summary>
    /// Supports building queries for motion data.
    /// </summary>
    public interface IHasMotionQuery : IDisposable
    {
        /// <summary>
        /// Query whether part of a frame had motion.
        /// </summary>
        /// <param name="gridData">Motion data for a specific frame.</param>
        /// <returns><i>True</i> if motion is present in the selected data.</returns>
        bool HasMotion(global::VideoOS.Platform.Primitives.IReadOnlyBuffer gridData);
    }
}
