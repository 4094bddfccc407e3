/*
 * Holds the begin and end timestamps, frame count and byte size of one group of pictures. The
 * constructor and SetInfo write the same four values, so an instance can be refilled in place and
 * reused instead of a new one being allocated.
 */
using System;

namespace VideoOS.Recorder.ObjectModel
{
    internal sealed class GopInfo
    {
        public DateTime BeginTimestamp { get; private set; }
        public DateTime EndTimestamp { get; private set; }
        public int FrameCount { get; private set; }
        public ulong DataSize { get; private set; }

        public GopInfo(DateTime beginTimestamp, DateTime endTimestamp, int frameCount, ulong dataSize)
        {
            BeginTimestamp = beginTimestamp;
            EndTimestamp = endTimestamp;
            FrameCount = frameCount;
            DataSize = dataSize;
        }

        public void SetInfo(DateTime beginTimestamp, DateTime endTimestamp, int frameCount, ulong dataSize)
        {
            BeginTimestamp = beginTimestamp;
            EndTimestamp = endTimestamp;
            FrameCount = frameCount;
            DataSize = dataSize;
        }
    }
}
