/*
 * Builds and configures Media Foundation audio encoder transforms. Create turns an encoder kind
 * into a class id and instantiates the transform. Configure picks an output type from the
 * encoder's offers by sample rate and channel count, closest to a target average byte rate, then
 * picks the first offered input type that also matches bit depth. The offered type lists are
 * disposed at the end, except a selected type handed to a callback. GetEncoder chains creation and
 * configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SharpDX.MediaFoundation;

namespace VideoOS.Mobile.VideoChannel.Encoding.SharpDX
{
    public static class AudioEncoderMf
    {
        public static readonly Guid Mp3AudioEncoderTransformClsid = new Guid("{11103421-354C-4CCA-A7A3-1AFF9A5B6701}");
        public static readonly Guid FlacAudioEncoderTransformClsid = new Guid("{128509e9-c44e-45dc-95e9-c255b8f466a6}");
        public static readonly Guid Mpeg2AudioEncoderTransformClsid = new Guid("{46a4dd5c-73f8-4304-94df-308f760974f4}");
        public static readonly Guid WmAudioEncoderTransformClsid = new Guid("{70f598e9-f4ab-495a-99e2-a7c4d3d89abf}");
        public static readonly Guid AacAudioEncoderTransformClsid = new Guid("{93af0c51-2275-45d2-a35b-f2ba21caed00}");
        public static readonly Guid AmrAudioEncoderTransformClsid = new Guid("{2fae8afe-04a3-423a-a814-85db454712b0}");
        public static readonly Guid AlacAudioEncoderTransformClsid = new Guid("{9ab6a28c-748e-4b6a-bfff-cc443b8e8fb4}");
        public static readonly Guid DolbyAudioEncoderTransformClsid = new Guid("{ac3315c9-f481-45d7-826c-0b406c1f64b8}");

        /// <summary>
        /// Order must match AudioEncoderTypes, because Create indexes this array with the enum's
        /// integer value. Aac is 0 and takes the first entry, and Wma is 7 and takes the last.
        /// Reordering one side without the other creates the wrong encoder.
        /// </summary>
        public static readonly Guid[] AudioEncoderTypesClsids =
        {
            AacAudioEncoderTransformClsid, AlacAudioEncoderTransformClsid, AmrAudioEncoderTransformClsid, DolbyAudioEncoderTransformClsid,
            FlacAudioEncoderTransformClsid, Mp3AudioEncoderTransformClsid, Mpeg2AudioEncoderTransformClsid, WmAudioEncoderTransformClsid,
        };

        public enum AudioEncoderTypes
        {
            Aac, Alac, Amr, Dolby, Flac, Mp3, Mpeg2, Wma
        }

        public static Transform Create(AudioEncoderTypes audioEncoder)
        {
            return new Transform(AudioEncoderTypesClsids[(int)audioEncoder]);
        }

        public static Transform Configure(Transform transform, int sampleRate, int numChannels, int bitsPerSample, int targetAvrBytesPerSec, Action<MediaType> onInputMediaType = null, Action<MediaType> onOutputMediaType = null)
        {
            var outputMediaTypes = transform.GetOutputAvailableTypes(0);
            // Bit depth is left out of the output filter, so only sample rate and channel count
            // narrow the offered output types.
            var matchingOutputProps = MediaTypeHelper.GetMatchingProps(sampleRate, numChannels, null, null);
            var matchingMediaTypes = MediaTypeHelper.GetMatchingMediaTypes(outputMediaTypes, matchingOutputProps);
            // The survivor whose average bytes per second is nearest the target wins. For example,
            // a target of 16000 with offers of 12000, 16000 and 24000 picks 16000. An empty match
            // list makes this lookup throw.
            var nearestMediaType = MediaTypeHelper.GetNearestMediaType(matchingMediaTypes, MediaTypeAttributeKeys.AudioAvgBytesPerSecond.Guid,
                                                                       targetAvrBytesPerSec);

            transform.SetOutputType(0, nearestMediaType, 0);

            // Input types are queried only after the output type is set, so this list reflects the
            // chosen output.
            var mediaType = transform.GetInputAvailableTypes(0);
            var matchingInputProps = MediaTypeHelper.GetMatchingProps(sampleRate, numChannels, bitsPerSample, null);
            // First throws if no offered input type matches rate, channels and bit depth.
            var inputType = MediaTypeHelper.GetMatchingMediaTypes(mediaType, matchingInputProps).First();

            transform.SetInputType(0, inputType, 0);

            // Callbacks and cleanup
            CallbackMediaType(onInputMediaType, inputType, ref mediaType);
            // With a callback, the selected type is filtered out of the list disposed below.
            // Without one, it is disposed along with the rest.
            CallbackMediaType(onOutputMediaType, nearestMediaType, ref outputMediaTypes);

            MediaTypeHelper.ClearMediaTypes(outputMediaTypes);
            MediaTypeHelper.ClearMediaTypes(mediaType);

            return transform;
        }

        private static void CallbackMediaType(Action<MediaType> onMediaType, MediaType mediaType, ref IEnumerable<MediaType> allMediaTypes)
        {
            if (onMediaType != null)
            {
                onMediaType.Invoke(mediaType);
                // This deferred filter compares by reference, so only the exact selected object is
                // skipped when the list is later enumerated and disposed.
                allMediaTypes = allMediaTypes.Select(el => el).Where(el => !ReferenceEquals(el, mediaType));
            }
        }

        #region Configure extenisons
        private static Transform ConfigureExt(this Transform transform, int sampleRate, int numChannels, int bitsPerSample, int targetAvrBytesPerSec)
        {
            return Configure(transform, sampleRate, numChannels, bitsPerSample, targetAvrBytesPerSec);
        }
        #endregion

        public static Transform GetEncoder(AudioEncoderTypes audioEncoder, int sampleRate, int numChannels, int bitsPerSample, int targetAvrBytesPerSec)
        {
            return Create(audioEncoder).ConfigureExt(sampleRate, numChannels, bitsPerSample, targetAvrBytesPerSec);
        }
    }
}
