/*
 * Supplies live playlists for one camera from the shared SegmentationServer instance. The
 * constructor copies VideoId and CameraId from the video params and at once asks the server for a
 * segmented stream for the camera. Start and Stop register and unregister this object for playlist
 * provision. PlaylistEventHandler turns playlist events into calls on the handlers: status to
 * OnEvent, playlists to OnData.
 */
using System;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Server.Service.VideoSegmentation;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.Server.Service.VideoSource
{
    /// <summary>
    /// Enables playlist creation from segmentation server
    /// </summary>
    internal class SegmentedLivePlaylistSource : IRsVideo, IRsControl, IControl, IVideoSourceQuality
    {
        private Guid _videoId;
        private Guid _cameraId;
        private VideoOS.Platform.Item _camera;
        private VideoSegmentation.SegmentationServer _segmentationServer;

        public Guid VideoId
        {
            get
            {
                return _videoId;
            }
        }

        public Guid CameraId
        {
            get
            {
                return _cameraId;
            }
        }

        public SegmentedLivePlaylistSource(VideoOS.Platform.Item camera, VideoParams videoParams)
        {
            _videoId = videoParams.VideoId;
            _cameraId = videoParams.CameraId;
            _camera = camera;
            _segmentationServer = VideoSegmentation.SegmentationServer.Instance;
            // Requesting here means the segmented stream is asked for before any handler is
            // assigned or Start is called.
            CreateRsChannel();
        }

        #region IRsControl Members

        public bool CreateRsChannel()
        {
            _segmentationServer.RequestSegmentedStream(_camera, _videoId);
            return true;
        }

        /// <summary>
        /// Nothing to set up; the stream was already requested during construction.
        /// </summary>
        public bool InitRsChannel()
        {
            return true;
        }

        /// <summary>
        /// Closing only ends playlist provision through Stop, and always reports success.
        /// </summary>
        public bool CloseRsChannel()
        {
            Stop();
            return true;
        }

        #endregion

        #region IRsVideo Members

        public OnVideoData OnData { get; set; }

        public OnEventData OnEvent { get; set; }

        public OnFailCallback OnFail { get; set; }

        public bool IsPaused { get; set; }

        public void Start()
        {
            _segmentationServer.StartPlaylistProvision(this);
        }

        public void Stop()
        {
            _segmentationServer.StopPlaylistProvision(this);
        }

        #endregion

        public ConnectionQuality GetInputConnectionQuality()
        {
            // Returns a fixed value of 1 for both bandwidth and frame rate, independent of the
            // actual stream.
            return new ConnectionQuality { BandwidthInKB = 1, FPSInTausents = 1 };
        }

        /// <summary>
        /// Only PlaylistEventArgs is handled; other args are ignored. Status goes out before the
        /// playlist, and each is forwarded only when its handler and payload are both non-null, so
        /// one event may raise both, one or neither.
        /// </summary>
        public void PlaylistEventHandler(object sender, EventArgs args)
        {
            if (args is PlaylistEventArgs playlistEventArgs)
            {
                if (OnEvent != null && playlistEventArgs.StatusEventArgs != null)
                {
                    OnEvent.Invoke(playlistEventArgs.StatusEventArgs);
                }

                if (OnData != null && playlistEventArgs.Playlist != null)
                {
                    OnData.Invoke(playlistEventArgs.Playlist);
                }
            }
        }
    }
}
