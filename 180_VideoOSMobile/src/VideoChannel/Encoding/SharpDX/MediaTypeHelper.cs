/*
 * Helpers for Media Foundation audio media types: building attribute filters, filtering and
 * ranking offered types, creating types, and disposing type lists. GetMatchingProps builds the
 * dictionary that GetMatchingMediaTypes filters with. GetNearestMediaType then ranks the surviving
 * types by one numeric attribute. The printing methods have empty bodies, so they produce no
 * output.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SharpDX.Multimedia;
using SharpDX.MediaFoundation;

namespace VideoOS.Mobile.VideoChannel.Encoding.SharpDX
{
    public static class MediaTypeHelper
    {
        /// <summary>
        /// These are the attributes whose ids PropertyIdToName maps to names.
        /// </summary>
        public static readonly IEnumerable<MediaAttributeKey> MediaAttributes = new[]
        {
            // MF_MT_MAJOR_TYPE
            MediaTypeAttributeKeys.MajorType,
            // MF_MT_SUBTYPE
            MediaTypeAttributeKeys.Subtype,
            // MF_MT_USER_DATA
            MediaTypeAttributeKeys.UserData,
            // MF_MT_AUDIO_BITS_PER_SAMPLE
            MediaTypeAttributeKeys.AudioBitsPerSample,
            // MF_MT_AUDIO_NUM_CHANNELS
            MediaTypeAttributeKeys.AudioNumChannels,
            // MF_MT_AUDIO_SAMPLES_PER_SECOND
            MediaTypeAttributeKeys.AudioSamplesPerSecond,
            // MF_MT_AUDIO_BLOCK_ALIGNMENT
            MediaTypeAttributeKeys.AudioBlockAlignment,
            // MF_MT_AUDIO_PREFER_WAVEFORMATEX
            MediaTypeAttributeKeys.AudioPreferWaveformatex,
            // MF_MT_AUDIO_AVG_BYTES_PER_SECOND
            MediaTypeAttributeKeys.AudioAvgBytesPerSecond,
            // MF_MT_COMPRESSED
            MediaTypeAttributeKeys.Compressed,
            // MF_MT_ALL_SAMPLES_INDEPENDENT
            MediaTypeAttributeKeys.AllSamplesIndependent
        };

        private static Dictionary<Guid, string> _propertyIdToName = null;

        public static Dictionary<Guid, string> PropertyIdToName
        {
            get
            {
                // The map is built on first access from MediaAttributes and reused afterwards.
                if (_propertyIdToName == null)
                {
                    _propertyIdToName = new Dictionary<Guid, string>();
                    foreach (var attr in MediaAttributes)
                    {
                        _propertyIdToName.Add(attr.Guid, attr.Name);
                    }
                }
                return _propertyIdToName;
            }
        }

        public static void PrintMediaType(MediaType mediaType, String mediaTypeName)
        {
            PrintMediaTypes(new[] { mediaType }, mediaTypeName);
        }

        public static void PrintMediaTypes(IEnumerable<MediaType> mediaTypes, String mediaTypesName)
        {
        }

        /// <summary>
        /// Every entry of matchingProps must equal the type's value for that key, so an empty
        /// dictionary keeps every type. Comparison uses the boxed dictionary value's Equals, so the
        /// value returned by Get must match in type as well as number.
        /// </summary>
        public static IEnumerable<MediaType> GetMatchingMediaTypes(IEnumerable<MediaType> mediaTypes,
                                                                   IDictionary<Guid, object> matchingProps)
        {
            var compatible = new List<MediaType>();
            foreach (var mediaType in mediaTypes)
            {
                var allSame = true;
                foreach (var matchingProp in matchingProps)
                {
                    if (!matchingProp.Value.Equals(mediaType.Get(matchingProp.Key)))
                    {
                        allSame = false;
                        break;
                    }
                }
                if (allSame)
                {
                    compatible.Add(mediaType);
                }
            }
            PrintMediaTypes(compatible, "Matching media types");
            return compatible;
        }

        public static MediaType GetNearestMediaType(IEnumerable<MediaType> mediaTypes, Guid targetPropKey, int targetPropValue)
        {
            var mediaTypesOrderedList = new List<MediaType>(mediaTypes);
            // Orders by absolute distance of the attribute from the target, smallest first. For
            // example, target 128000 with 96000, 160000 and 128000 puts 128000 (distance 0) first,
            // then the two at distance 32000 in no guaranteed order. An empty input makes First
            // throw.
            mediaTypesOrderedList.Sort(
                (first, second) =>
                    Math.Abs((int)first.Get(targetPropKey) - targetPropValue) -
                    Math.Abs((int)second.Get(targetPropKey) - targetPropValue));

            PrintMediaType(mediaTypesOrderedList.First(), "Nearest media type");

            return mediaTypesOrderedList.First();
        }

        /// <summary>
        /// Only non-null arguments become filter entries, so null means that attribute is not
        /// checked. Values are stored as boxed ints.
        /// </summary>
        public static IDictionary<Guid, object> GetMatchingProps(int? sampleRate,
                                                                 int? numberOfChannels,
                                                                 int? bitsPerSample,
                                                                 int? blockAlignment)
        {
            var props = new Dictionary<Guid, object>();
            if (sampleRate != null)
            {
                props.Add(MediaTypeAttributeKeys.AudioSamplesPerSecond.Guid, sampleRate.Value);
            }
            if (numberOfChannels != null)
            {
                props.Add(MediaTypeAttributeKeys.AudioNumChannels.Guid, numberOfChannels.Value);
            }
            if (bitsPerSample != null)
            {
                props.Add(MediaTypeAttributeKeys.AudioBitsPerSample.Guid, bitsPerSample.Value);
            }
            if (blockAlignment != null)
            {
                props.Add(MediaTypeAttributeKeys.AudioBlockAlignment.Guid, blockAlignment.Value);
            }
            return props;
        }

        /// <summary>
        /// The major type is always audio. The subtype and each audio attribute are set only when
        /// given.
        /// </summary>
        public static MediaType CreateAudioMediaType(int? sampleRate, int? numberOfChannels, int? bitsPerSample, int? fourCc)
        {
            var mediaType = new MediaType();
            mediaType.Set(MediaTypeAttributeKeys.MajorType, MediaTypeGuids.Audio);

            if (fourCc != null)
            {
                var subtypeGuid = ToMediaSubtype(fourCc.Value);
                mediaType.Set(MediaTypeAttributeKeys.Subtype, subtypeGuid);
            }

            if (bitsPerSample != null)
            {
                mediaType.Set(MediaTypeAttributeKeys.AudioBitsPerSample, bitsPerSample.Value);
            }
            if (numberOfChannels != null)
            {
                mediaType.Set(MediaTypeAttributeKeys.AudioNumChannels, numberOfChannels.Value);
            }
            if (sampleRate != null)
            {
                mediaType.Set(MediaTypeAttributeKeys.AudioSamplesPerSecond, sampleRate.Value);
            }
            return mediaType;
        }

        /// <summary>
        /// Places the FourCC value in the first field of a GUID whose remaining fields are fixed.
        /// </summary>
        public static Guid ToMediaSubtype(int fourCc)
        {
            return new Guid(fourCc, 0x0000, 0x0010, 0x80, 0x00, 0x00, 0xAA, 0x00, 0x38, 0x9B, 0x71);
        }

        /// <summary>
        /// Builds the type from a wave format instead of setting attributes one by one. Derived
        /// fields such as block alignment and average bytes per second therefore come from the wave
        /// format.
        /// </summary>
        public static MediaType CreateAudioMediaTypeExt(int sampleRate, int numberOfChannels, int bitsPerSample)
        {
            var mediaType = new MediaType();
            var waveFormatEx = new WaveFormat(sampleRate, bitsPerSample, numberOfChannels);
            MediaFactory.InitMediaTypeFromWaveFormatEx(mediaType, new[] { waveFormatEx }, 18);
            return mediaType;
        }

        public static void ClearMediaTypes(IEnumerable<MediaType> mediaTypes)
        {
            // A null list is ignored. Otherwise every type in it is disposed, so none of them may
            // be used afterwards.
            if (mediaTypes == null) return;

            foreach (var mediaType in mediaTypes)
            {
                mediaType.Dispose();
            }
        }
    }
}
