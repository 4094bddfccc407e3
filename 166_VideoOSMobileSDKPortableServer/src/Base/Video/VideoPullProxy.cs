/*
 * Paces frames from a video source by asking for each next frame itself. It takes over the
 * source's NewFrame callback, and a cycle task started in the constructor requests a frame only
 * when the interval has passed and the previous request has been answered. Received frames are
 * passed on through the proxy's own NewFrame.
 */
using System;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Video
{
    public class VideoPullProxy : IVideo, IControl
    {
        private readonly IVideo _video;
        private readonly IVideoSub _videoSub;
        private CycleTaskMember _pullCycleTaskMember;
        private readonly object _pullCycleLocker = new object();
        private DateTime _frameRequestTime = DateTime.UtcNow;
        /// <summary>
        /// Starts one millisecond after the request time so the first cycle may request a frame at
        /// once.
        /// </summary>
        private DateTime _frameReceivedTime = DateTime.UtcNow.AddMilliseconds(1.0);
        private readonly int _timeoutMs;

        public VideoPullProxy(IVideo video, IVideoSub videoSub, int fps = 1)
        {
            _video = video;
            _videoSub = videoSub;
            _video.NewFrame = OnVideoFrame;

            // An fps of 1 gives 1000 ms and 4 gives 250 ms; an fps of 0 throws
            // DivideByZeroException.
            _timeoutMs = 1000 / fps;
            Start();
        }

        private void GetFrameCycleTask()
        {
            var now = DateTime.UtcNow;
            if ((now - _frameRequestTime).TotalMilliseconds >= _timeoutMs && _frameReceivedTime > _frameRequestTime)
            {
                _videoSub.GetNextFrame();
                _frameRequestTime = now;
            }
        }

        private void OnVideoFrame(VideoFrame frame)
        {
            // The added millisecond keeps the received time later than a request made in the same
            // instant.
            _frameReceivedTime = DateTime.UtcNow.AddMilliseconds(1.0);
            NewFrame?.Invoke(frame);
        }

        public OnVideoFrame NewFrame { get; set; }

        public void Start()
        {
            lock (_pullCycleLocker)
            {
                // Start does nothing while a cycle task exists; Stop clears it so Start can create
                // a new one.
                if (_pullCycleTaskMember == null)
                {
                    _pullCycleTaskMember = new CycleTaskMember(GetFrameCycleTask, null, null, 10);
                    
                    _pullCycleTaskMember.StartTask();
                }
            }
        }

        public void Stop()
        {
            lock (_pullCycleLocker)
            {
                _pullCycleTaskMember?.SignalTaskToStop();
                _pullCycleTaskMember?.Dispose();
                _pullCycleTaskMember = null;
            }
        }
    }
}
