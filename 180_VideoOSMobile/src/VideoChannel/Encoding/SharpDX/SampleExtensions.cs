/*
 * Builds Media Foundation samples from byte arrays and stamps audio samples with time and
 * duration. It also prepares the output sample and buffer structure used to pull data from a
 * transform. Samples are made either around a MediaBufferHelper buffer or from a buffer created
 * for a given media type.
 */
using System.Runtime.InteropServices;

using SharpDX.MediaFoundation;

using VideoOS.Mobile.VideoChannel.MediaFoundation;
using VideoOS.Mobile.VideoChannel.Muxing.MediaFoundation.Classes;

namespace VideoOS.Mobile.VideoChannel.Encoding.SharpDX
{
    public static class SampleExtensions
    {
        /// <summary>
        /// Number of hundred-nanosecond ticks per second, the unit of sample time and duration.
        /// </summary>
        public const int HudredNanoInS = 10000000;

        public static Sample GetMediaSample(byte[] dataBytes)
        {
            var mediaSample = MediaFactory.CreateSample();
            using (var buffer = new MediaBuffer(Marshal.GetComInterfaceForObject(MediaBufferHelper.CreateMediaBuffer(dataBytes), typeof(IMFMediaBuffer))))
            {
                // The using block releases only this wrapper; the sample keeps its own reference
                // to the buffer.
                mediaSample.AddBuffer(buffer);
            }
            return mediaSample;
        }

        public static Sample GetMediaSample(byte[] dataBytes, MediaType mediaType)
        {
            var mediaSample = MediaFactory.CreateSample();
            MediaFactory.CreateMediaBufferFromMediaType(mediaType, dataBytes.Length, dataBytes.Length, 1, out var buffer);
            MediaBufferHelper.PutDataIntoMediaBuffer(buffer, dataBytes);
            mediaSample.AddBuffer(buffer);
            buffer.Dispose();

            return mediaSample;
        }

        public static void SetAudioSampleProps(this Sample sample, IAudioSampleSettings audioEncoderSettings, ref long currentTime)
        {
            var length = 0;
            for (int bufferIdx = 0; bufferIdx < sample.BufferCount; ++bufferIdx)
            {
                using (var buffer = sample.GetBufferByIndex(bufferIdx))
                {
                    length += buffer.CurrentLength;
                }
            }

            // Duration is bytes / bytes per frame / sample rate * 10^7. For example, 17640 bytes
            // of 2-channel 16-bit audio is 4410 frames, which at 44100 Hz is 0.1 s, or 1000000.
            // The frame count uses integer division, so a partial trailing frame is dropped.
            var sampleDuration = length / (audioEncoderSettings.ChannelsCount * audioEncoderSettings.BitsPerSample / 8) / (float)audioEncoderSettings.SampleRate * HudredNanoInS;
            sample.SampleTime = currentTime;
            sample.SampleDuration = (long)sampleDuration;
            sample.Set(SampleAttributeKeys.CleanPoint.Guid, 1);

            // Advancing the caller's clock by the duration makes the next sample start where this
            // one ends.
            currentTime += (long)sampleDuration;
        }

        public static void InitOutputMediaSample(out Sample outputSample, out TOutputDataBuffer outputBuffer)
        {
            InitOutputMediaSampleInternal(out outputSample, out outputBuffer, GetMediaSample);
        }

        public static void InitOutputMediaSample(out Sample outputSample, out TOutputDataBuffer outputBuffer, MediaType outMediaType)
        {
            InitOutputMediaSampleInternal(out outputSample, out outputBuffer, data => GetMediaSample(data, outMediaType));
        }

        private static void InitOutputMediaSampleInternal(out Sample outputSample, out TOutputDataBuffer outputBuffer, System.Func<byte[], Sample> sampleFactory)
        {
            // The output sample is preallocated with 16384 bytes. PSample points at its native
            // object, so the sample must outlive any use of the returned structure.
            outputSample = sampleFactory(new byte[16384]);
            outputBuffer = new TOutputDataBuffer
            {
                DwStreamID = 0,
                PSample = outputSample.NativePointer,
                DwStatus = 0,
                PEvents = System.IntPtr.Zero, // This member is reserved and must be NULL
            };
        }
    }
}
