using System;
using VideoOS.Mobile.Portable.Common;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    /// <summary>
    /// Helper class providing enums and descriptions for StreamParams
    /// </summary>
    public class StreamParamsHelper
    {
        /// <summary>
        /// Specifies valid members of StreamParams. 
        /// 
        /// Empty - all parameters are optional.
        /// Mandatory - ItemId for example.
        /// Possible - Gives a list of possible parameters that can be passed.
        /// CreateController... and GetThumbnail... - specifies what parameters can be assigned to create video controller and get thumbnail.
        /// </summary>
        public enum StreamParamMask : uint
        {
            /// <summary>
            /// None of parameters are set
            /// </summary>
            Nothing = 0,

            /// <summary>
            /// camera id, possible as input and required in output
            /// </summary>
            [Description("ItemId")]
            ItemId = 0x0001,

            /// <summary>
            /// Compression in %, 0 - full quality, 100% is to high... as input 
            /// </summary>
            [Description("ComprLvl")]
            ComprLvl = 0x02,

            /// <summary>
            /// Stream id of the current stream assigned to video channel. Must be used with ControllerId. As a VideoId changes on each restart of Jpeg decoding.
            /// This id is read across sessions. Stream id is required in any stream output and input (including Change Stream command).
            /// Relationship between converter ID and stream ID for pure JPEG is 1-to-1, later might be n-to-n. 
            /// </summary>
            [Description("StreamId")]
            StreamID = 0x04,

            /// <summary>
            /// Stream data type: video; audio; subtitle;
            /// </summary>
            [Description("StreamDataType")]
            StreamDataType = 0x08,

            /// <summary>
            /// Requires some stream headers as output, and defines level of the stream headers, assigned by server.
            /// </summary>
            [Description("StreamHeaders")]
            StreamHeaders = 0x10,

            /// <summary>
            /// Signal Type:. Assigned by a server as a response for RequestStreamIn command. 
            /// </summary>
            [Description("SignalType")]
            SignalType = 0x20,

            /// <summary>
            /// Method Type:. Required for RequestStreamIn command - to specify direction of the streaming. 
            /// </summary>
            [Description("MethodType")]
            MethodType = 0x40,

            /// <summary>
            /// Stream Type:  Possible as input and required as output.
            /// </summary>
            [Description("StreamType")]
            StreamType = 0x0080,

            /// <summary>
            /// Byte Order LE or Network coded;
            /// </summary>
            [Description("ByteOrder")]
            ByteOrder = 0x0100,

            /// <summary>
            /// If connection should be closed on error inside the server.
            /// </summary>
            [Description("CloseConnectionOnError")]
            CloseConnectionOnError = 0x0200,
            /// <summary>
            /// Last stream parameter
            /// </summary>
            Last = 0x0200,

            /// <summary>
            /// mask of all stream params
            /// </summary>
            All = (Last << 1) - 1,

            /// <summary>
            /// mandatory parameters for RequestStreamIn Command
            /// </summary>
            RequestStreamMandatory = SignalType,

            /// <summary>
            /// possible parameters for RequestStreamIn Command
            /// </summary>
            RequestStreamInMandatory = SignalType,

            /// <summary>
            /// mandatory parameters for RequestStreamOut Command
            /// </summary>
            RequestStreamOutMandatory = ItemId | SignalType | MethodType,

            /// <summary>
            /// mandatory parameters for RequestStreamOut Command. This mask have to be assigned via StreamType.Native
            /// </summary>
            RequestStreamOutNativeMandatory = ItemId | SignalType | MethodType,

            /// <summary>
            /// possible parameters for RequestStreamOut Command. Used via native method to identify which control parameters can be applied when request is initiated.
            /// </summary>
            RequestStreamOutCommonPossible = StreamDataType | StreamHeaders | StreamType | ByteOrder | CloseConnectionOnError,

            /// <summary>
            /// mandatory parameters for CreateController Command
            /// </summary>
            CreateControllerMandatory = MethodType,

            /// <summary>
            /// mandatory parameters for GetThumbnail Command
            /// </summary>
            GetThumnailMandatory = ItemId,
        }

        /// <summary>
        /// Specifies valid members of StreamParams. 
        /// 
        /// Empty - all parameters are optional.
        /// Mandatory - ItemId for example.
        /// Possible - Gives a list of possible parameters that can be passed.
        /// </summary>
        [Flags]
        public enum StreamIdUsed
        {
            /// <summary>
            /// VideoId is used as a handle for the controller
            /// </summary>
            VideoId = 0x01,
            /// <summary>
            /// StreamId is used as a handle for the controller
            /// </summary>
            StreamId = 0x02,
            /// <summary>
            /// Both VideoId and StreamId can be used as a handle for the controller
            /// </summary>
            Both = 0x03,
        }

        /// <summary>
        /// Describes type of the supplied stream, used for ControlRequest
        /// </summary>
        public enum StreamType : UInt32
        {
            /// <summary>
            /// Unknown stream type
            /// </summary>
            [Description("Unknown")]
            Unknown = 0x00,

            /// <summary>
            /// Transcoded (JPEG) video coming from an IP stream source.
            /// </summary>
            [Description("Transcoded")]
            Transcoded = 0x01,

            /// <summary>
            /// new Fragmented MP4 Stream type
            /// </summary>
            [Description("FragmentedMP4")]
            FragmentedMP4 = 0x02,

            /// <summary>
            /// Video stream
            /// </summary>
            [Description("Video")]
            Video = 0x03,

            /// <summary>
            /// Audio stream
            /// </summary>
            [Description("Audio")]
            Audio = 0x04,

            /// <summary>
            /// Raw (native) frames of the source
            /// </summary>
            [Description("Raw")]
            Raw = 0x05,

            /// <summary>
            /// Segmented (playlist) video
            /// </summary>
            [Description("Segmented")]
            Segmented = 0x06,

            /// <summary>
            /// Direct streaming over HTTP
            /// </summary>
            [Description("Http")]
            Http = 0x07,

            /// <summary>
            /// Transcoded streaming over HTTPS
            /// </summary>
            [Description("HTTPS")]
            HTTPS = 0x08,

            /// <summary>
            /// Binary streaming over TCP
            /// </summary>
            [Description("Tcp")]
            Tcp = 0x09,

            /// <summary>
            /// Main stream of the camera
            /// </summary>
            [Description("Main")]
            Main = 0x0A,

            /// <summary>
            /// Stream newly set up for the request
            /// </summary>
            [Description("New")]
            New = 0x0B,

            /// <summary>
            /// H.264/H.265 frames of the source
            /// </summary>
            [Description("SourceH26X")]
            SourceH26X = 0x0C,
        }
        /// <summary>
        /// Describes byte ordering, used for ControlRequest
        /// </summary>
        public enum ByteOrder : uint
        {
            /// <summary>
            /// Unset ordering
            /// </summary>
            [Description("Unknown")]
            Unknown = 0x00,

            /// <summary>
            /// Little endian byte order
            /// </summary>
            [Description("LittleEndian")]
            LittleEndian = 0x1,

            /// <summary>
            /// So called network byte order
            /// </summary>
            [Description("Network")]
            MostSignificantByteFirst = 0x02,
        }

        /// <summary>
        /// Describes method of requesting stream, used for ControlRequest
        /// </summary>
        public enum MethodType : uint
        {
            /// <summary>
            /// Unset method
            /// </summary>
            [Description("Unknown")]
            Unknown = 0x00,

            /// <summary>
            /// Server pushes frames to client
            /// </summary>
            [Description("Push")]
            Push = 0x1,

            /// <summary>
            /// Client pulls video frames
            /// </summary>
            [Description("Pull")]
            Pull = 0x02,

            /// <summary>
            /// A single frame
            /// </summary>
            [Description("Snapshot")]
            Snapshot = 0x03,

            /// <summary>
            /// Frames fetched by HTTP GET
            /// </summary>
            [Description("Get")]
            Get = 0x04,

            /// <summary>
            /// Client polls for frames
            /// </summary>
            [Description("Polling")]
            Polling = 0x05,
        }

        /// <summary>
        /// Describes kind of the signal, used for ControlRequest
        /// </summary>
        public enum SignalType : uint
        {
            /// <summary>
            /// Unset signal
            /// </summary>
            [Description("Unknown")]
            Unknown = 0x00,

            /// <summary>
            /// Live signal
            /// </summary>
            [Description("Live")]
            Live = 0x01,

            /// <summary>
            /// Recorded signal
            /// </summary>
            [Description("Playback")]
            Playback = 0x02,

            /// <summary>
            /// Signal sent to the server
            /// </summary>
            [Description("Upload")]
            Upload = 0x03,

            /// <summary>
            /// Video signal
            /// </summary>
            [Description("Video")]
            Video = 0x04,

            /// <summary>
            /// Audio signal from the server
            /// </summary>
            [Description("Audio")]
            Audio = 0x05,

            /// <summary>
            /// Audio signal to the server
            /// </summary>
            [Description("AudioIn")]
            AudioIn = 0x06,

            /// <summary>
            /// Metadata signal
            /// </summary>
            [Description("Metadata")]
            Metadata = 0x07,
        }

        /// <summary>
        /// Describes StreamHeaders, used for ControlRequest
        /// </summary>
        public enum StreamHeaders : uint
        {
            /// <summary>
            /// Unset headers
            /// </summary>
            [Description("Unknown")]
            Unknown = 0x00,

            /// <summary>
            /// Returns all the header information
            /// </summary>
            [Description("AllPresent")]
            AllPresent = 0x1,

            /// <summary>
            /// No headers are returned.
            /// </summary>
            [Description("NoHeaders")]
            NoHeaders = 0x02,
        }

        /// <summary>
        /// Describes type of stream data to aquire, used for ControlRequest
        /// </summary>
        public enum StreamDataType : uint
        {
            /// <summary>
            /// Unset data type
            /// </summary>
            [Description("Unknown")]
            Unknown = 0x00,
            /// <summary>
            /// Request video stream
            /// </summary>
            [Description("Video")]
            Video = 0x01,

            /// <summary>
            /// Request audio stream
            /// </summary>
            [Description("Audio")]
            Audio = 0x02,

            /// <summary>
            /// Request meta data stream
            /// </summary>
            [Description("MetaData")]
            MetaData = 0x03,

            /// <summary>
            /// Original data of the source
            /// </summary>
            [Description("Original")]
            Original = 0x04,

            /// <summary>
            /// Original data where the client can play it, else transcoded
            /// </summary>
            [Description("Smart")]
            Smart = 0x05,

            /// <summary>
            /// Transcoded data
            /// </summary>
            [Description("Transcoded")]
            Transcoded = 0x06,

            /// <summary>
            /// JPEG frames
            /// </summary>
            [Description("Jpeg")]
            Jpeg = 0x07,

            /// <summary>
            /// Fragmented MP4 data
            /// </summary>
            [Description("Mp4")]
            Mp4 = 0x08,
        }

        /// <summary>
        /// Describes Audio Encoding, used for audio streams.
        /// </summary>
        public enum AudioEncoding : uint
        {
            /// <summary>
            /// Unset Audio Encoding, not all records in the stream will have Pcm records.
            /// </summary>
            [Description("Unknown")]
            Unknown = 0x00,

            /// <summary>
            /// Audio Encoding Pcm and Alaw supported
            /// </summary>
            [Description("Pcm")]
            Pcm = 0x01,

            /// <summary>
            /// Audio Encoding Mp3 - not supported in this release.
            /// </summary>
            [Description("Mp3")]
            Mp3 = 0x02,
        }

        /// <summary>
        /// Specifies what audio parameters are requested from audio handler, used for ControlRequest
        /// </summary>
        public enum AudioParamMask : uint
        {
            /// <summary>
            /// Audio encoding of the stream
            /// </summary>
            [Description("AudioEncoding")]
            AudioEncoding = 0x20000000,

            /// <summary>
            /// Audio sampling rate
            /// </summary>
            [Description("AudioSamplingRate")]
            AudioSamplingRate = 0x40000000,

            /// <summary>
            /// Number of audio channels
            /// </summary>
            [Description("AudioChannelsNumber")]
            AudioChannelsNumber = 0x80000000,

            /// <summary>
            /// Bits per audio sample
            /// </summary>
            [Description("AudioBitsPerSample")]
            AudioBitsPerSample = 0x00,

            /// <summary>
            /// all possible audio parameters
            /// </summary>
            All = AudioEncoding | AudioSamplingRate | AudioChannelsNumber | AudioBitsPerSample | (uint)StreamParamMask.All,

            /// <summary>
            /// Mandatory parameters for audio RequestStreamOut command
            /// </summary>
            RequestAudioStreamOutMandatory = AudioEncoding | (uint)StreamParamMask.RequestStreamOutMandatory,

            /// <summary>
            /// Mandatory parameters for audio RequestStreamIn command
            /// </summary>
            RequestAudioStreamInMandatory = AudioEncoding | AudioSamplingRate | AudioChannelsNumber | AudioBitsPerSample | (uint)StreamParamMask.ItemId,
        }

        /// <summary>
        /// Specifies what video changes are requested from video handler (mostly JPEG), used for ControlRequest
        /// </summary>
        public enum VideoParamMask : uint
        {
            /// <summary>
            /// Supply width of a requested picture in pixels
            /// </summary>
            [Description("DestWidth")]
            DstWidth = 0x0000000400,

            /// <summary>
            /// Supply height of a requested picture in pixels
            /// </summary>
            [Description("DestHeight")]
            DstHeight = 0x0000000800,

            /// <summary>
            /// Frames per second required
            /// </summary>
            [Description("Fps")]
            FPS = 0x0000001000,

            /// <summary>
            /// Crop the source image from left side
            /// </summary>
            [Description("SrcLeft")]
            SrcLeft = 0x0000002000,

            /// <summary>
            /// Crop the source image from top side
            /// </summary>
            [Description("SrcTop")]
            SrcTop = 0x0000004000,

            /// <summary>
            /// Crop the source image from right side
            /// </summary>
            [Description("SrcRight")]
            SrcRight = 0x0000008000,

            /// <summary>
            /// Crop the source image from bottom side
            /// </summary>
            [Description("SrcBottom")]
            SrcBottom = 0x00000010000,

            /// <summary>
            /// If source have different horizontal step between pixels
            /// </summary>
            [Description("SrcStrideX")]
            SrcStrideX = 0x00000020000,

            /// <summary>
            /// If source uses custom length of the scan-line, otherwise it's deduced from other parameters
            /// </summary>
            [Description("SrcStrideY")]
            SrcStrideY = 0x00000040000,

            /// <summary>
            /// Hardware id of resampling, if used (passthrough)
            /// </summary>
            [Description("ResamplingTag")]
            ResamplingTag = 0x00000080000,

            /// <summary>
            /// Only key frames will be streamed
            /// </summary>
            [Description("KeyFramesOnly")]
            KeyFramesOnly = 0x000000100000,

            /// <summary>
            /// start and end time will be supplied in the responses, that can be used for VS
            /// Used for video that is sent on schedule or in adaptive mode (save bandwidth)
            /// </summary>
            [Description("RequestPrevNextSyncTime")]
            RequestPrevNextSyncTime = 0x000000200000,

            /// <summary>
            /// Applies to playback and motion detection streaming
            /// </summary>
            [Description("RequestMotionAndSequenceId")]
            RequestMotionAndSequenceId = 0x00000000400000,

            /// <summary>
            /// Applies to playback, digital sign is supplied, so that media cen be verified later
            /// </summary>
            [Description("RequestSignatures")]
            RequestSignatures = 0x00000000800000,

            /// <summary>
            /// Applies to playback, size of the media is reported along with other data. Should not be active in release
            /// </summary>
            [Description("RequestSize")]
            RequestSize = 0x000000001000000,

            /// <summary>
            /// Currently supplied video can not be passed through and needs downsampling
            /// </summary>
            [Description("RequiresDownsampling")]
            RequiresDownsampling = 0x0000004000000,

            /// <summary>
            /// Applies to most recent controller which is being closed when this request is made.
            /// </summary>
            [Description("CloseOldControllers")]
            CloseOldControllers = 0x000008000000,

            /// <summary>
            /// If FragmentedMP4 , this controls the duration of each fragment. Default is 1 sec. Minimum is 100 ms.
            /// </summary>
            [Description("FragmentDurationMs")]
            FragmentDurationMs = 0x000010000000,
            /// <summary>
            /// Last only names the highest bit. All is written out by hand and is not derived from
            /// Last, so a new flag must be added to All as well. 0x1DFFFFFF covers bits 0x1 through
            /// 0x01000000 plus 0x04000000, 0x08000000 and 0x10000000, and leaves 0x02000000 clear.
            /// The low bits 0x001 to 0x3FF are shared with StreamParamMask (whose All is (0x200
            /// &lt;&lt; 1) - 1 = 0x3FF), so the video bits begin at 0x400 to avoid a clash. The
            /// combined masks below mix both sets. For example, TranscodedMandatory = 0x400 | 0x800
            /// | 0x1000 | ComprLvl 0x02 = 0x1C02. AudioParamMask uses 0x20000000 and above, which
            /// stay clear of every bit here.
            /// </summary>
            Last = FragmentDurationMs,

            /// <summary>
            /// all possible video parameters
            /// </summary>
            All = 0x1DFFFFFF,

            /// <summary>
            /// Combined set of the possible video crop parameters
            /// </summary>
            SrcRect = SrcLeft | SrcTop | SrcRight | SrcBottom,

            /// <summary>
            /// Combined set of the possible video custom stride parameters
            /// </summary>
            SrcStrides = SrcStrideX | SrcStrideY,

            /// <summary>
            /// Group of parameters that could be applied to change the source
            /// </summary>
            SrcAll = SrcRect | SrcStrides,

            /// <summary>
            /// Video input parameters, that will trigger video downsampling, and can not be switched during streaming. 
            /// </summary>
            Resampling = ResamplingTag,

            /// <summary>
            /// Custom stride parameters on the destination image requested from jpeg decoding
            /// </summary>
            DstStrides = DstHeight | DstWidth,

            /// <summary>
            /// Combined group of parameters that could be applied to change the destination
            /// </summary>
            DstAll = DstStrides,

            /// <summary>
            /// Mandatory input paramters for transcoded RequestStream command
            /// </summary>
            TranscodedMandatory = DstStrides | FPS | (uint)StreamParamMask.ComprLvl,

            /// <summary>
            /// Mandatory input paramters for transcoded RequestStreamOut command on native handler
            /// </summary>
            RequestStreamOutTranscodedMandatory = (uint)StreamParamMask.RequestStreamOutMandatory | TranscodedMandatory,

            /// <summary>
            ///Mandatory parameters for ChangeStream command
            /// </summary>
            ChangeStreamMandatory = (uint)StreamParamMask.StreamID,

            /// <summary>
            /// Requesting possible input arguments for native controller
            /// </summary>
            RequestStreamOutNativePossible = (uint)StreamParamMask.RequestStreamOutNativeMandatory | (uint)StreamParamMask.RequestStreamOutCommonPossible | RequestPrevNextSyncTime | RequestMotionAndSequenceId | RequestSignatures | RequestSize,

            /// <summary>
            /// Requesting possible input arguments for transcoded RequestStream command
            /// </summary>
            TranscodedPossible = DstStrides | SrcRect | KeyFramesOnly | RequestSize | RequiresDownsampling,

            /// <summary>
            /// Requesting possible input arguments for transcoded RequestStreamOut command
            /// </summary>
            RequestStreamOutTranscodedPossible = (uint)StreamParamMask.RequestStreamOutCommonPossible | RequestStreamOutTranscodedMandatory | Resampling | TranscodedPossible,

            /// <summary>
            /// Requesting possible input arguments for fragmenteded mp4 command
            /// </summary>
            FragmentedPossible = FragmentDurationMs,

            /// <summary>
            /// Requesting possible input arguments for fragmenteded mp4 command
            /// </summary>
            RequestStreamOutFragmentedPossible = (uint)StreamParamMask.RequestStreamOutCommonPossible | (uint)StreamParamMask.RequestStreamOutMandatory | FragmentedPossible,

            /// <summary>
            ///Possible parameters As input for RequestStream command
            /// </summary>
            RequestStreamPossible = RequestStreamOutTranscodedPossible | RequestStreamOutNativePossible | RequestStreamOutFragmentedPossible,

            /// <summary>
            /// Possible parameters for CreateController command
            /// </summary>
            CreateControllerPossible = CloseOldControllers | (uint)StreamParamMask.MethodType | (uint)StreamParamMask.ByteOrder,

            /// <summary>
            /// Possible parameters for ChangeStream command
            /// </summary>
            ChangeStreamPosible = ChangeStreamMandatory | TranscodedMandatory | TranscodedPossible | FragmentedPossible,

            /// <summary>
            /// Possible parameters for GetThumbnail command
            /// </summary>
            GetThumnailPossible = DstStrides | (uint)StreamParamMask.ComprLvl | (uint)StreamParamMask.GetThumnailMandatory
        }
    }
}
