using System;

namespace VideoOS.Common.Media
{
    /// <summary>
    /// Supports building queries for motion data.
    /// </summary>
    public interface IMotionAreasQuery : IDisposable
    {
        /// <summary>
        /// Query the motion areas within a motion level grid.
        /// </summary>
        /// <param name="gridData">Motion data for a specific interval.</param>
        /// <returns>The motion areas within the data.</returns>
        MotionArea[] GetMotionAreasConverted(global::VideoOS.Platform.Primitives.IReadOnlyBuffer gridData);
    }
}
