using System;
using VideoOS.Platform.MediaProcessing;
using VideoOS.Platform.Primitives;
using VideoOS.Common.Integration.Media;

namespace VideoOS.Common.Media
{
    /// <summary>
    /// Exposes methods for decoding and transcoding live video frames.
    /// The LiveTranscoder should be used for one live stream only.
    /// </summary>
    /// <remarks>
    /// The instances of this class should always be Disposed when they are no longer needed.
    /// </remarks>
    internal class LiveTranscoder : TranscoderBase, IImageConsumer, ILiveTranscoder
    {
        /// <summary>
        /// One decoder per instance holds reference state for a single stream, so frames from two
        /// streams must never be interleaved here.
        /// </summary>
        private SequentialVideoDecoder _decoder;
        private GenericGop _currentGop;
        /// <summary>
        /// Index of the next frame in _currentGop still to be decoded; frames below it have already
        /// been fed to the decoder.
        /// </summary>
        private int _frameIdx;
        /// <summary>
        /// Holds only the most recent decoder output until it is handed out; ownership passes to
        /// the caller of DecodeLatestToIndex.
        /// </summary>
        private Image _lastDecodedImage;

        /// <summary>
        /// Initializes a new instance of the <see cref="LiveTranscoder"/> class.
        /// </summary>
        /// <param name="useNvidia">If true, the Nvidia decoder will be used. </param>
        public LiveTranscoder(bool useNvidia)
        {
            _decoder = new SequentialVideoDecoder();
            // Low delay asks the decoder to emit images as soon as possible instead of holding
            // frames back for reordering.
            _decoder.Parameters.LowDelay = true;
            // The decoder delivers images back through OnImage on this object.
            _decoder.Consumer = this;
            _decoder.Parameters.Implementation = useNvidia ? ConfiguredHardwareAcceleration : VideoDecoderParameters.decoderImplementation_t.none;
        }

        /// <summary>
        /// Decodes the stream to a specified frame and return a bitmap containing the image.
        /// Used for still image retrievals.
        /// </summary>
        /// <param name="gop">The GOP to decode.</param>
        /// <param name="frameIndex">Index of the frame to decode to.</param>
        /// <param name="immediateImageRequired">Force empyting codec buffers. False may give a new image later. </param>
        /// <returns>A bitmap wrapper returning System.Drawing.Bitmap</returns>
        public IBitmapWrapper DecodeLatestToIndexBitmap(GenericGop gop, int frameIndex, bool immediateImageRequired)
        {
            IBitmapWrapper bitmap = null;
            Image i = DecodeLatestToIndex(gop, frameIndex, immediateImageRequired);
            if (i != null)
            {
                bitmap = new BitmapWrapper(i);
            }
            return bitmap;
        }
        /// <summary>
        /// Feeds frames up to and including frameIdx and returns the newest image, or null if none
        /// was produced or the instance is disposed. The caller owns and must dispose the result.
        /// </summary>
        private Image DecodeLatestToIndex(GenericGop gop, int frameIdx, bool immediateImageRequired)
        {
            // Serializes decoding with Dispose and other callers, since decoder state and the GOP
            // position are shared.
            lock (this)
            {
                if (disposed)
                {
                    return null;
                }

                // Decode as many frames as necessary until we reach the frame specified by frameIndex
                // When gop is new, start decoding from beginning of GOP to index.
                if (_currentGop != gop)
                {
                    _currentGop = gop;
                    _frameIdx = 0;
                }

                // Resumes from the saved position, so asking for frame 5 after frame 3 decodes
                // only frames 4 and 5. Asking for an earlier index in the same GOP decodes nothing
                // more.
                while (_frameIdx <= frameIdx)
                {
                    using (GenericByteData data = new GenericByteData(_currentGop.GetFrame(_frameIdx).FrameBuffer))
                    {
                        _decoder.Decode(data);
                    }

                    ++_frameIdx;
                }

                if (immediateImageRequired)
                {
                    // Drains frames the decoder is still buffering so an image is available now;
                    // without it the image may arrive on a later call.
                    _decoder.EndStream();
                }

                Image img = _lastDecodedImage;
                // Cleared so the same image is not returned twice and is not disposed here after
                // the caller takes ownership.
                _lastDecodedImage = null;
                img?.Normalize();
                return img;
            }
        }

        public void OnError()
        {
        }

        public void OnException(Exception ex)
        {
        }

        /// <summary>
        /// Not locked itself; relies on being called from inside Decode or EndStream while
        /// DecodeLatestToIndex holds the lock.
        /// </summary>
        public void OnImage(Image image)
        {
            // The decoder will call OnImage for each successfully decoded frame. If several
            // frames are decoded in one call, the decoder might also call OnImage more than
            // once per Decode() call. Only the last image is actually interesting to us in
            // current use case. The previous images are simply open references that must be
            // disposed.
            if (_lastDecodedImage != null)
            {
                _lastDecodedImage.Dispose();
            }

            _lastDecodedImage = image;
        }

        /// <summary>
        /// Converts a specific frame in a GOP to a Jpeg image. The whole GOP is decoded if necessary.
        /// </summary>
        /// <param name="gop">The GOP</param>
        /// <param name="frameIndex">Index of the frame.</param>
        /// <param name="qualityLevel">The quality level, either 1 (best), 2 or 3 (worst).</param>
        /// <param name="resizeFactor">Resize factor, between 0 and 1.0
        /// The decoded image is resized with the given factor.</param>
        /// <param name="privacyMask">The privacy mask. May be null if there's no privacy mask.</param>
        /// <param name="frameJpegInfo">Information about the frame necessary to determine if the frame
        /// actually contains a Jpeg image. This parameter is optional. Use null if you have
        /// no such information. Type: VideoFrameJpegInfo</param>
        /// <param name="immediateImageRequired">The decoder might buffer for decoding of frames, resulting in no immediate image.
        /// This forces an empty of buffered input for image to be produced.</param>
        /// <returns>The Jpeg image, or null if no image could be produced.</returns>
        public JpegWithTime ConvertToJpeg(GenericGop gop, int frameIndex, int qualityLevel,
            double resizeFactor, PrivacyMaskConfiguration privacyMask, VideoFrameJpegInfo frameJpegInfo, bool immediateImageRequired)
        {
            if (disposed)
            {
                throw new ObjectDisposedException(GetType().ToString());
            }

            if (gop == null)
            {
                throw new ArgumentNullException(nameof(gop));
            }

            ReadOnlySharedBuffer jpegData = null;
            // Frame time is used when the JPEG is taken straight from the stream. A decoded image
            // replaces it with the image's own timestamp.
            DateTime timestamp = gop.GetFrameTime(frameIndex);

            try
            {
                // A privacy mask needs pixel access, so copying an existing JPEG frame is only
                // tried without one.
                if (privacyMask == null)
                {
                    jpegData = GetJpegDataIfJpegFrame(gop, qualityLevel, resizeFactor, frameJpegInfo);
                }

                // Falls back to decoding when the frame is not already a JPEG or could not be
                // taken directly.
                if (jpegData == null)
                {
                    // The decoded image is disposed here because only the encoded JPEG bytes leave
                    // this method.
                    using (Image decodedImage = DecodeLatestToIndex(gop, frameIndex, immediateImageRequired))
                    {
                        if (decodedImage != null)
                        {
                            jpegData = ConvertImageToJpegData(decodedImage, qualityLevel, resizeFactor, privacyMask);
                            timestamp = decodedImage.TimeStamp;
                        }
                    }
                }
            }
            catch
            {
                // Return null - no living thing here
            }

            // Every failure, including exceptions, ends as null, so callers only need a null
            // check.
            return jpegData == null ? null : new JpegWithTime(jpegData, timestamp);
        }

        /// <summary>
        /// Converts a specific frame in a GOP to a Jpeg image. The whole GOP is decoded if necessary.
        /// </summary>
        /// <param name="gop">The GOP</param>
        /// <param name="frameIndex">Index of the frame.</param>
        /// <param name="maxWidth">Max width of resized image. If 'keepAspectRatio' is false image will be stretched to fit width and height.</param>
        /// <param name="maxHeight">Max height of resized image. If 'keepAspectRatio' is false image will be stretched to fit width and height.</param>
        /// <param name="keepAspectRatio">If true, image aspect ratio is preserved. Image can then be max width x height, in the limited dimension.
        /// If false, the image is stretched/shrinked to fit maxWidth x maxHeight.</param>
        /// <param name="allowUpsizing">If true, a too small image will be upsized to at least maxWidth x maxHeight. </param>
        /// <param name="privacyMask">The privacy mask. May be null if there's no privacy mask.</param>
        /// <param name="immediateImageRequired">The decoder might buffer for decoding of frames, resulting in no immediate image.
        /// This forces an empty of buffered input for image to be produced.</param>
        /// <returns>The Jpeg image, or null if no image could be produced.</returns>
        public JpegWithTime ConvertToJpeg(GenericGop gop, int frameIndex, int maxWidth, int maxHeight, bool keepAspectRatio, bool allowUpsizing, PrivacyMaskConfiguration privacyMask, bool immediateImageRequired)
        {
            if (disposed)
            {
                throw new ObjectDisposedException(GetType().ToString());
            }

            ReadOnlySharedBuffer jpegData = null;
            // Stays MinValue only when no image is produced, and then null is returned anyway.
            DateTime timestamp = DateTime.MinValue;

            try
            {
                // A null gop is not checked here and makes DecodeLatestToIndex throw, which the
                // catch turns into a null result.
                using (Image decodedImage = DecodeLatestToIndex(gop, frameIndex, immediateImageRequired))
                {
                    if (decodedImage != null)
                    {
                        jpegData = ConvertImageToJpegData(decodedImage, maxWidth, maxHeight, keepAspectRatio, allowUpsizing, privacyMask);
                        timestamp = decodedImage.TimeStamp;
                    }
                }
            }
            catch
            {
                // Return null - no living thing here
            }

            return jpegData == null ? null : new JpegWithTime(jpegData, timestamp);
        }

        protected override void Dispose(bool disposing)
        {
            // The base runs first; the 'disposed' flag it sets makes later decode calls return
            // null.
            base.Dispose(disposing);
            if (disposing)
            {
                if (_decoder != null)
                {
                    _decoder.Dispose();
                }

                if (_lastDecodedImage != null)
                {
                    _lastDecodedImage.Dispose();
                }
            }

            // Cleared even when finalizing, so no stale references survive.
            _decoder = null;
            _lastDecodedImage = null;
            _currentGop = null;
        }
    }
}
