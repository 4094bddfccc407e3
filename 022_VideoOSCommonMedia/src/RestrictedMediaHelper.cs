/*
 * Builds placeholder video, audio and metadata packets for restricted media by forwarding each
 * call unchanged to the platform's generic helpers. The given time and sequence number pass
 * straight through, and video packets also carry the supplied lock image.
 */
using System;
using VideoOS.Platform.MediaProcessing;
using VideoOS.Platform.Primitives;

namespace VideoOS.Common.Media
{
    class RestrictedMediaHelper : IRestrictedMediaHelper
    {
        public ReadOnlySharedBuffer CreateRestrictedVideoDataPackage(byte[] lockImage, DateTime time, ushort seqNo)
        {
            return GenericVideoHelpers.CreateRestrictedVideoDataPackage(lockImage, time, seqNo);
        }

        public ReadOnlySharedBuffer CreateSilenceAudioPacket(DateTime time, ushort seqNo)
        {
            return GenericAudioHelpers.CreateSilenceAudioPacket(time, seqNo);
        }

        public ReadOnlySharedBuffer CreateRestrictedMetadataPacket(DateTime time, ushort seqNo)
        {
            return GenericMetaDataHelpers.CreateRestrictedMetaDataPacket(time, seqNo);
        }
    }
}
