using System;
using VideoOS.Platform.Live;

namespace VideoOS.Platform.Util.Pcm
{
    /// <summary>
    /// Tries to solve the problem with an iOS app where the serveral pack packets come in one group and are not properly timestamped/spaced.
    /// </summary>
    public class OverlappingPcmContentCorrectorNext : OverlappingPcmContentCorrector
    {
        public OverlappingPcmContentCorrectorNext(PcmSourceSettings pcmSourceSettings)
            : base(pcmSourceSettings, ActualCorrector)
        {
        }

        /// <summary>
        /// Modify start of next event as well as content
        /// </summary>
        /// <param name="previous">Previous pcm in double-present case</param>
        /// <param name="next">Next pcm in double-present case</param>
        /// <param name="bytesToBeRemoved">Bytes to be removed</param>
        /// <param name="pcmSourceSettings"></param>
        public static void ActualCorrector(LiveSourcePcmContent previous, LiveSourcePcmContent next, int bytesToBeRemoved, IPcmSourceSettings pcmSourceSettings)
        {
            if (previous == null || next == null)
            {
                return;
            }

            next.BeginTime = previous.EndTime;
            int resultByteLength = next.Content.Length - bytesToBeRemoved;

            var newContent = new byte[resultByteLength];
            // Keeps the last resultByteLength bytes, which drops the overlapping bytes from the
            // start. For example, 320 bytes with 160 removed keeps bytes 160–319.
            var addBytes = Math.Min(resultByteLength, next.Content.Length);
            var startIndexSource = next.Content.Length - addBytes;
            var startIndexDest = resultByteLength - addBytes;
            Array.Copy(next.Content, startIndexSource, newContent, startIndexDest, addBytes);

            next.Content = newContent;
        }
    }
}
