using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Video
{
    /// <summary>
    /// Exposes the frame rate meter for frames pushed through this stream.
    /// </summary>
    public interface IPushVideoCounter
    { 
        /// <summary>
        /// FPS meter object
        /// </summary>
        IFpsMeter FpsMeter { get; }
    }
}
