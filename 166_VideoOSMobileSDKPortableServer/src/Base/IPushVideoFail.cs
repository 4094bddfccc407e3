using VideoOS.Mobile.SDK.Portable.Server.Base.Video;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// TotalFailCount keeps a running total, while the callback receives a consecutive count.
    /// </summary>
    public interface IPushVideoFail
    {
        /// <summary>
        /// Fail callback
        /// </summary>
        OnFrameCompletion FailCallback { get; set; }

        /// <summary>
        /// Get total fail count
        /// </summary>
        long TotalFailCount { get; }
    }
}
