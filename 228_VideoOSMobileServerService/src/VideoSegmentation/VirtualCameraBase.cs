/*
 * Base for a camera source that turns segmenter output into a list of segments and builds JSON
 * playlist messages describing them. Initialize gets a segmenter from the subclass's
 * CreateSegmenter and wires its ready and error callbacks; Start and Stop switch it on and off.
 * Each ready segment is wrapped as a VirtualSegment and stored. GeneratePlaylist later fills in
 * the segment's URL and timestamp and serializes its information into a single segmented VideoData
 * item. Subclasses supply GetSegment and may override the ready, error and playlist steps.
 */
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Server.Service.VideoSegmentation;
using VideoOS.Mobile.Utilities;
using VideoOS.Mobile.Windows.Log;
using VideoOS.Platform;

using System;
using System.Collections.Generic;
using System.Text;

namespace VideoOS.Mobile.Server.Service.VideoSegmentation
{
    internal abstract class VirtualCameraBase : IControl
    {
        /// <summary>
        /// Middle part of each segment URL, set by subclasses; while it is empty, the URL has an
        /// empty path part.
        /// </summary>
        protected string SegmentTypeAlias = "";
        protected readonly string SegmentedAlias = "Segmented";
        /// <summary>
        /// Serialized in place of segment information when no segment is given.
        /// </summary>
        protected readonly string EmptyJsonPlaylist = "{}";
        protected int me = 20;
        protected List<VirtualSegment> Segments;
        protected VirtualSegment LastSegment;
        protected SegmenterBase _segmenter;
        /// <summary>
        /// True after Initialize and after Stop; Start and Stop check it, so the segmenter is
        /// started or stopped only on a change.
        /// </summary>
        protected bool Stopped;
        protected Item Camera;
        protected Guid CameraId;

        protected abstract SegmenterBase CreateSegmenter(Item camera = null);

        protected VirtualCameraBase(Item camera)
        {
            Initialize(camera);
        }

        public abstract VirtualSegment GetSegment(String name);

        protected virtual void Initialize(Item camera)
        {
            Segments = new List<VirtualSegment>();
            Camera = camera;
            // The camera must not be null, since its FQID is read at once.
            CameraId = camera.FQID.ObjectId;

            _segmenter = CreateSegmenter(camera);
            // The segmenter is created and wired here but is not started until Start.
            _segmenter.OnSegmentReady = OnSegmenterSegmentReady;
            // A segmenter error value is mapped by its text to a SegmentationFaultCode when that
            // text parses; otherwise it is converted with a direct cast.
            _segmenter.OnSegmentationError = error => OnSegmentationError(Enum.TryParse(error.ToString(), out SegmentationFaultCode faultCode) ? faultCode : (SegmentationFaultCode)error);

            Stopped = true;
        }

        // For reporting purposes
        public int SegmentsCount 
        {
            get 
            {
                // Zero until Initialize has created the list.
                if (null == Segments) 
                {
                    return 0;
                }

                return Segments.Count;
            }
        }

        /// <summary>
        /// The segmenter hands on a segment as video data; a null segment tells of a lost camera
        /// connection.
        /// </summary>
        private void OnSegmenterSegmentReady(VideoData segment, VideoOS.Platform.Live.LiveStatusEventArgs liveStatus)
        {
            // Handled as CameraConnLost, which the base error handler does not log.
            if (segment == null)
            {
                OnSegmentationError(SegmentationFaultCode.CameraConnLost);
                return;
            }

            // Example: a segment that ends 2.5 s after it begins gets Duration 2.5 and DurationMs
            // 2500. The file name is built from its begin time plus ".mp4".
            var duration = segment.EndTimeUtc - segment.BeginTimeUtc;
            var virtualSegment = VirtualSegment.Create(segment.Content, new SegmentInformation
            {
                FirstFrameUTC = segment.BeginTimeUtc,
                Duration = duration.TotalSeconds,
                DurationMs = (uint)duration.TotalMilliseconds,
                FileName = segment.BeginTimeUtc.ToMilisecString() + ".mp4",
                ContainsKeyFrame = segment.ContainsKeyFrame
            });
            // The camera's live status travels with the segment.
            virtualSegment.LiveStatusEventArgs = liveStatus;
            OnSegmentReady(virtualSegment);
        }

        protected virtual void OnSegmentReady(VirtualSegment segment)
        {
            // The base keeps every segment until Stop clears the list.
            Segments.Add(segment);
        }

        protected virtual void OnSegmentationError(SegmentationFaultCode faultCode)
        {
            // A lost camera connection is not logged; any other fault is logged at debug level
            // with the camera id.
            if (faultCode != SegmentationFaultCode.CameraConnLost)
            {
                Log.Debug("VirtualCameraBase.CreatePlaylistEventArgs", 
                    string.Format("SEGMENTATION ERROR! CameraId: \"{0}\"; Fault code: \"{1}\"", CameraId, faultCode));
            }
        }

        protected byte[] GetPlaylistAsBinaryContent(string playlistText)
        {
            // Playlist text is sent as UTF-8 bytes.
            return Encoding.UTF8.GetBytes(playlistText.ToCharArray());
        }

        protected virtual void CompleteSegmentInformation(ref SegmentInformation segmentInformation)
        {
            // Example: with SegmentTypeAlias set to A, the URL is Segmented/A/ followed by the
            // camera id, a slash and the file name.
            segmentInformation.Url = string.Format("{0}/{1}/{2}/{3}",
                SegmentedAlias, SegmentTypeAlias, CameraId, segmentInformation.FileName);
            // Also stores the first frame time as the long value produced by TimeConverter.
            segmentInformation.FirstFrameTimestampUTC = TimeConverter.ToLong(segmentInformation.FirstFrameUTC);
        }

        protected virtual IEnumerable<VideoData> GeneratePlaylist(VirtualSegment segment, uint errorCode = 0)
        {
            IEnumerable<VideoData> vd = null;

            try
            {
                // Without a segment, the playlist is "{}" and both times are the current time.
                DateTime firstFrame = DateTime.UtcNow;
                DateTime lastFrame = DateTime.UtcNow;
                String playlist = EmptyJsonPlaylist;

                if (null != segment)
                {
                    // Fills in the URL and timestamp in place before serialization, so the stored
                    // segment keeps them too.
                    CompleteSegmentInformation(ref segment.SegmentInformation);

                    firstFrame = segment.SegmentInformation.FirstFrameUTC;
                    // The end time comes from the duration in seconds, not from DurationMs.
                    lastFrame = segment.SegmentInformation.FirstFrameUTC.AddSeconds(segment.SegmentInformation.Duration);
                    
                    playlist = Json.SerializeObject(segment.SegmentInformation);
                }

                byte[] rawPlaylist = GetPlaylistAsBinaryContent(playlist);

                // The single item holds the JSON and is marked as segmented data, with the
                // server's JSON signature and the caller's errorCode, which defaults to 0.
                vd = new VideoData[]
                {
                    new VideoData
                    {
                        BeginTimeUtc = firstFrame, 
                        EndTimeUtc = lastFrame, 
                        Content = rawPlaylist, 
                        StreamType = VideoParamsHelper.StreamType.Segmented,
                        Segmented = new SegmentedVideoData
                        {
                            DataTypeSignature = SegmentationServer.Instance.JSONSignature,
                            Error = errorCode
                        }
                    }
                };
            }
            catch (Exception e)
            {
                // Any failure yields null instead of a playlist.
                Log.Debug("VirtualCameraBase.GeneratePlaylist", "ERROR generating a playlist. Message: " + e.Message);
                vd = null;
            }

            return vd;
        }

        public virtual void Start()
        {
            if (true == Stopped)
            {
                Stopped = false;
                _segmenter.Start();
            }
        }

        public virtual void Stop()
        {
            if (false == Stopped)
            {
                Stopped = true;
                // Stopping drops all stored segments before the segmenter stops.
                Segments.Clear();
                _segmenter.Stop();
            }
        }
    }
}
