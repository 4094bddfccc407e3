/*
 * Exposes a settable OnFrameCompletion success callback, mirroring the FailCallback in
 * IPushVideoFail.
 */
using VideoOS.Mobile.SDK.Portable.Server.Base.Video;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    public interface IPushVideoSuccess
    {
        /// <summary>
        /// Success callback
        /// </summary>
        OnFrameCompletion SuccessCallback { get; set; }
    }
}
