/*
 * Callback contract notified when a reconnectable video stream is created or destroyed.
 */
namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
    internal interface IOnVideoStream
    {
        void CreatedVideo(IStreamReconnection iVideo);
        void DestroyedVideo(IStreamReconnection iVideo);
    }
}
