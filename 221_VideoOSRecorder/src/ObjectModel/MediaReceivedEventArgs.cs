/*
 * Event data for one received frame of a device stream. It carries the frame with its device id
 * and stream hardware id, the average frame size and actual frame rate that go with it, and two
 * flags named LivePipe and RecPipe.
 */
using System;

using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Media;

namespace VideoOS.Recorder.ObjectModel
{
    internal sealed class MediaReceivedEventArgs : EventArgs
    {
        public Guid DeviceId { get; private set; }
        public StreamHwid StreamHwid { get; private set; }
        public GenericFrame Frame { get; private set; }
        public ulong AverageFrameSize { get; private set; }
        public double ActualFps { get; private set; }
        public bool LivePipe { get; private set; }
        public bool RecPipe { get; private set; }

        /// <summary>
        /// Each argument is stored as given, with no checks.
        /// </summary>
        public MediaReceivedEventArgs(Guid deviceId, StreamHwid streamHwid, GenericFrame frame, ulong averageFrameSize, double actualFps, bool livePipe, bool recPipe)
        {
            DeviceId = deviceId;
            StreamHwid = streamHwid;
            Frame = frame;
            AverageFrameSize = averageFrameSize;
            ActualFps = actualFps;
            LivePipe = livePipe;
            RecPipe = recPipe;
        }
    }
}
