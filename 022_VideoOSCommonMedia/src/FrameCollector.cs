using System.Collections.Generic;
using System;
using VideoOS.IO.Drivers.Interop;
using VideoOS.Platform.MediaProcessing;
using VideoOS.Platform.Primitives;
using VideoOS.Common.Integration.Media;

namespace VideoOS.Common.Media
{
    /// <summary>
    /// Handles collection of audio and video frames into GOPs of decodable frames that can be cached for
    /// uninterrupted playback, and fast frame seeking. Also performs transcoding from streams to a
    /// normalized data representation.
    /// </summary>
    /// <remarks>
    /// The instances of this class are not thread safe.
    /// The instances of this class should always be Disposed when they are no longer needed.
    /// </remarks>
    internal class FrameCollector : IFrameCollector
    {
        /// <summary>
        /// Open GOP that still receives frames. It holds one reference from CreateGop, which passes
        /// on with it when the GOP is reported as completed.
        /// </summary>
        private GenericGop _currentGop;
        private GenericStreamCollectorWrapper genericStreamCollector;
        private ByteDataHeaderAnalyzer byteDataHeaderAnalyzer;
        /// <summary>
        /// Last timestamp handed out for non-video data; each new one must be strictly later.
        /// </summary>
        private DateTime _lastDT = new DateTime(0);
        /// <summary>
        /// Zero by default, so each non-video frame after the first in a GOP closes that GOP unless
        /// a span is set.
        /// </summary>
        private TimeSpan _nonVideoGopTimeSpan = TimeSpan.Zero;

        /// <summary>
        /// Initializes a new instance of the <see cref="FrameCollector"/> class.
        /// </summary>
        /// <param name="nonVideoRecordingDevice">if set to <c>true</c> the data is non-video,
        /// thus only the byte data headers are analyzed</param>
        public FrameCollector(bool nonVideoRecordingDevice)
        {
            // Exactly one of the two analyzers is non-null for the lifetime of the instance, and
            // it decides which AddFrame path runs.
            if (nonVideoRecordingDevice)
            {
                byteDataHeaderAnalyzer = new ByteDataHeaderAnalyzer();
                genericStreamCollector = null;
            }
            else
            {
                genericStreamCollector = new GenericStreamCollectorWrapper();
                byteDataHeaderAnalyzer = null;
            }
        }

        /// <summary>
        /// Sets a GOP limit. When reached, a GOP is determined to have ended.
        /// </summary>
        /// <param name="limit">The new GOP limit.</param>
        public void SetGOPByteCountLimit(int limit)
        {
            // The GOP limits only affect video collection; for non-video devices these calls do
            // nothing.
            if (genericStreamCollector != null)
            {
                genericStreamCollector.SetGOPByteCountLimit(limit);
            }
        }

        /// <summary>
        /// Sets a GOP limit. When reached, a GOP is determined to have ended.
        /// </summary>
        /// <param name="limit">The new GOP limit.</param>
        public void SetGOPFrameCountLimit(int limit)
        {
            if (genericStreamCollector != null)
            {
                genericStreamCollector.SetGOPFrameCountLimit(limit);
            }
        }

        /// <summary>
        /// Sets a GOP limit. When reached, a GOP is determined to have ended.
        /// </summary>
        /// <param name="limit">The new GOP limit.</param>
        public void SetGOPTimeSpanLimit(int limit)
        {
            if (genericStreamCollector != null)
            {
                genericStreamCollector.SetGOPTimeSpanLimit(limit);
            }
        }

        /// <summary>
        /// Sets the time span after which a non-video GOP is completed.
        /// </summary>
        /// <param name="nonVideoGopTimeSpan">The maximum time span of a non-video GOP.</param>
        public void SetNonVideoGopTimeSpan(TimeSpan nonVideoGopTimeSpan)
        {
            _nonVideoGopTimeSpan = nonVideoGopTimeSpan;
        }

        /// <summary>
        /// Adds the specified frame.
        /// </summary>
        /// <param name="frame">The frame.</param>
        /// <param name="decodableFrames">(Out) Collection of decodable frames.</param>
        /// <param name="completedFrameGroups">(Out) Collection of frame groups that are "complete" according to some criterion,
        /// for instance the last frame received starts a new frame group.</param>
        /// <returns>
        /// 0 - if no error on frame added
        /// -3030 - invalid frame seen in stream.
        /// -3031 - first frame does not start a new stream.
        /// -3032 - first start frame time is not set.
        /// </returns>
        public int AddFrame(ReadOnlySharedBuffer frame, ICollection<GenericFrame> decodableFrames, ICollection<GenericGop> completedFrameGroups)
        {
            if (decodableFrames == null)
            {
                throw new ArgumentNullException(nameof(decodableFrames));
            }

            if (completedFrameGroups == null)
            {
                throw new ArgumentNullException(nameof(completedFrameGroups));
            }

            // Output collections are cleared on every call, so callers must take their results
            // before the next AddFrame.
            decodableFrames.Clear();
            completedFrameGroups.Clear();

            if (genericStreamCollector != null)
            {
                return AddAnalyzedFrame(frame, decodableFrames, completedFrameGroups);
            }
            else
            {
                return AddUnanalyzedFrame(frame, decodableFrames, completedFrameGroups);
            }
        }

        // Analyze headers
        private int AddUnanalyzedFrame(ReadOnlySharedBuffer frame, ICollection<GenericFrame> decodableFrames,
          ICollection<GenericGop> completedFrameGroups)
        {
            if (!byteDataHeaderAnalyzer.Analyze(frame, out ByteDataHeaderAnalysisResult result))
            {
                return byteDataHeaderAnalyzer.GetErrorCode();
            }

            ushort sequenceNumber = result.SequenceNumber;
            DateTime timeStamp = result.TimeStamp;

            // Stream timestamps must be strictly monotonic increasing.
            if (timeStamp <= _lastDT)
            {
                // Duplicate or backwards times are bumped 1 ms past the last one. For example,
                // three frames stamped 10:00:00.000 become .000, .001 and .002.
                timeStamp = _lastDT.AddMilliseconds(1);
            }

            _lastDT = timeStamp;

            // The GOP closes once a frame falls more than the span after its first frame. With a 2
            // s span, frames at 0 s, 1 s and 2 s share a GOP and one at 2.5 s starts a new one.
            if (_currentGop != null && timeStamp - _currentGop.BeginTimestamp > _nonVideoGopTimeSpan)
            {
                completedFrameGroups.Add(_currentGop);
                _currentGop = null;
            }

            if (_currentGop == null)
            {
                _currentGop = CreateGop();
            }

            if (_currentGop != null)
            {
                // Wraps the frame in a new shared buffer so the GOP keeps the data after the
                // caller releases the input frame.
                GenericFrame genericFrame = new GenericFrame(new ReadOnlySharedBuffer(frame), timeStamp, sequenceNumber);
                _currentGop.AddFrame(genericFrame);
                decodableFrames.Add(genericFrame);
            }

            return 0;
        }

        // Use GenericStreamCollectorWrapper to retrieve header information.
        // GenericStreamCollectorWrapper will also separate raw I and B/P frame types.
        private int AddAnalyzedFrame(ReadOnlySharedBuffer frame, ICollection<GenericFrame> decodableFrames,
          ICollection<GenericGop> completedFrameGroups)
        {
            if (!genericStreamCollector.AddStreamPacket(frame))
            {
                return genericStreamCollector.CurrentErrorCode;
            }

            RawFrameInfo frameInfo = genericStreamCollector.CurrentFrameInfo;

            // Invalid or partial packets are accepted without error but add nothing to a GOP.
            if (frameInfo.IsValid)
            {
                // A sync frame closes the open GOP and starts a new one, so every GOP begins with
                // an independently decodable frame.
                if (frameInfo.IsSyncFrame)
                {
                    if (_currentGop != null)
                    {
                        completedFrameGroups.Add(_currentGop);
                        _currentGop = null;
                    }

                    _currentGop = CreateGop();
                }

                // Until the first sync frame arrives, no GOP exists and non-sync frames are
                // dropped.
                if (_currentGop != null)
                {
                    GenericFrame genericFrame = new GenericFrame(new ReadOnlySharedBuffer(frame),
                      frameInfo.FrameTime, frameInfo.SequenceNumber);

                    _currentGop.AddFrame(genericFrame);
                    decodableFrames.Add(genericFrame);
                }
            }

            return 0;
        }

        /// <summary>
        /// Flushes all cached frames.
        /// </summary>
        /// <param name="completedFrameGroups">Collection of frame groups that are "complete" according to some criterion,
        /// for instance the last frame received starts a new frame group.</param>
        public void Flush(ICollection<GenericGop> completedFrameGroups)
        {
            if (completedFrameGroups == null)
            {
                throw new ArgumentNullException(nameof(completedFrameGroups));
            }

            // The open GOP is handed over with its reference, so frames collected afterwards start
            // a fresh GOP.
            if (_currentGop != null)
            {
                completedFrameGroups.Add(_currentGop);
                _currentGop = null;
            }
        }

        /// <summary>
        /// Convert one or multiple raw frame buffers to a normalized frame buffer.
        /// </summary>
        /// <param name="rawDriverData">Raw driver stream frames.</param>
        /// <returns>Normalized data content to be added to a frame.</returns>
        public ReadOnlySharedBuffer ConvertFrames(ReadOnlySharedBuffer[] rawDriverData)
        {
            if (rawDriverData == null)
            {
                throw new ArgumentNullException(nameof(rawDriverData));
            }

            try
            {
                ReadOnlySharedBuffer convertedFrameData;
                if (genericStreamCollector != null)
                {
                    // Video data goes through a stream converter that can merge several raw
                    // buffers into one normalized buffer.
                    using (StreamConverter converter = new StreamConverter())
                    {
                        convertedFrameData = converter.ConvertFrames(rawDriverData);
                    }
                }
                else
                {
#pragma warning disable CA2000 // Dispose objects before losing scope. Returned object owned by caller.
                    // Only the first raw buffer is used for non-video data, and an empty array
                    // throws here, ending as null.
                    convertedFrameData = new ReadOnlySharedBuffer(rawDriverData[0]);
#pragma warning restore CA2000 // Dispose objects before losing scope
                }

                return convertedFrameData;
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is rethrown so it is not hidden as an unknown format.
                throw;
            }
            catch (Exception)
            {
                // If we don't know the format of the stream we can't convert it to Media Module buffer.
                return null;
            }
        }

        private static GenericGop CreateGop()
        {
            GenericGop gop = new GenericGop();
            // The collector holds one reference from creation; it is released on Dispose if the
            // GOP was never handed out.
            gop.IncrementReferenceCount();
            return gop;
        }

        #region IDisposable Support
        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool disposed;
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    if (genericStreamCollector != null)
                    {
                        genericStreamCollector.Dispose();
                    }

                    if (byteDataHeaderAnalyzer != null)
                    {
                        byteDataHeaderAnalyzer.Dispose();
                    }

                    if (_currentGop != null)
                    {
                        // Only the still-open GOP is released; completed GOPs already belong to
                        // whoever received them.
                        _currentGop.DecrementReferenceCount();
                    }
                }
            }

            // Set outside the check, so repeated Dispose calls are harmless.
            disposed = true;
        }
        #endregion
    }
}
