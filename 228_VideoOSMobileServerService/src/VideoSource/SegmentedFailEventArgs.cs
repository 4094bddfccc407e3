/*
 * Carries the segmenter error code that a failing segmented source hands to its OnFail callback.
 */
using System;
using VideoOS.Mobile.Server.Service.VideoSegmentation;

namespace VideoOS.Mobile.Server.Service.VideoSource
{
    internal class SegmentedFailEventArgs : EventArgs
    {
        public SegmenterErrorCode ErrorCode { get; set; }
    }
}
