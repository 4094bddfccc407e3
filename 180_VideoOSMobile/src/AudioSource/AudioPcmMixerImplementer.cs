using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.VideoChannel;
using VideoOS.Mobile.VideoSource;
using VideoOS.Platform.Util;

namespace VideoOS.Mobile.AudioSource
{
    /// <summary>
    /// Mixes PCM streams from several consumers by summing samples over the length that all live
    /// consumers have buffered.
    /// </summary>
    public class AudioPcmMixerImplementer : IRsStreamMuxerImplementer<AudioData>
    {
        /// <summary>
        /// A consumer that has missed this many rounds is left out of the minimum-length
        /// calculation.
        /// </summary>
        public const int MaxRetriesToWaitForData = 3;

        private readonly IPcmSourceSettings _pcmSourceSettings;

        public AudioPcmMixerImplementer(IPcmSourceSettings pcmSourceSettings)
        {
            _pcmSourceSettings = pcmSourceSettings;
        }

        public IList<IRsStreamMuxerItemConsumer<AudioData>> Process(IList<IRsStreamMuxerItemConsumer<AudioData>> datas, OnStreamData<AudioData> onMuxedData)
        {
            // Get minimum buffer length. If any consumer is a faster than others, its remains will be ignored anyway.
            // If any consumer is totally missed, it will not be checked and a mixer should be used for any other running consumer.
            int minAvailableBufferLen = FindMinCommonBufferLen(datas);

            if (minAvailableBufferLen > 0)
            {
                // extract n bytes (min available buffer len) from avaliable buffers of datas list
                List<byte[]> bytes = ExtractBuffers(datas, minAvailableBufferLen);

                // convert 'byte' buffers to 'int' buffers
                List<int[]> intBuffers = ConvertToIntArrays(bytes);

                // mix the called int arrays
                int[] mixed = Mix(intBuffers);

                // if byte length 1, divide sum by 2 because we expect single byte output for each input sample 
                mixed = DivideIfOneByte(mixed);

                // convert back to bytes
                byte[] result = ConvertToByteArray(mixed);
					
                NotifySubscribers(onMuxedData, result);
            }

            // The same list is returned, with its buffers drained by the extraction step.
            return datas;
        }

        private int FindMinCommonBufferLen(IList<IRsStreamMuxerItemConsumer<AudioData>> datas)
        {
            int minCommonBufferLen = int.MaxValue;
            foreach (var data in datas)
            {
                if (data.MissingCount < MaxRetriesToWaitForData)
                {
                    minCommonBufferLen = Math.Min(minCommonBufferLen, data.DataList.TotalCount());
                }
            }

            return minCommonBufferLen == int.MaxValue ? 0 : minCommonBufferLen;
        }

        private List<byte[]> ExtractBuffers(IList<IRsStreamMuxerItemConsumer<AudioData>> datas, int buffLen)
        {
            return datas.Select(data => data.DataList.ExtractBytes(buffLen)).ToList();
        }

        private List<int[]> ConvertToIntArrays(IList<byte[]> input)
        {
            // Bits to bytes: 16 bits >> 3 = 2 bytes per sample.
            int bytesPerInt = (int)_pcmSourceSettings.BitsPerSample >> 3;

            // Sample count: 2 bytes per sample gives length >> 1, so 640 bytes become 320 samples;
            // at 1 byte the length stays unchanged.
            return input.Select(byteArray => ByteArrayHelper.ByteArrayToIntArray(byteArray, 0, byteArray.Length >> (bytesPerInt - 1), bytesPerInt))
                .ToList();
        }

        private int[] Mix(IEnumerable<int[]> inputs)
        {
            // Sizes the output from the first input; an empty input list throws here.
            int[] result = new int[inputs.First().Length];
            var inputArray = new List<int[]>(inputs);

            switch(inputs.Count())
            {
                case 1:
                    // A single input is returned as-is, with no copy.
                    result = inputArray[0];
                    break;

                case 2:
                    result.Mix(inputArray[0], inputArray[1]);
                    break;

                case 3:
                    result.Mix(inputArray[0], inputArray[1], inputArray[2]);
                    break;
					
                default:
                    result.Mix(inputArray);
                    break;
            }

            return result;
        }

        private int[] DivideIfOneByte(int[] input)
        {
            // Only 8-bit output is halved; wider samples are summed without any scaling or
            // clamping.
            if (_pcmSourceSettings.BitsPerSample == PcmSourceSettings.BitsPerSampleType.OneByteInt)
            {
                for (int i = 0; i < input.Length; ++i)
                {
                    // mix makes overflow for bytes that's why we divide by 2
                    input[i] = input[i] >> 1;
                }
            }

            return input;
        }

        private byte[] ConvertToByteArray(int[] input)
        {
            // The byte width used here must match the width used when converting to ints.
            return ByteArrayHelper.IntArrayToByteArray(input, 0, input.Length, (int)_pcmSourceSettings.BitsPerSample >> 3);
        }

        private void NotifySubscribers(OnStreamData<AudioData> onMuxedData, byte[] result)
        {
            AudioData data = new AudioData {Content = result, BeginTimeUtc = DateTime.UtcNow};

            onMuxedData?.Invoke(new[] { data });
        }
    }
}
