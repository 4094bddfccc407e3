/*
 * Disposable factory returning the has-motion and motion-area query objects that apply at a given
 * time.
 */
using System;
using VideoOS.Common.Media;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Motion query factory
    /// </summary>
    internal interface IMotionQueryFactory : IDisposable
    {
        IHasMotionQuery FindHasMotionQueryForTime(DateTime time);
        IMotionAreasQuery FindMotionAreaQueryForTime(DateTime time);
    }
}
