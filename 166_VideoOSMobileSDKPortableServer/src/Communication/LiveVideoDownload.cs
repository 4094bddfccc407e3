/*
 * Declares VideoStream, a video receiver that implements the control, state-change, disposal and
 * IVideo interfaces. It also declares three EventArgs types, each carrying one flags field for
 * live, playback or push video.
 */
using System;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.VideoChannel.Binary;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.Video;

namespace VideoOS.Mobile.SDK.Portable.Server.Communication
{
    /// <summary>
    /// video class for receiving video stream
    /// </summary>
    public class VideoStream : IControl, IStateChange, IDisposable, IVideo
    {
        public void Start()
        {
            throw new NotImplementedException();
        }

        public void Stop()
        {
            throw new NotImplementedException();
        }

        public event EventHandler OnStateChange;

        public EventArgs GetState()
        {
            throw new NotImplementedException();
        }

        public void Dispose()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Holds the OnVideoFrame delegate; the setter is public.
        /// </summary>
        public OnVideoFrame NewFrame { get; set; }

        /// <summary>
        /// Stream changes, playback control and PTZ calls are private. They follow the same
        /// IAsyncResult-plus-optional-callback shape as the Connector requests.
        /// </summary>
        private IAsyncResult ChangeStream(VideoParams tVideoParams, OnCompletion callback = null)
        {
            throw new NotImplementedException();
        }

        private IAsyncResult ChangePlayback(PlaybackParams tPlaybackParams, OnCompletion callback = null)
        {
            throw new NotImplementedException();
        }

        private IAsyncResult DoPtz(PtzParams tPtzParams, OnCompletion callback = null)
        {
            throw new NotImplementedException();
        }

        private IAsyncResult GetPtzPresets(OnCompletion callback = null)
        {
            throw new NotImplementedException();
        }
    }

    public class LiveVideoEventArgs : EventArgs
    {
        public BinaryFrameHeaderExtLiveEvents LiveFlags;
    }

    public class PlaybackVideoEventArgs : EventArgs
    {
        public BinaryFrameHeaderExtPlaybackEvents PlaybackFlags;
    }

    public class PushVideoEventArgs : EventArgs
    {
        /// <summary>
        /// Push flags are a plain uint, while live and playback flags use the BinaryFrameHeaderExt
        /// event types.
        /// </summary>
        public uint PushVideoFlags;
    }
}
