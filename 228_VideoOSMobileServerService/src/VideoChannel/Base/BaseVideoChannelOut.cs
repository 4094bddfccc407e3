/*
 * Builds the binary header extensions for outgoing video frames by filling in hooks that the base
 * stream channel calls for each VideoData item. For each frame it generates size, stream-info and
 * carousel-info extensions, four native extensions (playback sync, motion/sequence, signature and
 * privacy mask) and a playback-info extension. Out flags report which of these were produced.
 * Native extension contents depend on the client's requests, read from the shared ClientRequests
 * object, and are written into header buffers inherited from the base class.
 */
using System;
using VideoOS.Mobile.Portable.VideoChannel;
using VideoOS.Mobile.Portable.VideoChannel.Binary;
using VideoOS.Mobile.VideoChannel;
using VideoData = VideoOS.Mobile.Portable.VideoChannel.VideoData;
using BinaryFrameGenerator = VideoOS.Mobile.Portable.VideoChannel.Binary.BinaryFrameGenerator;

namespace VideoOS.Mobile.Server.Service.VideoChannel.Base
{
    internal class BaseVideoChannelOut : BaseStreamChannelOut<VideoData>,
        IStreamDataHandler<VideoData>
    {
        public BaseVideoChannelOut(ChannelParams channelParams, ClientRequests clientRequests, TimeSpan maxTimeout)
            : base(channelParams, clientRequests, maxTimeout)
        {
        }

        /// <summary>
        /// Each flag is the result of the generator that filled the matching inherited header
        /// buffer, so the caller learns which extensions were produced; carousel info is built from
        /// the events object rather than from the frame.
        /// </summary>
        protected override void CalculateSizeExtensionHeader(VideoData streamData, out bool writeSizeExtension,
            out bool writeStreamInfoExtension, out bool writeCarouselInfoExtension, object events)
        {
            writeSizeExtension = GenerateSizeExtHeader(ref _binaryHeaderSizeExt, streamData);

            writeStreamInfoExtension = GenerateStreamInfoExtHeader(ref _binaryHeaderStreamInfoExtension, streamData);

            writeCarouselInfoExtension = BinaryFrameGeneratorExt.GenerateFromEvents(
                ref _headerExtensionCarouselInfo,
                events);
        }

        /// <summary>
        /// The four native headers are generated first and registered afterwards, because the
        /// signature and privacy mask sizes are read from the buffers those generators just filled.
        /// streamData must be a VideoDataRaw at run time, or the privacy mask cast throws
        /// InvalidCastException.
        /// </summary>
        protected override void GenerateNativeHeaders(VideoData streamData, out bool writeNativePlaybackSyncExt,
            out bool writeNativePlaybackSeqExt, out bool writeNativeSignatureExt, out bool writeNativePrivacyMaskExt,
            out bool writeNativeExt)
        {
            // Playback sync and motion/sequence headers are driven by the client's
            // PrevNextSyncTime and MotionAndSequenceId requests respectively.
            writeNativePlaybackSyncExt = BinaryFrameGenerator.GenerateFromVideoData(
                ref _headerExtensionNativePlaybackSync, streamData,
                _clientRequests.PrevNextSyncTime);

            writeNativePlaybackSeqExt = BinaryFrameGenerator.GenerateFromVideoData(
                ref _headerExtensionNativePlaybackMotionSeq, streamData,
                _clientRequests.MotionAndSequenceId);

            // Calculate the signature for frame.
            writeNativeSignatureExt = GenerateSignatureExtHeader(
                ref _headerExtensionNativeSignature, streamData.RawPlayback,
                _clientRequests.Signatures);

            // Calculate the Privacy Mask for frame.
            writeNativePrivacyMaskExt = GeneratePrivacyMaskExtHeader(ref _headerExtensionNativePrivacyMask,
                ((VideoDataRaw)streamData).RawVideo);

            // True when at least one native extension was generated; for example, with only a
            // signature this is false|false|true|false = true.
            writeNativeExt = writeNativePlaybackSyncExt | writeNativePlaybackSeqExt | writeNativeSignatureExt |
                             writeNativePrivacyMaskExt;

            // Playback and PlaybackSeq are registered with fixed sizes of 16 and 10, each call
            // passing its own write flag and extension id.
            BinaryFrameGenerator.AddExtension(ref _binaryHeaderExtensionNative, writeNativePlaybackSyncExt,
                (uint)NativeExtensions.Playback,
                16u);

            BinaryFrameGenerator.AddExtension(ref _binaryHeaderExtensionNative, writeNativePlaybackSeqExt,
                (uint)NativeExtensions.PlaybackSeq,
                10u);

            BinaryFrameGenerator.AddExtension(ref _binaryHeaderExtensionNative, writeNativeSignatureExt,
                (uint)NativeExtensions.Signature,
                (uint)BinaryFrameGenerator.GetSize(_headerExtensionNativeSignature));

            BinaryFrameGenerator.AddExtension(ref _binaryHeaderExtensionNative, writeNativePrivacyMaskExt,
                (uint)NativeExtensions.PrivacyMasks,
                (uint)BinaryFrameGenerator.GetSize(_headerExtensionNativePrivacyMask));
        }

        /// <summary>
        /// Playback info is generated from the frame alone, with no client request involved.
        /// </summary>
        protected override void GeneratePlaybackInfoHeaders(out bool writePlaybackInfoHeaderExtension,
            VideoData streamData)
        {
            writePlaybackInfoHeaderExtension = BinaryFrameGenerator.GenerateFromVideoData(
                ref _binaryHeaderPlaybackInfoExtension, streamData);
        }
    }
}
