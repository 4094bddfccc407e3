using System;
using VideoOS.Platform.Live;

namespace VideoOS.Platform.Util.Pcm
{
    /// <summary>
    /// Tries to solve the problem with an iOS app where the serveral pack packets come in one group and are not properly timestamped/spaced.
    /// </summary>
    public class OverlappingPcmContentCorrectorPrevious : OverlappingPcmContentCorrector
    {
        public OverlappingPcmContentCorrectorPrevious(PcmSourceSettings pcmSourceSettings)
            : base(pcmSourceSettings, ActualCorrector)
        {
        }

        /// <summary>
        /// Trims end of previous event
        /// </summary>
        /// <param name="previous">Previous pcm in double present case</param>
        /// <param name="next">Next pcm in double present case</param>
        /// <param name="bytesToBeRemoved">Bytes to be removed</param>
        /// <param name="pcmSourceSettings"></param>
        public static void ActualCorrector(LiveSourcePcmContent previous, LiveSourcePcmContent next, int bytesToBeRemoved, IPcmSourceSettings pcmSourceSettings)
        {
            if (previous == null || next == null)
            {
                return;
            }
            // The end time is set to the next block's start, and the tail bytes are cut to match.
            // Both assume the overlap lies inside the previous block.
            previous.EndTime = next.BeginTime;
            var resultByteLength = previous.Content.Length - bytesToBeRemoved;

            var newContent = new byte[resultByteLength];
            Array.Copy(previous.Content, newContent, Math.Min(previous.Content.Length, resultByteLength));
            previous.Content = newContent;
        }
    }
}
