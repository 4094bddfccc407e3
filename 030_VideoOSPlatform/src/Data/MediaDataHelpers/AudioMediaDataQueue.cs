/*
 * Turns a stream of raw PCM chunks into timed MediaData, measuring time from byte counts and the
 * audio format rather than from each chunk's own timestamp. Producers call the inherited OnData,
 * where the size-based GetTimeSpan override decides when the queue has grown past MaxBufferSize.
 * GetMediaData drains every queued chunk under the shared lock, joins them into one PCM buffer and
 * stamps it with LastSentDateTime. It then advances LastSentDateTime by the buffer's duration, so
 * consecutive results follow each other without gaps. The constructor calls Reset to empty the
 * queue and start that clock at the current UTC time.
 */
using System;
using System.Linq;
using VideoOS.Platform.Util.Pcm;

namespace VideoOS.Platform.Data.MediaDataHelpers
{
    /// <summary>
    /// Class splitting continuous media data recording on separate media data queues using maximum buffer size.
    /// </summary>
    public class AudioMediaDataQueue : MediaDataQueue
    {
        /// <summary>
        /// Constructor creating pcm queue with specific data properties.
        /// </summary>
        /// <param name="sampleRate">PCM data sample rate, for example: 8000 samples per second.</param>
        /// <param name="bitsPerSample">PCM data sample size, for example: 16 bits per sample.</param>
        /// <param name="channelsCount">PCM data number of channels, for example: 1 for mono, 2 for stereo.</param>
        /// <remarks>
        /// PCM data size = sampleRate * bitsPerSample * channelsCount.
        /// </remarks>
        public AudioMediaDataQueue(uint sampleRate, uint bitsPerSample, uint channelsCount)
        {
            SampleRate = sampleRate;
            BitsPerSample = bitsPerSample;
            ChannelsCount = channelsCount;
            Reset();
        }

        /// <summary>
        /// Constructor creating pcm queue with PCM data properties set to 8kHz, 16-bit, mono audio format.
        /// </summary>
        public AudioMediaDataQueue() : this(8000, 16, 1)
        {
        }

        /// <summary>
        /// PCM data sample rate.
        /// </summary>
        public uint SampleRate { get; private set; }
        
        /// <summary>
        /// PCM data sample size.
        /// </summary>
        public uint BitsPerSample { get; private set; }
        
        /// <summary>
        /// PCM data number of channels.
        /// </summary>
        public uint ChannelsCount { get; private set; }

        private TimeSpan TimeSpanFromDataSize(int dataSize)
        {
            // Bits become whole bytes per sample by integer division, so 16 gives 2 and 24 gives
            // 3. All values are cast to int for the helper.
            double timeSpanInMilliseconds = PcmHelper.BytesCountToMilliseconds(dataSize, (int)SampleRate, (int)ChannelsCount, (int)BitsPerSample/8);
            var timeSpan = TimeSpan.FromMilliseconds(timeSpanInMilliseconds);
            return timeSpan;
        }

        /// <summary>
        /// Method getting PCM media data out of queue.
        /// </summary>
        /// <param name="session">MediaProviderSession object</param>
        /// <returns>MediaData object with PCM data</returns>
        public override MediaData GetMediaData(MediaProviderSession session)
        {
            byte[][] allBuffers = null;
            lock (MediaQueueLocker)
            {
                if (MediaQueue.Count > 0)
                {
                    // The buffers are copied out and the queue is cleared while the lock is held.
                    // Joining and timing then happen outside the lock, so OnData is not blocked by
                    // them.
                    allBuffers = new byte[MediaQueue.Count][];

                    // Enumerate queue and copy each buffer
                    MediaQueue.Select(mq => mq.Bytes).ToArray().CopyTo(allBuffers, 0);
                    MediaQueue.Clear();
                }
            }

            // Chunks are joined oldest first; for example, three chunks of 320 bytes become one
            // 960-byte buffer.
            if (allBuffers != null)
            {
                // Concatenate all buffers together
                var buffer = allBuffers.Select(buf => buf).Aggregate(
                    (b1, b2) => b1.Concat(b2).ToArray());

                // The result is stamped with the end of the previous result, and LastSentDateTime
                // moves on by this buffer's length. Timestamps therefore follow the amount of
                // data, not the moment GetMediaData is called.
                var dateTime = LastSentDateTime;
                var timeSpan = TimeSpanFromDataSize(buffer.Length);
                LastSentDateTime += timeSpan;
                return new MediaData{ Bytes = buffer, MediaContent = MediaContent.Pcm, DateTime = dateTime, TimeSpan = timeSpan };
            }
            // Null means nothing was queued. LastSentDateTime is left unchanged in that case,
            // unlike the base method, which sets it to now on every call.
            return null;
        }

        protected override TimeSpan GetTimeSpan(System.Collections.Generic.IEnumerable<MediaData> buffers)
        {
            // Only byte counts matter here. So DequeueToThreshold drops chunks once the queued
            // bytes amount to more than MaxBufferSize of audio in this format.
            return TimeSpanFromDataSize(buffers.Sum(buff => buff.Bytes.Length));
        }
    }
}
