/*
 * Turns single frames of a GOP into JPEG data for browsing recorded video. A
 * RandomAccessVideoDecoder is given this object as its IVideoDataAccess source. DecodeFrame sets
 * the current GOP before asking the decoder for the frame at that frame's time, and the
 * IVideoDataAccess members answer from that current GOP, so they depend on DecodeFrame having set
 * it. The decoder is reset whenever a different GOP object arrives. Encoding, resizing and privacy
 * masking come from TranscoderBase, whose Dispose takes the same lock as DecodeFrame.
 */
using System;
using System.Diagnostics;
using VideoOS.Common.Integration.Media;
using VideoOS.Platform.MediaProcessing;
using VideoOS.Platform.Primitives;

namespace VideoOS.Common.Media
{
    internal class BrowseTranscoder : TranscoderBase, IVideoDataAccess, IBrowseTranscoder
    {
        private RandomAccessVideoDecoder _decoder;
        private GenericGop _currentGop;

        internal BrowseTranscoder(bool useNvidia)
        {
            _decoder = new RandomAccessVideoDecoder();
            _decoder.VideoDataAccess = this;
            // Hardware decoding follows the configured priority only when useNvidia is true;
            // otherwise the decoder runs with no hardware implementation.
            _decoder.Parameters.Implementation = useNvidia ? ConfiguredHardwareAcceleration : VideoDecoderParameters.decoderImplementation_t.none;
            Reset();
        }

        private Image DecodeFrame(GenericGop gop, int displayIndex)
        {
            Debug.WriteLine("BT.DecodeFrame");
            // Serialises decodes with each other and with TranscoderBase.Dispose, which locks on
            // the same instance, so the decoder is not disposed mid-frame. A decode that starts
            // after disposal returns null.
            lock (this)
            {
                if (disposed)
                {
                    return null;
                }
                // Compared by reference: a different GenericGop object resets the decoder even if
                // it holds the same frames, while repeated calls with the same object keep the
                // decoder's state between frames.
                if (!object.ReferenceEquals(_currentGop, gop))
                {
                    Debug.WriteLine("BT.DecodeFrame New gop ");
                    // Setup for next gop to decode
                    Reset();
                    _currentGop = gop;
                }

                Image image = null;
                try
                {
                    // Asks for the exact time of the requested frame. Decoder exceptions are only
                    // logged, which leaves image null.
                    image = _decoder.GetImage(gop.GetFrameTime(displayIndex), IVideoDataAccess.matchCriterion.exactMatch);
                }
                catch (Exception ex)
                {
                    Debug.WriteLine(ex.Message);
                }

                if (image != null)
                {
                    image.Normalize();
                }
                Debug.WriteLine("BT.DecodeFrame Result: " + (image == null));

                return image;
            }
        }

        /// <summary>
        /// Clears both the decoder and the current GOP, so the IVideoDataAccess members have no GOP
        /// to read until the next DecodeFrame sets one.
        /// </summary>
        private void Reset()
        {
            _decoder.Reset();
            _currentGop = null;
        }

        /// <summary>
        /// Apart from the disposal check, every failure returns null rather than throwing,
        /// including when no frame can be decoded. Without a privacy mask, the stored JPEG is tried
        /// first and passed through when possible; otherwise the frame is decoded and re-encoded at
        /// qualityLevel and resizeFactor.
        /// </summary>
        public ReadOnlySharedBuffer ConvertToJpeg(GenericGop gop, int displayIndex, int qualityLevel, double resizeFactor, PrivacyMaskConfiguration privacyMask, VideoFrameJpegInfo frameJpegInfo)
        {
            Debug.WriteLine("BT.ConvertToJpeg - 1");
            if (disposed)
            {
                throw new ObjectDisposedException(GetType().ToString());
            }
            ReadOnlySharedBuffer jpegData = null;
            try
            {
                if (privacyMask == null)
                    jpegData = GetJpegDataIfJpegFrame(gop, qualityLevel, resizeFactor, frameJpegInfo);
                if (jpegData == null)
                {
                    // The decoded image is disposed here after encoding; ConvertImageToJpegData
                    // disposes only its own resized copy.
                    using (Image image = DecodeFrame(gop, displayIndex))
                    {
                        if (image != null)
                        {
                            jpegData = ConvertImageToJpegData(image, qualityLevel, resizeFactor, privacyMask);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
            Debug.WriteLine("BT.ConvertToJpeg - 2 - " + (jpegData != null));
            return jpegData;
        }

        /// <summary>
        /// Always decodes, because the output has to fit maxWidth by maxHeight; TranscoderBase
        /// fixes the JPEG quality for this path.
        /// </summary>
        public ReadOnlySharedBuffer ConvertToJpeg(GenericGop gop, int displayIndex, int maxWidth, int maxHeight, bool keepAspectRatio, bool allowUpsizing, PrivacyMaskConfiguration privacyMask)
        {
            Debug.WriteLine("BT.ConvertToJpeg - 1");
            if (disposed)
            {
                throw new ObjectDisposedException(GetType().ToString());
            }
            ReadOnlySharedBuffer jpegData = null;
            try
            {
                using (Image image = DecodeFrame(gop, displayIndex))
                {
                    if (image != null)
                    {
                        jpegData = ConvertImageToJpegData(image, maxWidth, maxHeight, keepAspectRatio, allowUpsizing, privacyMask);
                    }
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.Message);
            }
            return jpegData;
        }

        /// <summary>
        /// Tests the requested time against the GOP's begin timestamp, which stands as the sync
        /// point. For example, with a GOP beginning at 10:00:00 and a request at 10:00:05,
        /// beforeTime matches because the sync point lies before the request, afterTime does not,
        /// and exactMatch matches only 10:00:00 itself. Any criterion not listed gives false.
        /// </summary>
        private bool MatchesSyncPoint(DateTime timestamp, IVideoDataAccess.matchCriterion matchCriterion)
        {
            switch (matchCriterion)
            {
                case IVideoDataAccess.matchCriterion.beforeTime:
                    return timestamp > _currentGop.BeginTimestamp;

                case IVideoDataAccess.matchCriterion.afterTime:
                    return timestamp < _currentGop.BeginTimestamp;

                case IVideoDataAccess.matchCriterion.beforeOrEqual:
                    return timestamp >= _currentGop.BeginTimestamp;

                case IVideoDataAccess.matchCriterion.afterOrEqual:
                    return timestamp <= _currentGop.BeginTimestamp;

                case IVideoDataAccess.matchCriterion.bestMatch:
                    return true;   // always happens (assuming times are bracketed by SP)

                case IVideoDataAccess.matchCriterion.exactMatch:
                    return timestamp == _currentGop.BeginTimestamp;
            }
            return false;
        }

        /// <summary>
        /// Returns -1 when nothing matches, and every IVideoDataAccess member treats -1 as no data.
        /// With bSyncPointOnly set, only index 0 can come back; otherwise the criterion is mapped
        /// to a GopMediaSearchCriteria and the GOP's own frame search decides.
        /// </summary>
        private int GetMatchingFrameIndex(DateTime timestamp, IVideoDataAccess.matchCriterion matchCriterion, bool bSyncPointOnly)
        {
            int result = -1;
            if (bSyncPointOnly)
            {
                // Assume frameIndex = 0 is the sync point also, this is for browse only (playback) not motion search.
                if (MatchesSyncPoint(timestamp, matchCriterion))
                {
                    result = 0;
                }
            }
            else
            {
                // Defaults to AtOrBefore for any criterion not listed below.
                GopMediaSearchCriteria criteria = GopMediaSearchCriteria.AtOrBefore;
                switch (matchCriterion)
                {
                    case IVideoDataAccess.matchCriterion.beforeTime:
                        criteria = GopMediaSearchCriteria.Before;
                        break;

                    case IVideoDataAccess.matchCriterion.afterTime:
                        criteria = GopMediaSearchCriteria.After;
                        break;

                    case IVideoDataAccess.matchCriterion.beforeOrEqual:
                        criteria = GopMediaSearchCriteria.AtOrBefore;
                        break;

                    case IVideoDataAccess.matchCriterion.afterOrEqual:
                        criteria = GopMediaSearchCriteria.AtOrAfter;
                        break;

                    case IVideoDataAccess.matchCriterion.bestMatch:
                        criteria = GopMediaSearchCriteria.Nearest;
                        break;

                    case IVideoDataAccess.matchCriterion.exactMatch:
                        criteria = GopMediaSearchCriteria.Exact;
                        break;
                }
                result = _currentGop.FindFrameIndex(timestamp, criteria, false);
            }

            return result;
        }

        #region IVideoDataAccess Members

        public bool GetVideoData(DateTime timeStamp, IVideoDataAccess.matchCriterion matchCriterion, bool keyFrameOnly, ref GenericByteData rByteData)
        {
            int matchIndex = GetMatchingFrameIndex(timeStamp, matchCriterion, keyFrameOnly);

            if (matchIndex == -1)
                return false;

            // Wraps the matched frame's buffer for the decoder. When nothing matches, rByteData is
            // left untouched.
            rByteData = new GenericByteData(_currentGop.GetGenericFrame(matchIndex).FrameBuffer);
            return true;
        }

        public bool HasVideoData(DateTime timeStamp, IVideoDataAccess.matchCriterion matchCriterion, bool keyFrameOnly)
        {
            int matchIndex = GetMatchingFrameIndex(timeStamp, matchCriterion, keyFrameOnly);

            return (matchIndex != -1);
        }

        public bool GetVideoDataTime(DateTime timeStamp, IVideoDataAccess.matchCriterion matchCriterion, bool keyFrameOnly, ref DateTime timeStampOut)
        {
            int matchIndex = GetMatchingFrameIndex(timeStamp, matchCriterion, keyFrameOnly);

            if (matchIndex == -1)
                return false;

            timeStampOut = _currentGop.GetFrameTime(matchIndex);
            return true;
        }

        #endregion IVideoDataAccess Members

        /// <summary>
        /// Runs the base disposal first, which disposes the encoder, then disposes the decoder.
        /// Both references are cleared even when disposing is false.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            Debug.WriteLine("BT.Dispose (" + disposing + ")");
            base.Dispose(disposing);

            if (disposing)
            {
                if (_decoder != null)
                {
                    _decoder.Dispose();
                }
            }
            _decoder = null;
            _currentGop = null;
        }
    }
}
