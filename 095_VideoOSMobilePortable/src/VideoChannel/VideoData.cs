using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.Utilities.Rects;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.Portable.VideoChannel
{
    /// <summary>
    /// VideoData class conainst video info
    /// </summary>
    public class VideoData : VideoDataRaw, IVideoData
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public VideoData()
        {
        }

        /// <summary>
        /// Gets or sets the transcoded Video Data object
        /// </summary>
        public TranscodedVideoData Transcoded { get; set; }

        /// <summary>
        /// Gets or sets the raw playback Video Data object
        /// </summary>
        public RawPlaybackVideoData RawPlayback { get; set; }

        ///<summary>
        /// Get or set the video synchronization data
        /// </summary>
        public RawPlaybackSyncData RawSyncData { get; set; }

        public SegmentedVideoData Segmented { get; set; }

        ///<summary>
        /// Get picture height
        /// </summary>
        public int SourceHeight { get; set; }

        ///<summary>
        /// Get picture width
        /// </summary>
        public int SourceWidth { get; set; }

        /// <summary>
        /// Contains keyframe
        /// </summary>
        public bool ContainsKeyFrame { get; set; }
    }

    /// <summary>
    /// TranscodedVideoData class contains information about video
    /// </summary>
    public class TranscodedVideoData
    {
        ///<summary>
        /// Get or set Video height
        /// </summary>
        public int Height { get; set; }

        ///<summary>
        /// Get or set Video width
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [cropping defined].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [cropping defined]; otherwise, <c>false</c>.
        /// </value>
        public bool CroppingDefined { get; set; }

        /// <summary>
        /// Gets or sets the cropping rectangle.
        /// </summary>
        /// <value>
        /// The cropping rectangle.
        /// </value>
        public FloatRectExt CroppingRectangle { get; set; }
        
        ///<summary>
        /// Get or set resampling quality tag
        /// </summary>
        public int ResamplingTag { get; set; }

        ///<summary>
        /// Decoding hardware tag X|(HW A/INTEL)
        /// </summary>
        public string HardwareDecodingStatus { get; set; }

        /// <summary>
        /// Optional trancoder-specific custom object that may be used to decoding the data.
        /// </summary>
        public object CustomData { get; set; }
    }

    /// <summary>
    /// RawVideoData contains information about raw video data
    /// </summary>
    public class RawVideoData
    {
        /// <summary>
        /// PrivacyMask used for face blurring
        /// </summary>
        public string PrivacyMask;
        /// <summary>
        /// Keeps the RawData type (VidOS or BVV format)
        /// </summary>
        public RawDataType RawDataType;
        /// <summary>
        /// Active profile for H264 stream. Used to controll decoder.
        /// </summary>
        public uint Profile;
        /// <summary>
        /// Active level for H264 stream. Used to controll decoder.
        /// </summary>
        public uint Level;
        /// <summary>
        /// Active constrains for H264 stream. Used to put control decoder
        /// </summary>
        public ulong Constrains;
        /// <summary>
        /// H264 primary frame compatibility requirements
        /// </summary>
        public uint Compatibility;
        /// <summary>
        /// Frames count that are included into the packet.
        /// </summary>
        public uint FramesCount;
    }
}
