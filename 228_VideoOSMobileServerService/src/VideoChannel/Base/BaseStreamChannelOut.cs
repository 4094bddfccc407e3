/*
 * Turns batches of stream data into binary frames and hands each one, complete, to an OnData
 * callback. OnStreamData arms a one-shot timeout timer and calls WriteFrame for every item.
 * WriteFrame fills the extended main header and asks the subclass's three abstract hooks which
 * optional extensions to include and to fill their protected fields. It then records each chosen
 * extension in the header and serializes header, extensions and payload into one array. The header
 * objects and the frame counter are instance fields reused for every frame, so each frame
 * overwrites the previous frame's header state.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel;
using VideoOS.Mobile.Portable.VideoChannel.Binary;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Platform.Data;
using VideoData = VideoOS.Mobile.Portable.VideoChannel.VideoData;
using BinaryFrameGenerator = VideoOS.Mobile.Portable.VideoChannel.Binary.BinaryFrameGenerator;
using HeaderFlags = VideoOS.Mobile.Portable.VideoChannel.Binary.BinaryFrameHeaderHelper.HeaderExtensionFlags;

namespace VideoOS.Mobile.Server.Service.VideoChannel.Base
{
    /// <summary>
    /// WriteFrame always passes a whole frame from offset 0 with endOfMessage true.
    /// </summary>
    public delegate void OnData(byte[] data, int start, int count, bool endOfMessage = false);

    internal interface IStreamDataHandler<TData> where TData : StreamData, new()
    {
        bool OnStreamData(
            OnData onData, 
            IEnumerable<TData> streamData,
            object events,
            BaseStreamChannelOut<TData>.OnCalculatedLength onCalculatedLength = null);

        /// <summary>
        /// OnStreamData's timer runs this on a thread-pool thread when a batch takes longer than
        /// the channel's maximum timeout. It may be null.
        /// </summary>
        BaseStreamChannelOut<TData>.OnTimeout TimeoutCallback { get; set; }

        /// <summary>
        /// Timestamp for tracking inactivity
        /// </summary>
        DateTime LastSentDateTime { get; }
    }

    /// <summary>
    /// Writes stream data to a client as binary frames: the main header, the header extensions
    /// that the subclass fills for each frame (in the order the client's frame extractor reads
    /// them), then the payload.
    /// </summary>
    internal abstract class BaseStreamChannelOut<TData> : IStreamDataHandler<TData> where TData : StreamData, new()
    {
        /// <summary>
        /// Receives a frame's total length, header bytes plus payload bytes, before the frame's
        /// bytes are built.
        /// </summary>
        public delegate void OnCalculatedLength(long totalLength);

        public delegate void OnTimeout();

        protected enum NativeExtensions : uint
        {
            Playback = BinaryFrameHeaderHelper.NativeHeaderExtensionFlags.PLAYBACK_SYNC,
            PlaybackSeq = BinaryFrameHeaderHelper.NativeHeaderExtensionFlags.MOTIONSEQ,
            PrivacyMasks = BinaryFrameHeaderHelper.NativeHeaderExtensionFlags.PRIVACYMSK,
            Signature = BinaryFrameHeaderHelper.NativeHeaderExtensionFlags.GOV_SIGNATURE,
        }

        /// <summary>
        /// The base class reads only ByteOrder from this; it is protected so subclasses can read
        /// more.
        /// </summary>
        protected readonly ClientRequests _clientRequests;
        /// <summary>
        /// Due time of the one-shot timer that each OnStreamData call arms.
        /// </summary>
        private readonly TimeSpan _maxTimeout;
        /// <summary>
        /// Compact header form, written instead of the extended one whenever the total header size
        /// fits in a ushort. It is refilled from _binaryHeaderExt for each such frame.
        /// </summary>
        private MainHeader _binaryHeader;
        /// <summary>
        /// Working header for every frame. Version and video id are set once; timestamp, frame
        /// count, sizes and extension flags are rewritten for each frame.
        /// </summary>
        private MainHeaderExt _binaryHeaderExt;
        /// <summary>
        /// Numbers frames from 0 across all batches of this instance. As a uint it wraps to 0 after
        /// 4,294,967,295 in the default unchecked context.
        /// </summary>
        private uint _framesCount;

        /// <summary>
        /// Extension values that the subclass fills in its hooks. WriteFrame serializes a field
        /// only when its hook returned true for it, so a stale value in an unused field is never
        /// written.
        /// </summary>
        protected HeaderExtensionSize _binaryHeaderSizeExt;
        protected HeaderExtensionStreamInfo _binaryHeaderStreamInfoExtension;
        protected HeaderExtensionCarouselInfo _headerExtensionCarouselInfo;
        protected HeaderExtensionLiveEvents _headerExtensionLiveEvents;
        protected HeaderExtensionPlaybackEvents _headerExtensionPlaybackEvents;
        protected HeaderExtensionPlaybackInfo _binaryHeaderPlaybackInfoExtension;
        protected HeaderExtensionNative _binaryHeaderExtensionNative;
        protected HeaderExtensionNativePlaybackSync _headerExtensionNativePlaybackSync;
        protected HeaderExtensionNativePlaybackMotionSeq _headerExtensionNativePlaybackMotionSeq;
        protected HeaderExtensionNativeString _headerExtensionNativeSignature;
        protected HeaderExtensionNativeString _headerExtensionNativePrivacyMask;

        /// <summary>
        /// Stamps the stream id into both header forms once. LastSentDateTime starts at
        /// construction, so inactivity is measured from creation until the first batch is sent.
        /// </summary>
        protected BaseStreamChannelOut(ChannelParams channelParams, ClientRequests clientRequests, TimeSpan maxTimeout)
        {
            _clientRequests = clientRequests;
            _maxTimeout = maxTimeout;
            _binaryHeader = new MainHeader { VideoID = channelParams.StreamId };
            _binaryHeaderExt = new MainHeaderExt { HeaderVersion = 0, VideoID = channelParams.StreamId };
            LastSentDateTime = DateTime.UtcNow;
        }

        public OnTimeout TimeoutCallback { get; set; }

        public DateTime LastSentDateTime { get; private set; }

        /// <summary>
        /// Decides on the size, stream-info and carousel extensions and fills their fields. Events
        /// are null for every item after the first in a batch.
        /// </summary>
        protected abstract void CalculateSizeExtensionHeader(TData streamData, out bool writeSizeExtension,
            out bool writeStreamInfoExtension, out bool writeCarouselInfoExtension, object events);

        /// <summary>
        /// The four sub-extension flags matter only when writeNativeExt is true. The native block's
        /// size is read from _binaryHeaderExtensionNative.NativeDataHeaderSize after this call, so
        /// that size has to cover every sub-extension enabled here.
        /// </summary>
        protected abstract void GenerateNativeHeaders(TData streamData, out bool writeNativePlaybackSyncExt,
            out bool writeNativePlaybackSeqExt, out bool writeNativeSignatureExt, out bool writeNativePrivacyMaskExt,
            out bool writeNativeExt);

        /// <summary>
        /// Fills _binaryHeaderPlaybackInfoExtension when it returns true.
        /// </summary>
        protected abstract void GeneratePlaybackInfoHeaders(out bool writePlaybackInfoHeaderExtension, TData streamData);

        /// <summary>
        /// Writes each item as one binary frame; the events go with the first one. Returns false
        /// when there is nothing to write to; a write that takes longer than the channel's timeout
        /// calls TimeoutCallback.
        /// </summary>
        public bool OnStreamData(OnData onData, IEnumerable<TData> streamData, object events, OnCalculatedLength onCalculatedLength = null)
        {
            // An empty sequence is not rejected: the call still returns true and refreshes
            // LastSentDateTime.
            if (onData == null || streamData == null)
                return false;

            // The period is infinite, so the callback fires at most once, after _maxTimeout.
            // Disposing the timer at the end of the using cancels it when the batch finishes in
            // time. Firing does not stop the loop, so the remaining frames are still written.
            using (var timer = new Timer(_ => TimeoutCallback?.Invoke(), null, _maxTimeout, Timeout.InfiniteTimeSpan))
            {
                // The sequence is enumerated once. If it is lazy, the time spent producing its
                // items also counts against the timeout.
                foreach (var data in streamData)
                {
                    WriteFrame(onData, data, events, onCalculatedLength);
                    // Only the first frame carries the events; every later frame is built with
                    // null events.
                    events = null;
                }
            }
            // This is set only after the whole batch. If WriteFrame throws, the exception leaves
            // the method and the timestamp keeps its old value.
            LastSentDateTime = DateTime.UtcNow;
            return true;
        }

        private void WriteFrame(OnData onData, TData data, object events, OnCalculatedLength onCalculatedLength)
        {
            // Every header part is written with this flag, so the whole header uses one byte
            // order. The payload is copied unchanged.
            var invert = _clientRequests.ByteOrder == StreamParamsHelper.ByteOrder.MostSignificantByteFirst;
            // A null payload becomes empty, so a header-only frame with FrameSizeBytes 0 is still
            // sent.
            var content = data.Content ?? new byte[0];

            _binaryHeaderExt.TimeStampUtcMs = (ulong)TimeConverter.ToLong(data.BeginTimeUtc);
            // Post-increment: the instance's first frame gets 0, the next gets 1.
            _binaryHeaderExt.FrameCount = _framesCount++;
            _binaryHeaderExt.FrameSizeBytes = (uint)content.Length;
            // Size and flags are reset on every frame because the header is reused. Without the
            // reset, the previous frame's extensions would carry over.
            _binaryHeaderExt.HeaderSizeBytes = MainHeader.StandardHeaderSize;
            _binaryHeaderExt.HeaderExtensionFlags = 0;

            CalculateSizeExtensionHeader(data, out var writeSize, out var writeStreamInfo, out var writeCarousel, events);
            // The live and playback event extensions are built from the same events object, so one
            // object can yield both.
            var writeLive = VideoOS.Mobile.VideoChannel.BinaryFrameGeneratorExt.GenerateFromEvents(ref _headerExtensionLiveEvents, events);
            var writePlayback = BinaryFrameGenerator.GenerateFromEvents(ref _headerExtensionPlaybackEvents, events);
            GeneratePlaybackInfoHeaders(out var writePlaybackInfo, data);
            // Recreated for every frame so its size restarts at the base native size before the
            // subclass enlarges it.
            _binaryHeaderExtensionNative = new HeaderExtensionNative { NativeDataHeaderSize = BinaryFrameHeaderSizes.headerExtNativeSize };
            GenerateNativeHeaders(data, out var writeSync, out var writeSeq, out var writeSignature, out var writePrivacyMask, out var writeNative);

            // The buffer is sized from HeaderSizeBytes afterwards, so the flag and size given in
            // each call have to match the part written for it below.
            BinaryFrameGenerator.AddExtension(ref _binaryHeaderExt, writeSize, (ushort)HeaderFlags.SIZE, BinaryFrameHeaderSizes.headerExtSizeSize);
            BinaryFrameGenerator.AddExtension(ref _binaryHeaderExt, writeLive, (ushort)HeaderFlags.LIVEEVT, BinaryFrameHeaderSizes.headerExtLiveSize);
            BinaryFrameGenerator.AddExtension(ref _binaryHeaderExt, writePlayback, (ushort)HeaderFlags.PLAYEVT, BinaryFrameHeaderSizes.headerExtPlaySize);
            BinaryFrameGenerator.AddExtension(ref _binaryHeaderExt, writePlaybackInfo, (ushort)HeaderFlags.PLAYINFO, BinaryFrameHeaderSizes.headerExtPlayInfoSize);
            BinaryFrameGenerator.AddExtension(ref _binaryHeaderExt, writeNative, (ushort)HeaderFlags.NATIVE, _binaryHeaderExtensionNative.NativeDataHeaderSize);
            BinaryFrameGenerator.AddExtension(ref _binaryHeaderExt, writeStreamInfo, (ushort)HeaderFlags.STREAM, BinaryFrameHeaderSizes.headerExtStreamSize);
            BinaryFrameGenerator.AddExtension(ref _binaryHeaderExt, writeCarousel, (ushort)HeaderFlags.CAROUSEL, BinaryFrameHeaderSizes.headerExtCarouselSize);

            // Summed as long so a large header plus payload cannot overflow. For example, a
            // 100-byte header with a 5,000-byte payload reports 5,100.
            onCalculatedLength?.Invoke(_binaryHeaderExt.HeaderSizeBytes + (long)_binaryHeaderExt.FrameSizeBytes);

            var parts = new List<byte[]>();
            var helper = BinaryFrameHeaderHelper.Instance;
            // A header of up to 65,535 bytes goes out in the standard form, with its fields copied
            // from the extended one. A larger header goes out in the extended form.
            if (_binaryHeaderExt.HeaderSizeBytes <= ushort.MaxValue)
            {
                _binaryHeader.InitFromExtended(_binaryHeaderExt);
                parts.Add(helper.WriteStruct(_binaryHeader, MainHeader.StandardHeaderSize, BinaryFrameInvertor.Invert, invert));
            }
            else
            {
                parts.Add(helper.WriteStruct(_binaryHeaderExt, MainHeaderExt.ExtendedHeaderSize, BinaryFrameInvertor.Invert, invert));
            }
            // Parts follow the same order in which the flags were added: size, live events,
            // playback events, playback info, native, stream info, carousel.
            if (writeSize) parts.Add(helper.WriteStruct(_binaryHeaderSizeExt, BinaryFrameHeaderSizes.headerExtSizeSize, BinaryFrameInvertor.Invert, invert));
            if (writeLive) parts.Add(helper.WriteStruct(_headerExtensionLiveEvents, BinaryFrameHeaderSizes.headerExtLiveSize, BinaryFrameInvertor.Invert, invert));
            if (writePlayback) parts.Add(helper.WriteStruct(_headerExtensionPlaybackEvents, BinaryFrameHeaderSizes.headerExtPlaySize, BinaryFrameInvertor.Invert, invert));
            if (writePlaybackInfo) parts.Add(helper.WriteStruct(_binaryHeaderPlaybackInfoExtension, BinaryFrameHeaderSizes.headerExtPlayInfoSize, BinaryFrameInvertor.Invert, invert));
            // Native sub-extensions are written only inside the native block; their own flags are
            // ignored when writeNative is false.
            if (writeNative)
            {
                parts.Add(helper.WriteStruct(_binaryHeaderExtensionNative, BinaryFrameHeaderSizes.headerExtNativeSize, BinaryFrameInvertor.Invert, invert));
                if (writeSync) parts.Add(helper.WriteStruct(_headerExtensionNativePlaybackSync, BinaryFrameHeaderSizes.headerExtNativePlaybackSync, BinaryFrameInvertor.Invert, invert));
                if (writeSeq) parts.Add(helper.WriteStruct(_headerExtensionNativePlaybackMotionSeq, BinaryFrameHeaderSizes.headerExtNativePlaybackMotionSeq, BinaryFrameInvertor.Invert, invert));
                // Here the privacy mask comes before the signature, the reverse of their
                // out-parameter order in GenerateNativeHeaders.
                if (writePrivacyMask) parts.Add(BinaryFrameGenerator.ToByteArr(_headerExtensionNativePrivacyMask, 0, BinaryFrameInvertor.Invert, invert));
                if (writeSignature) parts.Add(BinaryFrameGenerator.ToByteArr(_headerExtensionNativeSignature, 0, BinaryFrameInvertor.Invert, invert));
            }
            if (writeStreamInfo) parts.Add(helper.WriteStruct(_binaryHeaderStreamInfoExtension, BinaryFrameHeaderSizes.headerExtStreamSize, BinaryFrameInvertor.Invert, invert));
            if (writeCarousel) parts.Add(helper.WriteStruct(_headerExtensionCarouselInfo, BinaryFrameHeaderSizes.headerExtCarouselSize, BinaryFrameInvertor.Invert, invert));
            // The payload always comes last, after every header part.
            parts.Add(content);

            // The parts have to add up to exactly this length. More would not fit in the array,
            // and fewer would send trailing zero bytes.
            var frame = new byte[_binaryHeaderExt.HeaderSizeBytes + content.Length];
            var index = 0;
            foreach (var part in parts)
                BinaryFrameGenerator.WriteBytes(ref index, frame, part);
            // One call per frame with endOfMessage true, so each frame is handed over as one
            // complete message.
            onData(frame, 0, frame.Length, true);
        }

        /// <summary>
        /// The size extension of a transcoded frame: its source size and cropping, its size and
        /// resampling tag.
        /// </summary>
        protected bool GenerateSizeExtHeader(ref HeaderExtensionSize header, VideoData streamData)
        {
            // Untranscoded data gets no size extension, and the header is left untouched.
            var transcoded = streamData.Transcoded;
            if (transcoded == null)
                return false;

            // The source dimensions go into the stride fields and the transcoded dimensions into
            // the destination fields.
            var videoParams = new VideoParams
            {
                SrcStrideX = streamData.SourceWidth,
                SrcStrideY = streamData.SourceHeight,
                DestWidth = transcoded.Width,
                DestHeight = transcoded.Height,
                ResamplingTag = (uint)transcoded.ResamplingTag
            };
            // The crop rectangle is treated as fractions of the source and turned into pixel
            // corners, truncated toward zero. On a 1920x1080 source, X 0.25, Y 0.5, Width 0.5 and
            // Height 0.25 give left 480, top 540, right 1440 and bottom 810.
            if (transcoded.CroppingDefined)
            {
                var rect = transcoded.CroppingRectangle;
                videoParams.SrcRect = new Portable.Utilities.Rects.IntRect(
                    (int)(rect.X * streamData.SourceWidth), (int)(rect.Y * streamData.SourceHeight),
                    (int)((rect.X + rect.Width) * streamData.SourceWidth), (int)((rect.Y + rect.Height) * streamData.SourceHeight));
            }
            // Replaces the whole header, so no field set for an earlier frame survives.
            header = BinaryFrameGenerator.GenerateExtFromVideoParams(videoParams);
            return true;
        }

        protected bool GenerateStreamInfoExtHeader(ref HeaderExtensionStreamInfo header, VideoData streamData)
        {
            return BinaryFrameGenerator.GenerateFromVideoData(ref header, streamData, true);
        }

        /// <summary>
        /// A null rawPlayback yields a null signature array; generate is passed through unchanged.
        /// </summary>
        protected bool GenerateSignatureExtHeader(ref HeaderExtensionNativeString header, RawPlaybackVideoData rawPlayback, bool generate)
        {
            return BinaryFrameGenerator.GenerateFromByteArr(ref header, rawPlayback?.Signature, generate);
        }

        /// <summary>
        /// The flag is false for a null rawVideo or a null mask. An empty mask string still counts
        /// as present.
        /// </summary>
        protected bool GeneratePrivacyMaskExtHeader(ref HeaderExtensionNativeString header, RawVideoData rawVideo)
        {
            return BinaryFrameGenerator.GenerateFromString(ref header, rawVideo?.PrivacyMask, rawVideo?.PrivacyMask != null);
        }
    }
}
