/*
 * Plays a carousel by swapping the underlying live source as the carousel moves through its
 * cameras. The show time for each camera is computed once in the constructor. Show then closes the
 * current source, creates one for the camera at the wrapped index, forwards that source's data,
 * event and failure callbacks as this object's own, and arms a one-shot timer. The timer calls
 * NextCamera, which calls Show again, so the carousel keeps rotating until Stop or PauseCarousel
 * disarms it. All source swaps and timer changes happen under _locker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Server.Service.VideoChannel;
using VideoOS.Mobile.Server.Service.VideoSource.Controllers;
using VideoOS.Mobile.VideoSource;
using VideoOS.Platform;
using IControl = VideoOS.Mobile.Portable.Interfaces.IControl;
using VideoData = VideoOS.Mobile.Portable.VideoChannel.VideoData;

namespace VideoOS.Mobile.Server.Service.VideoSource
{
    /// <summary>
    /// Streams a carousel: the live source of each of its cameras in turn (made by the channel's own
    /// source factory) for the camera's show time, or the carousel's interval where the camera has
    /// none; the client steps, pauses and resumes it.
    /// </summary>
    internal class CarouselLiveVideoSource : IRsStream<VideoData>, IControl, ICarouselControl, IDisposable
    {
        private readonly ILogger _logger;
        private readonly VideoParams _streamParams;
        private readonly PlaybackParams _playbackParams;
        private readonly IPlaybackController _playbackController;
        private readonly LoginParams _loginParams;
        /// <summary>
        /// Builds the source for a single camera from the stream, playback and login settings. The
        /// result is used only through whichever of IRsStream, IRsControl, IControl and IDisposable
        /// it implements.
        /// </summary>
        private readonly Func<VideoParams, PlaybackParams, IPlaybackController, LoginParams, IEnumerable<Item>, object> _createSource;
        private readonly List<Item> _cameras;
        /// <summary>
        /// Kept in step with _cameras: entry i is camera i's show time.
        /// </summary>
        private readonly List<TimeSpan> _showTimes = new List<TimeSpan>();
        private readonly object _locker = new object();
        private readonly Timer _timer;
        private object _source;
        private int _index;
        private bool _started;
        /// <summary>
        /// Stops only the rotation; the stream itself keeps playing.
        /// </summary>
        private bool _carouselPaused;
        /// <summary>
        /// Pauses the stream and is copied onto every new source, so it survives camera changes.
        /// </summary>
        private bool _isPaused;

        public CarouselLiveVideoSource(ILogger logger, VideoParams streamParams, PlaybackParams playbackParams, IPlaybackController playbackController,
            LoginParams loginParams, Item carousel, Func<VideoParams, PlaybackParams, IPlaybackController, LoginParams, IEnumerable<Item>, object> createSource)
        {
            _logger = logger ?? Log.Instance;
            _streamParams = streamParams;
            _playbackParams = playbackParams;
            _playbackController = playbackController;
            _loginParams = loginParams;
            _createSource = createSource;
            _cameras = carousel.GetChildren();
            carousel.Properties.TryGetValue(ViewGroups.ViewGroupDataSource.CarouselInterval, out var intervalText);
            int.TryParse(intervalText, out var interval);
            for (var index = 0; index < _cameras.Count; index++)
            {
                carousel.Properties.TryGetValue(ViewGroups.ViewGroupDataSource.CarouselInterval + index, out var showTimeText);
                // Example: an interval of "10" with per-camera values "3" and "0" gives 3 s and 10
                // s. A missing or unparsable interval parses to 0, which gives 1 s through
                // Math.Max.
                _showTimes.Add(TimeSpan.FromSeconds(int.TryParse(showTimeText, out var showTime) && showTime > 0 ? showTime : Math.Max(interval, 1)));
            }
            // Created without a due time, so it stays idle until Show arms it. Each tick advances
            // one camera.
            _timer = new Timer(state => NextCamera());
        }

        public OnStreamData<VideoData> OnData { get; set; }

        public Mobile.VideoSource.OnEventData OnEvent { get; set; }

        public Mobile.VideoSource.OnFailCallback OnFail { get; set; }

        public bool IsPaused
        {
            get { return _isPaused; }
            set
            {
                // The flag is stored first so that a source created later picks it up. It is then
                // pushed to the current source under the lock.
                _isPaused = value;
                lock (_locker)
                {
                    if (_source is IRsStream<VideoData> stream)
                        stream.IsPaused = value;
                }
            }
        }

        public void Start()
        {
            lock (_locker)
                _started = true;
            // Start always begins at camera 0. Show does nothing if the carousel has no cameras.
            Show(0);
        }

        public void Stop()
        {
            lock (_locker)
            {
                _started = false;
                // Disarms any pending tick before the source is closed. Show also returns early
                // once _started is false.
                _timer.Change(Timeout.Infinite, Timeout.Infinite);
                CloseSource();
            }
        }

        public void NextCamera()
        {
            // Show wraps the index, so stepping past either end continues round the carousel.
            Show(_index + 1);
        }

        public void PreviousCamera()
        {
            Show(_index - 1);
        }

        public void PauseCarousel()
        {
            lock (_locker)
            {
                _carouselPaused = true;
                _timer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        public void ResumeCarousel()
        {
            lock (_locker)
            {
                _carouselPaused = false;
                if (_started && _cameras.Count > 0)
                    _timer.Change(_showTimes[_index], Timeout.InfiniteTimeSpan);
            }
        }

        public void Dispose()
        {
            Stop();
            _timer.Dispose();
        }

        /// <summary>
        /// Closes the camera shown and starts the source of the camera at the index (counted round
        /// the carousel), handing its frames, events and failures on as this source's.
        /// </summary>
        private void Show(int index)
        {
            lock (_locker)
            {
                if (!_started || _cameras.Count == 0)
                    return;
                CloseSource();
                // Wraps in both directions: with 3 cameras, -1 gives (-1 + 3) % 3 = 2, and 3 gives
                // 0.
                _index = (index % _cameras.Count + _cameras.Count) % _cameras.Count;
                try
                {
                    // Each source receives a one-camera list, so it streams only the camera being
                    // shown.
                    _source = _createSource(_streamParams, _playbackParams, _playbackController, _loginParams, new[] { _cameras[_index] });
                    if (_source is IRsStream<VideoData> stream)
                    {
                        // The lambdas read this object's callbacks when they fire, so callbacks
                        // set after Show still receive the data.
                        stream.OnData = data => OnData?.Invoke(data);
                        stream.OnEvent = data => OnEvent?.Invoke(data);
                        stream.OnFail = data => OnFail?.Invoke(data);
                        stream.IsPaused = _isPaused;
                    }
                    (_source as IRsControl)?.InitRsChannel();
                    (_source as IControl)?.Start();
                }
                catch (Exception ex)
                {
                    // A camera whose source fails to start is logged, and the timer below is still
                    // armed, so the carousel moves on after that camera's show time.
                    _logger.LogError(ex, "CarouselLiveVideoSource.Show {CameraId}", _cameras[_index].FQID.ObjectId);
                }
                // A paused carousel keeps showing the chosen camera without arming the next step.
                if (!_carouselPaused)
                    _timer.Change(_showTimes[_index], Timeout.InfiniteTimeSpan);
            }
        }

        /// <summary>
        /// Called only under _locker. It stops the source, closes its channel and disposes it, in
        /// that order, and clears the field so a second call does nothing.
        /// </summary>
        private void CloseSource()
        {
            (_source as IControl)?.Stop();
            (_source as IRsControl)?.CloseRsChannel();
            (_source as IDisposable)?.Dispose();
            _source = null;
        }
    }
}
