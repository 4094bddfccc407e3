/*
 * Reads codec, dimensions and orientation flags from a keyframe's header. Both methods share one
 * size analyser, which is created on first use and released by Dispose. Both report -1 for width
 * and height when the analyser cannot determine them, which makes VideoSize.HasValue false.
 */
using System;
using VideoOS.Common.Integration.Media;
using VideoOS.Platform.MediaProcessing;

namespace VideoOS.Common.Media
{
    internal class SimpleVideoAnalysis : ISimpleVideoAnalysis, IDisposable
    {
        /// <summary>
        /// Created lazily by whichever Find method runs first, and kept until Dispose.
        /// </summary>
        private VideoSizeKeyFrameAnalyzer _sizeAnalyser;
        private bool disposedValue = false;

        /// <summary>
        /// Finds information about the first keyframe from the list.
        /// </summary>
        /// <param name="keyframe">Keyframe that will be analyzed.</param>
        public VideoFrameInfo FindVideoFrameInfo(global::VideoOS.Common.Integration.Media.IFrame keyframe)
        {
            if (keyframe is null)
            {
                throw new ArgumentNullException(nameof(keyframe));
            }

            if (_sizeAnalyser == null)
            {
                _sizeAnalyser = new VideoSizeKeyFrameAnalyzer();
            }
            int width;
            int height;
            using (var genericByteData = new GenericByteData(keyframe.FrameBuffer))
            {
                if (!_sizeAnalyser.Analyze(genericByteData, out width, out height))
                {
                    // A failed analysis is reported as -1 by -1 rather than as an exception; the
                    // codec and flags are still returned.
                    width = -1;
                    height = -1;
                }

                // Colour channels are always reported as 3. Transcoding is flagged when the frame
                // is flipped either way, rotated or interlaced, which is the same rule
                // SimpleJpegAnalysis uses.
                return new VideoFrameInfo((Integration.Media.Codec)genericByteData.CodecType, width, height, 3, (genericByteData.FlippedVertically || genericByteData.FlippedHorizontally || genericByteData.Rotated90Right || genericByteData.Interlaced));
            }
        }

        /// <summary>
        /// Finds the size of the video frame.
        /// </summary>
        /// <param name="keyframe">Keyframe to analyze.</param>
        public VideoSize FindVideoSize(global::VideoOS.Common.Integration.Media.IFrame keyframe)
        {
            if (keyframe is null)
            {
                throw new ArgumentNullException(nameof(keyframe));
            }

            if (_sizeAnalyser == null)
            {
                _sizeAnalyser = new VideoSizeKeyFrameAnalyzer();
            }
            int width;
            int height;
            using (var genericByteData = new GenericByteData(keyframe.FrameBuffer))
            {
                if (!_sizeAnalyser.Analyze(genericByteData, out width, out height))
                {
                    width = -1;
                    height = -1;
                }
            }
            // Built after the byte data is disposed, from the width and height already read out.
            return new VideoSize(width, height);
        }

        /// <summary>
        /// Only the analyser is released, and only on the first call; with disposing false nothing
        /// is freed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Dispose of resources
                    if (_sizeAnalyser != null)
                    {
                        _sizeAnalyser.Dispose();
                        _sizeAnalyser = null;
                    }
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
