using System;
using VideoOS.Platform.Live;

namespace VideoOS.Platform.Util.Pcm
{
    /// <summary>
    /// Tries to solve the problem with an iOS app where the serveral pack packets come in one group and are not properly timestamped/spaced.
    /// </summary>
    public class OverlappingPcmContentCorrectorCrossfade : OverlappingPcmContentCorrector
    {
        public OverlappingPcmContentCorrectorCrossfade(PcmSourceSettings pcmSourceSettings)
            : base(pcmSourceSettings, ActualCorrector)
        {
        }

        /// <summary>
        /// Optional algorithm for correcting to be run after the simple solution
        /// Specialized into Crossfade, linearly fading in the first sample and fading out the second
        /// </summary>
        /// <param name="previous">Event first in section</param>
        /// <param name="next">event second in section</param>
        /// <param name="bytesToBeRemoved">Number of output bytes</param>
        /// <param name="pcmSourceSettings"></param>

        public static void ActualCorrector(LiveSourcePcmContent previous, LiveSourcePcmContent next, int bytesToBeRemoved, IPcmSourceSettings pcmSourceSettings)
        {
            if (previous == null || next == null || pcmSourceSettings == null)
            {
                return;
            }
            // Converts bytes to whole samples. For example, 16 bits gives 2 bytes per sample, so a
            // 160-byte overlap is 80 samples. Channels are not separated.
            var wordsize = ((int)pcmSourceSettings.BitsPerSample) >> 3;
            var numberOfWords = bytesToBeRemoved / wordsize;
            // The crossfade window is the tail of the previous block and the head of the next one.
            var previousStart = previous.Content.Length - bytesToBeRemoved;
            var previousData = ByteArrayHelper.ByteArrayToIntArray(previous.Content, previousStart, numberOfWords, wordsize);
            var nextData = ByteArrayHelper.ByteArrayToIntArray(next.Content, 0, numberOfWords, wordsize);

            Crossfade(previousData, nextData, previousData);
            // The tail must be read before this call, because it truncates the previous content.
            OverlappingPcmContentCorrectorPrevious.ActualCorrector(previous, next, bytesToBeRemoved, pcmSourceSettings);
            // The mixed samples overwrite the head of the next block. The overlap is heard once,
            // inside the next block.
            ByteArrayHelper.IntArrayToByteArray(previousData, 0, next.Content, 0, numberOfWords, wordsize);
            // Two things to do
            // Replace next content with these values
            // cut of from end of previous content to make place for new content
        }

        /// <summary>
        /// Overlap, fade in one, fade out one
        /// </summary>
        /// <param name="first">Dissolvent</param>
        /// <param name="second">Imprint</param>
        /// <param name="result"></param>
        public static void Crossfade(int[] first, int[] second, int[] result)
        {
            var size = Math.Min(first.Length, Math.Min(second.Length, result.Length));
            for (int i = 0; i < size; ++i)
            {
                // The weight moves linearly from the first array to the second. For example, with
                // size 4 at i=1 the result is (3·first + 1·second) / 4. The product can overflow
                // for large 32-bit samples.
                result[i] = ((size - i) * first[i] + i * second[i]) / size;
            }
        }
    }
}
