/*
 * Plain holder that bundles a frame with its average size, actual frame rate and recording-pipe
 * flag, storing each constructor argument as given.
 */
using VideoOS.Common.Integration.Media;

namespace VideoOS.Recorder.WebServer
{
    class MediaInfo
    {
        public GenericFrame Frame;
        public ulong AverageFrameSize;
        public double ActualFps;
        public bool RecPipe;

        public MediaInfo(GenericFrame frame, ulong averageFrameSize, double actualFps, bool recPipe)
        {
            Frame = frame;
            AverageFrameSize = averageFrameSize;
            ActualFps = actualFps;
            RecPipe = recPipe;
        }
    }
}
