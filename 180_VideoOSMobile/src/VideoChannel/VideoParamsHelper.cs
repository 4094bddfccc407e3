/*
 * Defines the bit set that names every video stream parameter, along with the enumerations for
 * method, signal, byte order and stream type. Single bits carry Description texts, and composite
 * members group them into the sets that each kind of request must or may contain, against which a
 * parameter mask can be tested.
 */
using System;
using System.ComponentModel;
using VideoOS.Mobile.Enums;
using VideoOS.Mobile.MetaChannel;
using VideoOS.Mobile.Utilities;

namespace VideoOS.Mobile.VideoChannel
{
    public class VideoParamsHelper
    {
        /// <summary>
        /// Bits 0 to 25, one per parameter. Several Description texts differ from their member
        /// names: DstWidth is "DestWidth", DstHeight is "DestHeight", FPS is "Fps" and VideoID is
        /// "VideoId".
        /// </summary>
        public enum ParamMask : UInt32
        {
            Nothing = 0x0,
            [Description("CameraId")]
            CameraId = 1,
            [Description("DestWidth")]
            DstWidth = 1 << 1,
            [Description("DestHeight")]
            DstHeight = 1 << 2,
            [Description("Fps")]
            FPS = 1 << 3,
            [Description("ComprLvl")]
            ComprLvl = 1 << 4,
            [Description("VideoId")]
            VideoID = 1 << 5,

            [Description("SrcLeft")]
            SrcLeft = 1 << 6,
            [Description("SrcTop")]
            SrcTop = 1 << 7,
            [Description("SrcRight")]
            SrcRight = 1 << 8,
            [Description("SrcBottom")]
            SrcBottom = 1 << 9,
            [Description("SrcStrideX")]
            SrcStrideX = 1 << 10,
            [Description("SrcStrideY")]
            SrcStrideY = 1 << 11,
            [Description("ResamplingTag")]
            ResamplingTag = 1 << 12,
            /// <summary>
            /// Three reserved bits that no composite in this enum includes.
            /// </summary>
            [Description("Reserved0")]
            Reserved0 = 1 << 13,
            [Description("Reserved1")]
            Reserved1 = 1 << 14,
            [Description("Reserved2")]
            Reserved2 = 1 << 15,
            [Description("SignalType")]
            SignalType = 1 << 16,
            [Description("MethodType")]
            MethodType = 1 << 17,
            [Description("KeyFramesOnly")]
            KeyFramesOnly = 1 << 18,
            [Description("StreamType")]
            StreamType = 1 << 19,
            [Description("ByteOrder")]
            ByteOrder = 1 << 20,
            [Description("TimeRestrictionStart")]
            TimeRestrictionStart = 1 << 21,
            [Description("TimeRestrictionEnd")]
            TimeRestrictionEnd = 1 << 22,
            [Description("RequestPrevNextSyncTime")]
            RequestPrevNextSyncTime = 1 << 23,
            [Description("RequestMotionAndSequenceId")]
            RequestMotionAndSequenceId = 1 << 24,
            [Description("RequestSignatures")]
            RequestSignatures = 1 << 25,
            /// <summary>
            /// Worked values: SrcRect is 64|128|256|512 = 960, SrcStrides is 1024|2048 = 3072, and
            /// SrcAll is 4032.
            /// </summary>
            SrcRect = SrcLeft | SrcTop | SrcRight | SrcBottom,
            SrcStrides = SrcStrideX | SrcStrideY,
            SrcAll = SrcRect | SrcStrides,
            Resampling = ResamplingTag,

            DstStrides = DstWidth | DstHeight,
            DstAll = DstStrides,

            RequestStreamMandatory = SignalType,
            RequestStreamInMandatory = RequestStreamMandatory,
            /// <summary>
            /// Outgoing and outgoing native requests share the same mandatory set,
            /// SignalType|MethodType|CameraId = 65536 + 131072 + 1 = 196609. The transcoded set
            /// adds DstStrides (6), FPS (8) and ComprLvl (16), giving 196639.
            /// </summary>
            RequestStreamOutMandatory = RequestStreamMandatory | MethodType | CameraId,
            RequestStreamOutNativeMandatory = RequestStreamMandatory | MethodType | CameraId,
            RequestStreamOutTranscodedMandatory = RequestStreamMandatory | MethodType | CameraId | DstStrides | FPS | ComprLvl,
            TranscodedMandatory = DstStrides | FPS | ComprLvl,
            RequestStreamOutCommonPossible = StreamType | ByteOrder | TimeRestrictionStart | TimeRestrictionEnd,
            RequestStreamOutNativePossible = RequestStreamOutCommonPossible | RequestPrevNextSyncTime | RequestMotionAndSequenceId | RequestSignatures | RequestStreamOutNativeMandatory,
            RequestStreamOutTranscodedPossible = RequestStreamOutCommonPossible | KeyFramesOnly | RequestStreamOutTranscodedMandatory | SrcRect,
            TranscodedPossible = KeyFramesOnly | SrcRect | DstStrides,

            /// <summary>
            /// A request may carry any bit allowed for either the native or the transcoded case.
            /// </summary>
            RequestStreamPossible = RequestStreamOutNativePossible | RequestStreamOutTranscodedPossible,

            ChangeStreamMandatory = VideoID,
            ChangeStreamPosible = ChangeStreamMandatory | KeyFramesOnly | SrcRect | DstStrides | FPS | ComprLvl,

            GetThumnailMandatory = CameraId | DstWidth | DstHeight | ComprLvl,

            /// <summary>
            /// All adds only VideoID to the request sets, so SrcStrideX, SrcStrideY, ResamplingTag
            /// and the reserved bits fall outside it.
            /// </summary>
            All = RequestStreamPossible | VideoID,

        }
        public enum MethodType : UInt32
        {
            [Description("Unknown")]
            Unknown = 0,
            [Description("Push")]
            Push = 1,
            [Description("Pull")]
            Pull = 2,
        }
        public enum SignalType : UInt32
        {
            [Description("Unknown")]
            Unknown = 0,
            [Description("Live")]
            Live = 1,
            [Description("Playback")]
            Playback = 2,
            [Description("Upload")]
            Upload = 3,
        }
        /// <summary>
        /// ByteOrder and StreamType give no explicit values, so their members are 0, 1 and 2 in
        /// declaration order.
        /// </summary>
        public enum ByteOrder : UInt32
        {
            [Description("Unknown")]
            Unknown,
            [Description("LittleEndian")]
            LittleEndian,
            [Description("Network")]
            Network,
        }
        public enum StreamType : UInt32
        {
            [Description("Unknown")]
            Unknown,
            [Description("Transcoded")]
            Transcoded,
            [Description("Native")]
            Native,
        }
    }
}
