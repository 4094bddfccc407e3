using System;

namespace VideoOS.Recorder
{
    /// <summary>
    /// A query returning the areas with motion in motion grid data
    /// </summary>
    public interface IMotionAreasQuery : IDisposable
    {
        /// <summary>
        /// Get an array of MotionAreas within the specified grid data
        /// </summary>
        MotionArea[] GetMotionAreas(object gridData);
    }
}
