using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Server.Service.VideoSegmentation.Playback;
using VideoOS.Mobile.Server.Service.VideoSource;
using VideoOS.Mobile.VideoChannel.MediaFoundation;

namespace VideoOS.Mobile.Server.Service.VideoSegmentation
{
    /// <summary>
    /// Encapsulates the segmenter server and provides access to LiveVirtual cameras and Playback virtual cameras.
    /// Singleton
    /// </summary>
    internal class SegmentationServer
    {
        /// <summary>
        /// FourCC code of "JSON", or 0 if building it fails.
        /// </summary>
        public readonly UInt32 JSONSignature;

        #region Singleton implementation

        /// <summary>
        /// Lazily created without locking; two threads on first access can build two instances.
        /// </summary>
        private static SegmentationServer _instance;

        /// <summary>
        /// Singleton constructor
        /// </summary>
        private SegmentationServer()
        {
            _cameras = new Dictionary<Guid, LiveVirtualCamera>();
            _playbackCameras = new Dictionary<Guid, VirtualCameraBase>();
            // Counts StartMFNoSockets calls not yet matched by ShutdownMF.
            _refCountMF = 0;

            try
            {
              JSONSignature = (UInt32)new VideoOS.Mobile.VideoChannel.MediaFoundation.FourCC("JSON").ToInt32();
            }
            catch
            {
                JSONSignature = 0;
            }
        }

        /// <summary>
        /// Gets the singleton instance of the SegmentationServer class
        /// </summary>
        public static SegmentationServer Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new SegmentationServer();

                return _instance;
            }
        }

        #endregion

        /// <summary>
        /// A dictionary of current segmenting cameras and their ids
        /// </summary>
        private Dictionary<Guid, LiveVirtualCamera> _cameras;

        /// <summary>
        /// A dictionary of current segmenting playback cameras and their ids
        /// </summary>
        private Dictionary<Guid, VirtualCameraBase> _playbackCameras;

        private int _refCountMF;

        /// <summary>
        /// Requests a segmented Live stream from the Live VirtualCamera class for a given camera and its video id.
        /// If the camera is non-existant a new one is created and started.
        /// </summary>
        /// <param name="camera">The camera to get the live stream from</param>
        /// <param name="videoId">The videoId of the request</param>
        public void RequestSegmentedStream(VideoOS.Platform.Item camera, Guid videoId)
        {
            if (camera == null)
                return;

            var cameraId = camera.FQID.ObjectId;
            // One LiveVirtualCamera per physical camera id is shared by every live request;
            // videoId is not used here.
            lock (_cameras)
            {
                if (!_cameras.ContainsKey(cameraId))
                {
                    var liveVirtualCamera = new LiveVirtualCamera(camera);
                    _cameras.Add(cameraId, liveVirtualCamera);

                    liveVirtualCamera.Start();
                }
            }
        }

        /// <summary>
        /// Requests a playback virtual camera based on a camera item
        /// </summary>
        /// <param name="cameraItem">The camera item to use for the stream</param>
        /// <returns></returns>
        public PlaybackVirtualCamera RequestPlaybackCamera(VideoOS.Platform.Item cameraItem)
        {
            if (cameraItem == null)
                return null;

            // Playback cameras are registered under their own new Guid, not the camera item id, so
            // each call starts a separate session.
            var playbackVirtCamera = new PlaybackVirtualCamera(cameraItem);

            playbackVirtCamera.Start();

            // Nothing in this class removes entries from _playbackCameras.
            _playbackCameras.Add(playbackVirtCamera.Id, playbackVirtCamera);
            return playbackVirtCamera;
        }

        public void StartPlaylistProvision(SegmentedLivePlaylistSource playlistSource)
        {
            LiveVirtualCamera vCameraBase = null;
            if (!_cameras.TryGetValue(playlistSource.CameraId, out vCameraBase))
                return;

            // Does nothing when no live camera exists for the id, so RequestSegmentedStream must
            // come first.
            vCameraBase.AttachPlaylistSource(ref playlistSource);
        }

        public void StopPlaylistProvision(SegmentedLivePlaylistSource playlistSource)
        {
            LiveVirtualCamera vCameraBase = null;
            if (!_cameras.TryGetValue(playlistSource.CameraId, out vCameraBase))
                return;

            vCameraBase.DetachPlaylistSource(ref playlistSource);

            // The last subscriber leaving stops the camera and removes it, and a later request
            // creates a new one.
            if (vCameraBase.PlaylistCount < 1)
            {
                vCameraBase.Stop();
                _cameras.Remove(playlistSource.CameraId);
            }
        }

        public bool ContainsCamera(Guid cameraId, bool playback = false)
        {
            // Live and playback cameras use different id spaces, so the flag picks the dictionary.
            return playback ? _playbackCameras.ContainsKey(cameraId) : _cameras.ContainsKey(cameraId);
        }

        /// <summary>
        /// Gets a segment with a given name for a given camera
        /// </summary>
        /// <param name="cameraId">The camera to get the Segment from</param>
        /// <param name="name">The name of the segment</param>
        /// <param name="playback">Whether to look among the playback cameras</param>
        /// <returns></returns>
        public VirtualSegment GetSegment(Guid cameraId, string name, bool playback = false)
        {
            VirtualSegment virtSegment = null;
            try
            {
                VideoOS.Mobile.Server.Service.VideoSegmentation.VirtualCameraBase vCameraBase = null;
                if (playback)
                {
                    // An unknown id leaves vCameraBase null; the resulting exception is caught and
                    // null is returned.
                    _playbackCameras.TryGetValue(cameraId, out vCameraBase);
                    return vCameraBase.GetSegment(name);
                }

                LiveVirtualCamera liveVirtualCamera = null;
                _cameras.TryGetValue(cameraId, out liveVirtualCamera);

                return liveVirtualCamera.GetSegment(name);
            }
            catch
            {
                virtSegment = null;
            }

            return virtSegment;
        }

        #region MediaFoundation

        /// <summary>
        /// Starts MediaFoundation but with no sockets - used to verify if JPEG decoder is available (or other codecs in the future)
        /// </summary>
        public void StartMFNoSockets()
        {
            // Media Foundation starts only on the first call; later calls only increase the count.
            if (_refCountMF == 0)
                VideoOS.Mobile.VideoChannel.MediaFoundation.MFHelper.MFStartup(VideoOS.Mobile.VideoChannel.MediaFoundation.MFHelper.MFSTARTUP_NOSOCKET);
            _refCountMF++;
        }

        /// <summary>
        /// Shuts down MediaFoundation exactly once
        /// </summary>
        public void ShutdownMF()
        {
            // Extra calls beyond the number of starts are ignored, so the count never goes
            // negative.
            if (_refCountMF > 0)
            {
                _refCountMF--;
                if (_refCountMF == 0)
                    VideoOS.Mobile.VideoChannel.MediaFoundation.MFHelper.MFShutdown();
            }
        }

        ~SegmentationServer()
        {
            // Forces the count to 1 so this ShutdownMF call calls MFShutdown regardless of
            // unmatched starts.
            if (_refCountMF != 0)
                _refCountMF = 1;
            ShutdownMF(); //Make sure to release MF before exiting
        }
        #endregion MediaFoundation
    }
}
