/*
 * Builds video segments from buffered frames. ValidateFrame checks one GbdVideoData and returns a
 * SegmenterErrorCode, CreateSegment turns a frame list into one VideoData, and
 * DisposeBufferedFrames takes a buffer to dispose. The delegates report a ready segment with its
 * live status, or an error code.
 */
using System.Collections.Generic;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.VideoChannel;
using VideoOS.Platform.Live;

namespace VideoOS.Mobile.Server.Service.VideoSegmentation
{
    internal delegate void OnSegmentReady(VideoData segment, LiveStatusEventArgs eventArgs);

    internal delegate void OnSegmentationError(SegmenterErrorCode error);

    internal enum SegmenterErrorCode
    {
        NoError, 
        FailedToStartMF, 
        UnsupportedCodec, 
        FrameContentEmpty, 
        CameraConnLost, 
        HasPrivacyMask, 
        InternalError
    }

    internal interface ISegmenter : IControl
    {
        VideoData CreateSegment(IReadOnlyList<GbdVideoData> listFrames);
        SegmenterErrorCode ValidateFrame(GbdVideoData frame);
        void DisposeBufferedFrames(IReadOnlyList<GbdVideoData> frameBuffer);
    }
}
