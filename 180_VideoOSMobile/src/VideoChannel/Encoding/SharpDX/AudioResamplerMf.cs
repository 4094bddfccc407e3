/*
 * Creates and configures the Media Foundation audio resampler transform. One Configure overload
 * sets PCM input and output types that differ only in sample rate. The other maps a quality
 * percentage onto the resampler's half filter length through its COM properties interface.
 * GetResampler applies creation, formats and quality in that order.
 */
using System;
using System.Runtime.InteropServices;

using SharpDX.MediaFoundation;

using VideoOS.Mobile.VideoChannel.Muxing.MediaFoundation.Interfaces;

namespace VideoOS.Mobile.VideoChannel.Encoding.SharpDX
{
    public static class AudioResamplerMf
    {
        public static readonly Guid AudioResamplerTransformClsid = new Guid("{f447b69e-1884-4a7e-8055-346f74d6edb3}");

        public const int ResamplerMinQuality = 1;
        public const int ResamplerMaxQuality = 100; // This is a value from UI -> ie 100%
        private const int ResamplerMaxQualityWmf = 60; // This is a value defined by WMF

        public static Transform Create()
        {
            return new Transform(AudioResamplerTransformClsid);
        }

        public static Transform Configure(this Transform transform, int inputSampleRate, int outputSampleRate, int numChannels, int bitsPerSample)
        {
            // The resampler accepts any sample rate as input
            var inputMediaType = MediaTypeHelper.CreateAudioMediaTypeExt(inputSampleRate, numChannels, bitsPerSample);
            transform.SetInputType(0, inputMediaType, 0);

            // Resample to requested sample rate
            var outputMediaType = MediaTypeHelper.CreateAudioMediaTypeExt(outputSampleRate, numChannels, bitsPerSample);
            transform.SetOutputType(0, outputMediaType, 0);
            return transform;
        }

        public static Transform Configure(this Transform transform, int qualityPercent)
        {
            var qualityWmf = GetWmfQualityFromPercent(qualityPercent);
            // The native object behind the transform is cast to the resampler properties
            // interface. The cast fails if the object does not expose it.
            var resamplerProps = (IWMResamplerProps)Marshal.GetObjectForIUnknown(transform.NativePointer);
            resamplerProps.SetHalfFilterLength(qualityWmf);
            return transform;
        }

        /// <summary>
        /// Clamps the percentage to 1–100, scales it onto 0–60 with truncation, then lifts a zero
        /// back to 1. For example, 50 gives 30, 250 gives 60, and 1 gives 0.6, which truncates to 0
        /// and is raised to 1.
        /// </summary>
        public static int GetWmfQualityFromPercent(int qualityPercent)
        {
            qualityPercent = Math.Min(qualityPercent, ResamplerMaxQuality);
            qualityPercent = Math.Max(qualityPercent, ResamplerMinQuality);
            qualityPercent = (int)(qualityPercent / 100.0f * ResamplerMaxQualityWmf);
            qualityPercent = Math.Max(qualityPercent, ResamplerMinQuality);
            return qualityPercent;
        }

        public static Transform GetResampler(int inputSampleRate, int outputSampleRate, int numChannels, int bitsPerSample, int qualityPercent)
        {
            return Create().Configure(inputSampleRate, outputSampleRate, numChannels, bitsPerSample).Configure(qualityPercent);
        }
    }
}
