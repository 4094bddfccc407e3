using System;

namespace VideoOS.Recorder
{
    /// <summary>
    /// A query telling whether motion grid data holds motion
    /// </summary>
    public interface IHasMotionQuery : IDisposable
    {
        /// <summary>
        /// Whether there is motion in the specified grid data
        /// </summary>
        bool HasMotion(object gridData);
    }
}
