using System;
using System.Collections.Generic;
using System.Diagnostics;
using VideoOS.Mobile.Portable.VideoChannel;
using VideoOS.Mobile.Server.Service.VideoSource;
using VideoOS.Mobile.Server.Service.VideoSource.Controllers;
using VideoOS.Platform.Live;

namespace VideoOS.Mobile.Server.Service.VideoSegmentation
{
    /// <summary>
    /// Base virtual camera with no synchronous support
    /// </summary>
    internal class VirtualCameraBase
    {
        /// <summary>
        /// The associated camera
        /// </summary>
        public VideoOS.Platform.Item Camera { get { return _camera; } }

        /// <summary>
        /// The segmenter bound to the camera
        /// </summary>
        protected SegmenterBase _segmenter;

        /// <summary>
        /// A list of consumed and removed segments
        /// </summary>
        private List<VirtualSegment> _downloadedSegments;

        /// <summary>
        /// A list of segments guarded by a class level list
        /// </summary>
        public List<VirtualSegment> Segments
        {
            get { return _segments; }
        }

        /// <summary>
        /// Indicate wether these virtual cameras are clened up when a segment is accessed
        /// Not currently in use but put into segmenter code as a future option.
        /// </summary>
        public bool CleanupOnAccess { get; set; }

        /// <summary>
        /// The list of segments guarded
        /// </summary>
        private List<VirtualSegment> _segments;

        /// <summary>
        /// The underlying camera of the segmenter
        /// </summary>
        protected VideoOS.Platform.Item _camera;

        /// <summary>
        /// The last segment
        /// </summary>
        protected VirtualSegment LastSegment;

        /// <summary>
        /// Get or set the virtual camera guid (equals the camera guid under most circumstances)
        /// </summary>
        public Guid CameraId { get; set; }

        public String SegmentTypeAlias { get; set; }

        /// <summary>
        /// check wether we or closing down now (useful for attaching dettaching events etc.)
        /// </summary>
        public bool Stopping { get; set; }

        /// <summary>
        /// The MasterVideoId for all VirtualCamreaBase associated with this virtual camera - as opposed to the unique CameraId of this virtual camera object
        /// </summary>
        public Guid MasterVideoId { get; set; }

        /// <summary>
        /// A collective number
        /// </summary>
        public uint ReferenceCount 
        {
            get
            {
                // Always at least 1: the count includes the master.
                return (uint)(1 + ReferenceCounter); // 1 for muster
            }
        }

        /// <summary>
        /// Increasing or decreasing the number of references
        /// </summary>
        protected uint ReferenceCounter { get; set; }

        /// <summary>
        /// Determines when to throw a segment away. Currently time in seconds.
        /// </summary>
        public int CleanFactorInSec { get; set; }

        /// <summary>
        /// Instantiates the VirtualCameraBase instance with a camera item
        /// </summary>
        /// <param name="camera">Camera item - if null then virtual cameras are invalid except for Muster purposes</param>
        public VirtualCameraBase(VideoOS.Platform.Item camera)
        {
            _downloadedSegments = new List<VirtualSegment>();
            _segments = new List<VirtualSegment>();
            _camera = camera;
            // Virtual call from the constructor: derived overrides run before derived constructors
            // and their field setup.
            _segmenter = CreateSegmenter(camera);
            if(_segmenter != null)
            {
                // Segmenter events feed the Segments list through the overridable handlers.
                _segmenter.SegmentReady += OnSegmentReady;
                _segmenter.SegmentationError += OnSegmentationError;
            }
        }

        /// <summary>
        /// Create a new segmenter associated with this virtual camera. If camera is null then the segmenter must be bound later
        /// </summary>
        /// <param name="camera">The camera to bind to</param>
        /// <returns>A segmenter</returns>
        protected virtual SegmenterBase CreateSegmenter(VideoOS.Platform.Item camera = null)
        {
            return new SegmenterBase();
        }

        /// <summary>
        /// Event handler for newly ready segments - the virtual camera can serve the segment now.
        /// </summary>
        protected virtual void OnSegmentReady(VirtualSegment segment)
        {
            _segments.Add(segment);
        }

        /// <summary>
        /// Event handler for segmentation errors. Mainly cleans memory.
        /// </summary>
        /// <param name="faultCode"></param>
        protected virtual void OnSegmentationError(SegmentationFaultCode faultCode)
        {
            switch(faultCode)
            {
                case SegmentationFaultCode.CameraConnLost:

                    // On connection loss all pending segments move to this base-class list, which
                    // is separate from the playback retry pool and never trimmed.
                    foreach(var segment in _segments)
                    {
                        _downloadedSegments.Add(segment);
                    }
                    _segments.Clear();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// binding a camera to a Segmenter causes it to start
        /// </summary>
        /// <param name="camera"></param>
        public void BindCamera(VideoOS.Platform.Item camera)
        {
            Debug.Assert(camera != null, "Attempting to bind virtual camera with null camera");

            // If CreateSegmenter returned null before, a segmenter made here has no event handlers
            // attached.
            if (_segmenter == null)
                _segmenter = CreateSegmenter(camera);
            else
                _segmenter.Camera = camera;
            _camera = camera;
        }

        /// <summary>
        /// Starts the segmenter
        /// </summary>
        public virtual void Start()
        {
            if(_segmenter != null)
            {
                _segmenter.StartEncoding();
                // Takes the camera from the segmenter after starting, replacing the one passed to
                // the constructor.
                _camera = _segmenter.Camera;
            }
        }

        /// <summary>
        /// Stops the segmenter and disconnects the camera
        /// </summary>
        public virtual void Stop()
        {
            if (_segmenter != null)
            {
                _segmenter.StopEncoding();                       
            }
            if(_camera != null)
            {
                // Camera is set to null, so CompleteSegmentInformation throws for segments
                // completed after Stop.
                _camera.Disconnect();
                _camera = null;    
            }

            CleanAll();
        }

        protected virtual void CompleteSegmentInformation(ref SegmentInformation segmentInformation)
        {
            segmentInformation.SegmentTypeAlias = SegmentTypeAlias;
            segmentInformation.CameraId = _camera.FQID.ObjectId;
        }

        /// <summary>
        /// Creates playlist based on the GOPs and the associated Live arguments
        /// </summary>
        /// <param name="segment">The segment to base the playlist on</param>
        /// <param name="errorCode">The underlying error code for the latest segment generation</param>
        /// <returns>A GOP playlist</returns>
        protected IEnumerable<VideoData> GeneratePlaylist(VirtualSegment segment, uint errorCode = 0)
        {
            if (segment == null)
                return null;

            // While stopping, the minimum duration is 0 so any remaining GOPs are released;
            // otherwise 1.5 times the first sequence duration, e.g. 2 s gives 3 s.
            double minDurationFactor = (Stopping) ? 0 : 1.5;
            // Assumes SequenceList has at least one entry.
            double minDuration = segment.SegmentInformation.SequenceList[0].SequenceInformation.Duration*minDurationFactor;
            IEnumerable<VideoData> playlist = segment.SegmentInformation.SequenceList[0].GetGOPPlaylist(
                minDuration);
            // Segment information is completed only when a playlist was produced.
            if(playlist != null)
                CompleteSegmentInformation(ref segment.SegmentInformation);
            return playlist;
        }

        /// <summary>
        /// Access a segment given its name. Always returns null at the moment.
        /// </summary>
        /// <param name="name">The name of the segment</param>
        /// <returns></returns>
        public virtual VirtualSegment GetSegment(string name)
        {
            return null;
        }

        /// <summary>
        /// Clean all - currently empty
        /// </summary>
        public void CleanAll()
        {
                             
        }

        /// <summary>
        /// Currently empty
        /// </summary>
        public void CleanupExploiredContent()
        {
                                                        
        }



    }
}
