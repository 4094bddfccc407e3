/*
 * Muxes a list of compressed video frames into MP4 bytes, optionally fragmented, with a Media
 * Foundation MPEG-4 media sink writing into a memory stream. Mux checks for a registered codec
 * helper and builds a sequence header. MuxContentInternal then runs a fixed order: frame rate,
 * media type, sink, sink writer, samples, readback, release. The COM objects, media type, frame
 * rate and _startTime are fields, shared by every Mux call on an instance. Start and Stop take and
 * drop a reference on the process-wide Media Foundation startup held by MfLib.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using VideoOS.Mobile.MP4Muxing.FMP4Parser;
using VideoOS.Mobile.MP4Muxing.FMP4Parser.Boxes.Implementations.SampleEntries;
using VideoOS.Mobile.MP4Muxing.FMP4Parser.Extensions;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.VideoChannel;
using VideoOS.Mobile.VideoChannel.Muxing.MediaFoundation.Classes;


using VideoOS.Mobile.VideoChannel.MediaFoundation;

namespace VideoOS.Mobile.VideoChannel.Muxing
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    public class MfMp4Muxer : VideoOS.Mobile.MP4Muxing.FMP4Parser.IMp4Muxer, IControl
    {
        /// <summary>
        /// Four-byte Annex B start code placed before both the SPS and the PPS in the sequence
        /// header blob.
        /// </summary>
        private static readonly byte[] _startCode = new byte[] { 0x00, 0x00, 0x00, 0x01 };

        private IMFMediaSink _mediaSink;
        private ComStream _comStream = null;
        private IMFByteStream _byteStream;
        private IMFMediaType _mediaType;
        private IMFSinkWriter _sinkWriter;
        /// <summary>
        /// Running presentation time in 100-nanosecond units, reset to 0 at the start of each
        /// sample run.
        /// </summary>
        private ulong _startTime;
        private uint _fpsNumerator;
        private uint _fpsDenominator;
        private bool _fragmented;
        /// <summary>
        /// Only used when _fragmented is set, as the join flag passed to Fmp4Remuxer.
        /// </summary>
        private bool _shouldJoinFragments;
        private readonly Dictionary<uint, IMp4MuxerCodecImpl> _codecImplementers = new Dictionary<uint, IMp4MuxerCodecImpl>();

        /// <summary>
        /// Dictionary.Add throws on two helpers with the same CodecType, so each codec type may be
        /// registered once.
        /// </summary>
        public MfMp4Muxer(bool fragmented, bool joinFragments, IReadOnlyCollection<IMp4MuxerCodecImpl> codecImplementers)
        {
            _fpsNumerator = 0;
            _fpsDenominator = 0;
            _startTime = 0;
            _fragmented = fragmented;
            _shouldJoinFragments = joinFragments;
            foreach (var item in codecImplementers)
            {
                _codecImplementers.Add(item.CodecType, item);
            }
        }

        private void SetDurations(uint lengthMs, uint frameCount)
        {
            try
            {
                // Integer division truncates the average frame time: 2000 ms over 60 frames gives
                // 33 ms, passed as 330000 hundred-nanosecond units. A frameCount of 0 throws, and
                // the exception is logged and rethrown.
                MFHelper.MFAverageTimePerFrameToFrameRate((lengthMs / frameCount) * 10000, out _fpsNumerator, out _fpsDenominator);
            }
            catch (Exception e)
            {
                Log.Exception(e);
                throw e;
            }
        }

        private void SetMediaType(IFmp4FragmentInfo fmp4FragmentInfo, byte[] spsPps)
        {
            _mediaType = MFHelper.MFCreateMediaType();
            // The subtype is always declared as H.264, whatever codec type the fragment info
            // carries.
            _mediaType.SetGUID(Constants.MF_MT_MAJOR_TYPE, Constants.MFMediaType_Video);
            _mediaType.SetGUID(Constants.MF_MT_SUBTYPE, Constants.MFVideoFormat_H264);
            _mediaType.SetUINT32(Constants.MF_MT_INTERLACE_MODE, (uint)MFVideoInterlaceMode.MFVideoInterlace_Progressive);
            _mediaType.SetUINT64(Constants.MF_MT_FRAME_SIZE, MFHelper.Pack(fmp4FragmentInfo.CodecOutputParams.Width, fmp4FragmentInfo.CodecOutputParams.Height));
            _mediaType.SetUINT64(Constants.MF_MT_PIXEL_ASPECT_RATIO, MFHelper.Pack(1, 1));
            // Uses the frame rate from SetDurations, so SetDurations must run first or the rate is
            // packed as 0/0.
            _mediaType.SetUINT64(Constants.MF_MT_FRAME_RATE, MFHelper.Pack(_fpsNumerator, _fpsDenominator));
            var spsPpsBlob = spsPps;
            if (spsPpsBlob != null)
            {
                // The SPS/PPS blob is attached only when ExtractSpsPps found a decoder
                // configuration.
                _mediaType.SetBlob(Constants.MF_MT_MPEG_SEQUENCE_HEADER, spsPpsBlob, (uint)spsPpsBlob.Length);
            }
        }

        /// <summary>
        /// Needs _comStream and _mediaType set beforehand; without a stream it returns early and
        /// leaves _mediaSink null, which makes the later steps skip their work.
        /// </summary>
        private void CreateMp4MediaSink()
        {
            if (_comStream == null)
            {
                return;
            }
            try
            {
                _mediaSink = null;
                _byteStream = null;
                MFHelper.MFCreateMFByteStreamOnStream(_comStream, out _byteStream);
                // The fragmented flag chooses between fragmented and plain MPEG-4 output from the
                // sink.
                _mediaSink = MFHelper.MFCreateMPEG4MediaSink(_byteStream, _mediaType, null, _fragmented);
            }
            catch (Exception)
            {
                _byteStream = null;
                throw;
            }
        }

        private IMFAttributes CreateSinkWriterAttributes()
        {
            MFHelper.MFCreateAttributes(out var attributes, 2);
            // The container type matches the _fragmented choice made for the sink.
            var containerGuid = _fragmented ? Constants.MFTranscodeContainerType_FMPEG4 : Constants.MFTranscodeContainerType_MPEG4;
            attributes.SetGUID(Constants.MF_TRANSCODE_CONTAINERTYPE, containerGuid);
            attributes.SetUINT32(Constants.MF_READWRITE_ENABLE_HARDWARE_TRANSFORMS, 1);

            return attributes;
        }

        private void CreateSinkWriter()
        {
            if (_mediaSink == null)
            {
                return;
            }
            _sinkWriter = MFHelper.MFCreateSinkWriterFromMediaSink(_mediaSink, CreateSinkWriterAttributes());
        }

        /// <summary>
        /// Each frame becomes one sample on stream 0, timed back to back from 0 by its own
        /// duration. Null frames are skipped and add no time.
        /// </summary>
        private void ProcessSamples(IReadOnlyList<GbdVideoData> pFrames)
        {
            if (_sinkWriter == null)
            {
                return;
            }
            _startTime = 0;
            _sinkWriter.BeginWriting();
            foreach (var frame in pFrames)
            {
                if (frame == null)
                {
                    continue;
                }

                var mediaBuffer = MediaBufferHelper.CreateMediaBuffer(frame.ByteBuffer);
                // The memory pressure added here for the native copy is removed once the sample
                // has been written.
                GC.AddMemoryPressure(frame.ByteBuffer.lenWritten);

                var mfSample = MFHelper.MFCreateSample();
                // Milliseconds times 10000 gives 100-nanosecond units, so 40 ms becomes 400000.
                var frameDurationHns = frame.Duration * 10000; // convert from ms to Hns
                mfSample.AddBuffer(mediaBuffer);
                mfSample.SetSampleTime(_startTime);
                mfSample.SetSampleDuration(frameDurationHns);
                // Sync frames are flagged as clean points and all others explicitly as not, so the
                // sink can tell where a decoder may start.
                if (frame.IsSyncFrame)
                {
                    mfSample.SetUINT32(Constants.MFSampleExtension_CleanPoint, 1);
                }
                else
                {
                    mfSample.SetUINT32(Constants.MFSampleExtension_CleanPoint, 0);
                }

                _sinkWriter.WriteSample(0, mfSample);

                // remove memory pressure of currently processed buffer
                GC.RemoveMemoryPressure(frame.ByteBuffer.lenWritten);

                // With 40 ms frames the sample times run 0, 400000, 800000 and so on.
                _startTime = _startTime + frameDurationHns;
            }

            // Finalizing lets the sink write the remaining container data into the stream before
            // it is read back.
            _sinkWriter.DoFinalize();
        }

        private void WriteOutput(out byte[] content)
        {
            // The whole stream is read from position 0; its length is cast to int for the read.
            content = new byte[_comStream.Length];
            _comStream.Position = 0;
            _comStream.Read(content, 0, (int)_comStream.Length);
        }

        private byte[] ExtractSpsPps(GbdVideoData firstFrame, IFmp4FragmentInfo fmp4FragmentInfo)
        {
            // The codec helper builds the visual sample entry for the first frame; without
            // children there is no configuration to take SPS and PPS from.
            var boxSsampleEntry = _codecImplementers[fmp4FragmentInfo.CodecType].CreateVisualSampleEntry(firstFrame, fmp4FragmentInfo.CodecOutputParams);
            var hasChildren = boxSsampleEntry != null && boxSsampleEntry.Children.Any();
            if (!hasChildren)
            {
                return null;
            }

            var hasAvcDecoderConfigBox = boxSsampleEntry.Children[0] as AvcDecoderConfigurationBox;
            var spsData = hasAvcDecoderConfigBox.SpsData;
            var ppsData = hasAvcDecoderConfigBox.PpsData;

            // Result layout is start code, SPS, start code, PPS.
            return _startCode.Concat(spsData).Concat(_startCode).Concat(ppsData).ToArray();
        }

        /// <summary>
        /// Returns null when no helper is registered for the codec type or when muxing yields
        /// nothing. Otherwise the muxed bytes and the fragment info are handed to
        /// Fmp4FragmentInfoParser, and fragmented output is remuxed before it is returned.
        /// </summary>
        public byte[] Mux(IReadOnlyList<GbdVideoData> h264Input, VideoOS.Mobile.MP4Muxing.FMP4Parser.Fmp4FragmentInfo fmp4FragmentInfo)
        {
            if (!_codecImplementers.ContainsKey(fmp4FragmentInfo.CodecType))
            {
                return null;
            }

            // The sequence header is built from the first frame only.
            var spsPps = ExtractSpsPps(h264Input[0], fmp4FragmentInfo);

            var content = MuxContentInternal(h264Input, fmp4FragmentInfo, spsPps);
            if (content == null)
            {
                return null;
            }

            Fmp4FragmentInfoParser.Do(content, fmp4FragmentInfo);

            if (_fragmented)
            {
                content = Fmp4Remuxer.Do(content, _shouldJoinFragments);
            }

            return content;
        }

        private byte[] MuxContentInternal(IReadOnlyList<GbdVideoData> h264Input, IFmp4FragmentInfo fmp4FragmentInfo, byte[] spsPps)
        {
            byte[] content = null;

            var _memoryStream = new MemoryStream();
            // A new memory stream is created on each call, so output from earlier calls never
            // mixes in.
            _comStream = new ComStream(_memoryStream);

            SetDurations((uint)fmp4FragmentInfo.WholeSegmentDuration.TotalMilliseconds, (uint)h264Input.Count);
            SetMediaType(fmp4FragmentInfo, spsPps);
            CreateMp4MediaSink();
            CreateSinkWriter();
            ProcessSamples(h264Input);
            WriteOutput(out content);
            // Release runs after the readback, since it drops the stream reference that
            // WriteOutput reads from.
            Release();

            return content;
        }

        /// <summary>
        /// Shuts down the sink, flushes the streams and clears every per-call reference so the next
        /// Mux starts from scratch.
        /// </summary>
        private void Release()
        {
            if (_mediaSink != null)
            {
                _mediaSink.Shutdown();
                _mediaSink = null;
            }


            if (_comStream != null)
            {
                _comStream.Flush();
                _comStream = null;
            }

            if (_byteStream != null)
            {
                _byteStream.Flush();
                _byteStream = null;
            }

            _sinkWriter = null;
        }

        /// <summary>
        /// Counts toward the shared startup in MfLib; the first start in the process initializes
        /// Media Foundation.
        /// </summary>
        public void Start()
        {
            MfLib.Instance.StartMfNoSockets();
        }

        /// <summary>
        /// Media Foundation shuts down only when this drops the last outstanding start in MfLib.
        /// </summary>
        public void Stop()
        {
            MfLib.Instance.ShutdownMf();
        }
    }
}
