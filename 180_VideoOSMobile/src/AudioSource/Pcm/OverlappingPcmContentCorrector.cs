/*
 * Evens out the timeline of consecutive live PCM chunks before they are passed on.
 * OverlappingPcmContentCorrector remembers the end time of the last chunk. A chunk that starts
 * before that time has its overlap converted to a byte count and removed by a pluggable byte-array
 * function. A chunk that starts less than 2 seconds after it is moved back to close the gap, and
 * every chunk is then forwarded through OnCorrectedPcmContent. The Previous, Next and Crossfade
 * subclasses supply that function as static ActualCorrector methods, which the data-list
 * correctors reuse, and the Null variant forwards chunks untouched.
 */
using System;
using VideoOS.Platform.Live;
using VideoOS.Platform.Util;
using VideoOS.Platform.Util.Pcm;
// ReSharper disable UselessBinaryOperation

namespace VideoOS.Mobile.AudioSource.Pcm
{
    public interface IOverlappingPcmContentCorrector
    {
        IPcmSourceSettings PcmSourceSettings { get; }

        void OnPcmContent(LiveSourcePcmContent pcmContent);
        Action<LiveSourcePcmContent> OnCorrectedPcmContent { get; set; }
        LiveSourcePcmContent PopLast();
    }

    public class OverlappingPcmContentCorrector : IOverlappingPcmContentCorrector
    {
        private readonly PcmSourceSettings _pcmSourceSettings;

        public IPcmSourceSettings PcmSourceSettings => _pcmSourceSettings;

        /// <summary>
        /// DateTime.MinValue means no chunk has been seen yet, so the first chunk is forwarded with
        /// no timing change.
        /// </summary>
        private DateTime _previousEndTime = DateTime.MinValue;
        private readonly Func<byte[], int, IPcmSourceSettings, byte[]> _actualCorrector;

        public OverlappingPcmContentCorrector(PcmSourceSettings pcmSourceSettings, Func<byte[], int, IPcmSourceSettings, byte[]> actualCorrector)
        {
            _pcmSourceSettings = pcmSourceSettings;
            _actualCorrector = actualCorrector;
        }

        public void OnPcmContent(LiveSourcePcmContent pcmContent)
        {
            if (pcmContent == null)
            {
                return;
            }

            if (_previousEndTime != DateTime.MinValue)
            {
                // Example: the previous chunk ended at 10.000 s and this one begins at 9.980 s, so
                // the 20 ms overlap is removed and BeginTime becomes 10.000 s. An overlap of any
                // length is corrected here.
                if (_previousEndTime > pcmContent.BeginTime)
                {
                    CallTheCorrector(_previousEndTime, pcmContent, _pcmSourceSettings, _actualCorrector);
                }
                else if (_previousEndTime < pcmContent.BeginTime)
                {
                    // Example: a chunk beginning at 10.050 s after one that ended at 10.000 s is
                    // shifted to start at 10.000 s. A gap of 2 s or more is kept as a real break.
                    if ((pcmContent.BeginTime - _previousEndTime).TotalSeconds < 2)
                    {
                        AdjustNextSampleTime(_previousEndTime, pcmContent);
                    }
                }
            }

            // This is recorded after any adjustment, so the next chunk is compared with this
            // chunk's corrected end. OnCorrectedPcmContent is invoked without a null check, so it
            // must be set before content arrives.
            _previousEndTime = pcmContent.EndTime;
            OnCorrectedPcmContent(pcmContent);
        }

        public static void CallTheCorrector(DateTime previousEndTime, LiveSourcePcmContent pcmContent, IPcmSourceSettings pcmSourceSettings, Func<byte[], int, IPcmSourceSettings, byte[]> corrector)
        {
            if (pcmContent == null || pcmSourceSettings == null || corrector == null)
            {
                return;
            }

            // The overlap is truncated to whole milliseconds and converted using the format's
            // rate, channel count and bytes per sample. BitsPerSample >> 3 divides by 8, so 16
            // bits gives 2 bytes.
            var bytesToRemove = PcmHelper.MillisecondsToBytesCount((int)(previousEndTime - pcmContent.BeginTime).TotalMilliseconds,
                                                                   (int)pcmSourceSettings.SamplingRate,
                                                                   (int)pcmSourceSettings.Channels,
                                                                   (int)pcmSourceSettings.BitsPerSample >> 3);
            pcmContent.Content = corrector(pcmContent.Content, bytesToRemove, pcmSourceSettings);
            // Only the start moves; EndTime is left as it was.
            pcmContent.BeginTime = previousEndTime;
        }

        public static void AdjustNextSampleTime(DateTime previousEndTime, LiveSourcePcmContent next)
        {
            if (DateTime.MinValue == previousEndTime || next == null)
            {
                return;
            }

            // The duration is kept: a chunk from 10.050 s to 10.150 s that is moved to 10.000 s
            // ends at 10.100 s. The content bytes are not touched.
            var duration = next.EndTime - next.BeginTime;
            next.BeginTime = previousEndTime;
            next.EndTime = next.BeginTime + duration;
        }

        public Action<LiveSourcePcmContent> OnCorrectedPcmContent { get; set; }

        public LiveSourcePcmContent PopLast()
        {
            return null;
        }
    }

    /// <summary>
    /// Corrector that truncates the previous audio data samples (default behavior of the current audio correction)
    /// </summary>
    public class OverlappingPcmContentCorrectorPrevious : OverlappingPcmContentCorrector
    {
        public OverlappingPcmContentCorrectorPrevious(PcmSourceSettings pcmSourceSettings) : base(pcmSourceSettings, ActualCorrector)
        {
        }

        /// <summary>
        /// Applies the byte-array overload to a content object in place. The base constructor's
        /// delegate type selects the byte-array overload, not this one.
        /// </summary>
        public static void ActualCorrector(LiveSourcePcmContent next, int bytesToBeRemoved, IPcmSourceSettings pcmSourceSettings)
        {
            if (next == null)
            {
                return;
            }

            next.Content = ActualCorrector(next.Content, bytesToBeRemoved, pcmSourceSettings);
        }

        public static byte[] ActualCorrector(byte[] content, int bytesToBeRemoved, IPcmSourceSettings pcmSourceSettings) // has to return array of size original-bytesToBeRemoved!
        {
            if (content == null)
            {
                return null;
            }

            // Drops the leading bytes of the incoming content, which is the part that overlaps the
            // previous chunk. For 10 bytes with 4 to remove, bytes 4 to 9 become a 6-byte array.
            // When bytesToBeRemoved is zero or more, copyLength is the new length and
            // destinationIndex is 0.
            var newAudioLength = content.Length - bytesToBeRemoved;
            var newAudioContainer = new byte[newAudioLength];

            // Copy the original audio container but without the 'bytesToBeRemoved'-many first bytes
            var copyLength = Math.Min(newAudioLength, content.Length);
            var sourceIndex = content.Length - copyLength;
            var destinationIndex = newAudioLength - copyLength;
            Array.Copy(content, sourceIndex, newAudioContainer, destinationIndex, copyLength);
            return newAudioContainer;
        }
    }

    /// <summary>
    /// Corrector that truncates the next audio data samples (this may result in data arriving late/in conflict with the frame timestamp!)
    /// </summary>
    public class OverlappingPcmContentCorrectorNext : OverlappingPcmContentCorrector
    {
        public OverlappingPcmContentCorrectorNext(PcmSourceSettings pcmSourceSettings) : base(pcmSourceSettings, ActualCorrector)
        {
        }

        public static void ActualCorrector(LiveSourcePcmContent next, int bytesToBeRemoved, IPcmSourceSettings pcmSourceSettings)
        {
            if (next == null)
            {
                return;
            }

            next.Content = ActualCorrector(next.Content, bytesToBeRemoved, pcmSourceSettings);
        }

        public static byte[] ActualCorrector(byte[] content, int bytesToBeRemoved, IPcmSourceSettings pcmSourceSettings) // has to return array of size original-bytesToBeRemoved!
        {
            if (content == null)
            {
                return null;
            }

            // Keeps the leading bytes and drops the trailing ones, so the end of this chunk's
            // audio is lost instead of its start. For 10 bytes with 4 to remove, bytes 0 to 5 are
            // kept.
            var newAudioLength = content.Length - bytesToBeRemoved;
            var newAudioContainer = new byte[newAudioLength];

            // Copy the original audio container but without the 'bytesToBeRemoved'-many last bytes
            Array.Copy(content, newAudioContainer, Math.Min(content.Length, newAudioLength));
            return newAudioContainer;
        }
    }

    public class OverlappingPcmContentCorrectorCrossfade : OverlappingPcmContentCorrector
    {
        public OverlappingPcmContentCorrectorCrossfade(PcmSourceSettings pcmSourceSettings) : base(pcmSourceSettings, ActualCorrector)
        {
        }

        public static void ActualCorrector(LiveSourcePcmContent next, int bytesToBeRemoved, IPcmSourceSettings pcmSourceSettings)
        {
            if (next == null || pcmSourceSettings == null)
            {
                return;
            }

            next.Content = ActualCorrector(next.Content, bytesToBeRemoved, pcmSourceSettings);
        }

        public static byte[] ActualCorrector(byte[] content, int bytesToBeRemoved, IPcmSourceSettings pcmSourceSettings)
        {
            if (content == null || pcmSourceSettings == null)
            {
                return null;
            }

            var bytesPerSample = (int)pcmSourceSettings.BitsPerSample >> 3;
            var shift = 0;
            // Normally the overlap is blended with the same number of bytes right after it, which
            // needs at least twice the overlap. When the overlap is more than half the content,
            // the blend window shrinks to the bytes that will remain and moves to the end. For 12
            // bytes with 8 to remove, bytesToBeRemoved becomes 4 and shift becomes 4, so bytes 4
            // to 7 fade into bytes 8 to 11.
            if (bytesToBeRemoved > content.Length / 2) // edge case
            {
                bytesToBeRemoved = content.Length - bytesToBeRemoved;
                shift = content.Length - bytesToBeRemoved * 2;
            }

            var numberOfSamples = bytesToBeRemoved / bytesPerSample;
            var firstArray = ByteArrayHelper.ByteArrayToIntArray(content, shift, numberOfSamples, bytesPerSample);
            var secondArray = ByteArrayHelper.ByteArrayToIntArray(content, shift + bytesToBeRemoved, numberOfSamples, bytesPerSample);
            Crossfade(firstArray, secondArray, firstArray);
            // Removing shift + bytesToBeRemoved bytes always equals the original count to remove
            // (4 + 4 = 8 in the edge case), and the blended samples then overwrite the start of
            // what is left. Example: 12 bytes of 16-bit audio with 4 to remove blends bytes 0 to 3
            // into bytes 4 to 7 and returns 8 bytes that begin with the blend.
            content = OverlappingPcmContentCorrectorPrevious.ActualCorrector(content, shift + bytesToBeRemoved, pcmSourceSettings);
            ByteArrayHelper.IntArrayToByteArray(firstArray, 0, content, 0, numberOfSamples, bytesPerSample);
            return content;
        }

        public static void Crossfade(int[] first, int[] second, int[] result)
        {
            var size = Math.Min(first.Length, Math.Min(second.Length, result.Length));
            for (var i = 0; i < size; i++)
            {
                // This is a linear fade: with size 4, index 0 is all first, index 2 is the
                // average, and index 3 is one quarter first and three quarters second, truncated
                // by integer division. result may be the same array as first, because each index
                // is read before it is written.
                result[i] = ((size - i) * first[i] + i * second[i]) / size;
            }
        }
    }

    public class OverlappingPcmContentCorrectorNull : IOverlappingPcmContentCorrector
    {
        public OverlappingPcmContentCorrectorNull(PcmSourceSettings pcmSourceSettings)
        {
            PcmSourceSettings = pcmSourceSettings;
        }

        public Action<LiveSourcePcmContent> OnCorrectedPcmContent { get; set; }

        public IPcmSourceSettings PcmSourceSettings { get; private set; }

        public void OnPcmContent(LiveSourcePcmContent pcmContent) // simply forward it
        {
            // No timing state is kept, so overlaps and gaps pass through unchanged.
            OnCorrectedPcmContent(pcmContent);
        }

        public LiveSourcePcmContent PopLast()
        {
            return null;
        }
    }
}
