using System;

using VideoOS.Common.Integration.Media;

namespace VideoOS.Recorder.WebServer
{
    /// <summary>
    /// This class steps through the frames of one picture group, keeping a reference to it between
    /// calls. Moving to the next group is left to the caller, which passes a new group into one of
    /// the overloads that take a gop.
    /// </summary>
    internal sealed class FrameBrowseLayer
    {
        /// <summary>
        /// This holds a counted reference to the current group. Clear and Update must be used to
        /// change it so that the reference count stays balanced.
        /// </summary>
        private GopInfo _currentGopInfo = new GopInfo();

        internal sealed class FrameInfo
        {
            /// <summary>
            /// GenericFrame
            /// </summary>
            internal GenericFrame Frame;

            /// <summary>
            /// Time as Unix Time for previous frame
            /// </summary>
            internal DateTime PrevTime;

            /// <summary>
            /// Time as Unix Time for next frame
            /// </summary>
            internal DateTime NextTime;

            /// <summary>
            /// Sequence number for the frame
            /// </summary>
            internal long? FrameSequenceNumber;

            /// <summary>
            /// Motion level for the frame
            /// </summary>
            internal int? FrameMotionLevel;

            /// <summary>
            /// Frame, PrevTime and NextTime let the client step one frame back or forward. At the
            /// edges of a group, those times come from the neighbouring time slices.
            /// </summary>
            internal FrameInfo(GenericFrame frame, DateTime prevTime, DateTime nextTime,
                long? frameSequenceNumber,
                int? frameMotionLevel)
            {
                Frame = frame;
                PrevTime = prevTime;
                NextTime = nextTime;
                FrameSequenceNumber = frameSequenceNumber;
                FrameMotionLevel = frameMotionLevel;
            }
        }

        internal sealed class GopInfo
        {
            internal GenericGop Gop = null;
            internal int CurrentIndex = -1;

            /// <summary>
            /// GoPTimeInterval for the previous frame
            /// </summary>
            internal TimeSlice DtPrev;

            /// <summary>
            /// GoPTimeInterval for the next frame
            /// </summary>
            internal TimeSlice DtNext;

            /// <summary>
            /// Sequence number for the gop
            /// </summary>
            internal long? GopSequenceNumber;

            /// <summary>
            /// Motion level for the gop
            /// </summary>
            internal int? GopMotionLevel;

            internal void Clear()
            {
                if (Gop != null)
                {
                    // This gives up the single reference that Update took.
                    Gop.DecrementReferenceCount();
                }

                Gop = null;
                CurrentIndex = -1;
                DtPrev = new TimeSlice();
                DtNext = new TimeSlice();
                GopSequenceNumber = null;
                GopMotionLevel = null;
            }

            internal void Update(int frameIndex, GenericGop gop, TimeSlice dtPrev, TimeSlice dtNext,
                long? gopSequenceNumber,
                int? gopMotionLevel)
            {
                // The count is raised only when the group actually changes. Moving between frames
                // of the same group therefore does not add extra references.
                var isSame = Gop == gop;
                if (Gop != null && !isSame)
                {
                    Gop.DecrementReferenceCount();
                }

                Gop = gop;
                if (!isSame)
                {
                    // A null gop throws here, because the shown callers always pass a group that
                    // is not null.
                    Gop.IncrementReferenceCount();
                }

                CurrentIndex = frameIndex;
                DtPrev = dtPrev;
                DtNext = dtNext;
                GopSequenceNumber = gopSequenceNumber;
                GopMotionLevel = gopMotionLevel;
            }
        }

        /// <summary>
        /// Sets the frame.
        /// </summary>
        /// <param name="frameIndex">Index of the frame.</param>
        /// <param name="gop">The gop.</param>
        /// <param name="dtPrev">The DT previous.</param>
        /// <param name="dtNext">The DT next.</param>
        /// <param name="sequenceNumber">Frame sequence number. Only applicable for non-playback (live events from bookmark context).</param>
        /// <param name="motionLevel">Motion level. Only applicable for non-playback (live events from bookmark context).</param>
        /// <returns>FrameInfo.</returns>
        private FrameInfo SetFrame(int frameIndex, GenericGop gop, TimeSlice dtPrev, TimeSlice dtNext,
            long? sequenceNumber,
            int? motionLevel)
        {
            // A null frame leaves the current group and index unchanged and returns null.
            var backgroungReturnValue = gop.GetGenericFrame(frameIndex);
            if (backgroungReturnValue != null)
            {
                // previous timestamp
                DateTime prevTime;
                if (frameIndex > 0)
                {
                    prevTime = gop.GetFrameTime(frameIndex - 1);
                }
                else
                {
                    // For the first frame, the previous time is the end of the previous slice when
                    // that slice is valid. Otherwise it falls back to the frame's own timestamp,
                    // so PrevTime equals the frame time.
                    prevTime = dtPrev.IsValid ? dtPrev.EndTimestamp : backgroungReturnValue.Timestamp;
                }

                // next timestamp
                DateTime nextTime;
                // Example: for a group of 5 frames at index 3, 4 > 3, so the time of frame 4 is
                // used. At index 4 the next slice, or the frame itself, is used instead.
                if ((gop.FrameCount - 1) > frameIndex)
                {
                    nextTime = gop.GetFrameTime(frameIndex + 1);
                }
                else
                {
                    nextTime = dtNext.IsValid ? dtNext.BeginTimestamp : backgroungReturnValue.Timestamp;
                }

                // The current group is updated only after the frame was fetched successfully. This
                // keeps stepping consistent with the frame that was last returned.
                _currentGopInfo.Update(frameIndex, gop, dtPrev, dtNext, sequenceNumber, motionLevel);
                return new FrameInfo(backgroungReturnValue, prevTime, nextTime, sequenceNumber, motionLevel);
            }

            return null;
        }

        private FrameInfo SetFrame(int frameIndex)
        {
            // This reuses the stored group with its slices, sequence number and motion level, so
            // frames in the same group carry the same metadata.
            return SetFrame(frameIndex, _currentGopInfo.Gop, _currentGopInfo.DtPrev, _currentGopInfo.DtNext,
                _currentGopInfo.GopSequenceNumber, _currentGopInfo.GopMotionLevel);
        }

        /// <summary>
        /// Handles the begin.
        /// </summary>
        /// <param name="gop">The gop.</param>
        /// <param name="dtPrev">The DT previous.</param>
        /// <param name="dtNext">The DT next.</param>
        /// <param name="sequenceNumber">Frame sequence number. Only applicable for non-playback (live events from bookmark context).</param>
        /// <param name="motionLevel">Motion level. Only applicable for non-playback (live events from bookmark context).</param>
        /// <returns>FrameInfo.</returns>
        public FrameInfo HandleBegin(GenericGop gop, TimeSlice dtPrev, TimeSlice dtNext,
            long? sequenceNumber,
            int? motionLevel)
        {
            // clear current gop information
            _currentGopInfo.Clear();

            // The current group is cleared before this null check, so a null gop also drops the
            // frame cursor that was held before.
            if (gop == null)
            {
                return null;
            }

            return SetFrame(0, gop, dtPrev, dtNext, sequenceNumber, motionLevel);
        }

        /// <summary>
        /// Handles the end.
        /// </summary>
        /// <param name="gop">The gop.</param>
        /// <param name="dtPrev">The DT previous.</param>
        /// <param name="dtNext">The DT next.</param>
        /// <param name="sequenceNumber">Frame sequence number. Only applicable for non-playback (live events from bookmark context).</param>
        /// <param name="motionLevel">Motion level. Only applicable for non-playback (live events from bookmark context).</param>
        /// <returns>FrameInfo.</returns>
        public FrameInfo HandleEnd(GenericGop gop, TimeSlice dtPrev, TimeSlice dtNext,
            long? sequenceNumber,
            int? motionLevel)
        {
            // clear current gop information
            _currentGopInfo.Clear();

            if (gop == null)
            {
                return null;
            }

            return SetFrame(gop.FrameCount - 1, gop, dtPrev, dtNext, sequenceNumber, motionLevel);
        }

        /// <summary>
        /// Handles the goto.
        /// </summary>
        /// <param name="requestTime">The request time.</param>
        /// <returns>FrameInfo.</returns>
        public FrameInfo HandleGoto(DateTime requestTime)
        {
            // check if we are in range
            if (_currentGopInfo.Gop == null)
            {
                return null;
            }

            // The bounds are inclusive on both ends. Outside them, null is returned and the
            // current group is kept.
            if ((requestTime < _currentGopInfo.Gop.BeginTimestamp) ||
                (requestTime > _currentGopInfo.Gop.EndTimestamp))
            {
                return null;
            }

            var index = _currentGopInfo.Gop.FindFrameIndex(requestTime, GopMediaSearchCriteria.Nearest, true);

            return SetFrame(index);
        }

        /// <summary>
        /// Handles the goto.
        /// </summary>
        /// <param name="requestTime">The request time.</param>
        /// <param name="gop">The gop.</param>
        /// <param name="dtPrev">The DT previous.</param>
        /// <param name="dtNext">The DT next.</param>
        /// <param name="sequenceNumber">Frame sequence number. Only applicable for non-playback (live events from bookmark context).</param>
        /// <param name="motionLevel">Motion level. Only applicable for non-playback (live events from bookmark context).</param>
        /// <returns>FrameInfo.</returns>
        public FrameInfo HandleGoto(DateTime requestTime, GenericGop gop, TimeSlice dtPrev, TimeSlice dtNext,
            long? sequenceNumber,
            int? motionLevel)
        {
            if (gop == null)
            {
                return null;
            }

            // A group with a single frame skips the search and always gives index 0.
            var index = gop.FrameCount == 1
                ? 0
                : gop.FindFrameIndex(requestTime, GopMediaSearchCriteria.Nearest, true);

            return SetFrame(index, gop, dtPrev, dtNext, sequenceNumber, motionLevel);
        }

        /// <summary>
        /// Handles the next.
        /// </summary>
        /// <returns>FrameInfo.</returns>
        public FrameInfo HandleNext()
        {
            // check if we are in range
            if (_currentGopInfo.Gop == null)
            {
                return null;
            }

            if (_currentGopInfo.CurrentIndex < (_currentGopInfo.Gop.FrameCount - 1))
            {
                return SetFrame(_currentGopInfo.CurrentIndex + 1);
            }
            // Stepping past the last frame releases the group and returns null. The caller must
            // then supply the next group, and until it does, later steps also return null.
            _currentGopInfo.Clear();
            return null;
        }

        /// <summary>
        /// Handles the next.
        /// </summary>
        /// <param name="requestTime">The request time.</param>
        /// <returns>FrameInfo.</returns>
        public FrameInfo HandleNext(DateTime requestTime)
        {
            // check if we are in range
            if (_currentGopInfo.Gop == null)
            {
                return null;
            }

            // The end timestamp is excluded, because there cannot be a next key frame after it
            // inside this group.
            if (requestTime < _currentGopInfo.Gop.BeginTimestamp ||
                requestTime >= _currentGopInfo.Gop.EndTimestamp)
            {
                return null;
            }

            var index = _currentGopInfo.Gop.FindFrameIndex(requestTime, GopMediaSearchCriteria.After, true);

            return SetFrame(index);
        }

        /// <summary>
        /// Handles the next.
        /// </summary>
        /// <param name="gop">The gop.</param>
        /// <param name="dtPrev">The DT previous.</param>
        /// <param name="dtNext">The DT next.</param>
        /// <param name="sequenceNumber">Frame sequence number. Only applicable for non-playback (live events from bookmark context).</param>
        /// <param name="motionLevel">Motion level. Only applicable for non-playback (live events from bookmark context).</param>
        /// <param name="moveLast">if set to <c>true</c> then position to last, otherwise first.</param>
        /// <returns>FrameInfo.</returns>
        public FrameInfo HandleNext(GenericGop gop, TimeSlice dtPrev, TimeSlice dtNext,
            long? sequenceNumber,
            int? motionLevel,
            bool moveLast = false)
        {
            // No null check is made here, unlike in HandleBegin and HandleEnd, so the caller must
            // pass a group.
            var index = moveLast ? gop.FrameCount - 1 : 0;

            return SetFrame(index, gop, dtPrev, dtNext, sequenceNumber, motionLevel);
        }

        /// <summary>
        /// Handles the next.
        /// </summary>
        ///  <param name="requestTime">The request time.</param>
        /// <param name="gop">The gop.</param>
        /// <param name="dtPrev">The DT previous.</param>
        /// <param name="dtNext">The DT next.</param>
        /// <param name="sequenceNumber">Frame sequence number. Only applicable for non-playback (live events from bookmark context).</param>
        /// <param name="motionLevel">Motion level. Only applicable for non-playback (live events from bookmark context).</param>
        /// <returns>FrameInfo.</returns>
        public FrameInfo HandleNext(DateTime requestTime, GenericGop gop, TimeSlice dtPrev, TimeSlice dtNext,
            long? sequenceNumber, int? motionLevel)
        {
            var index = gop.FindFrameIndex(requestTime, GopMediaSearchCriteria.After, true);

            return SetFrame(index, gop, dtPrev, dtNext, sequenceNumber, motionLevel);
        }

        /// <summary>
        /// Handles the previous.
        /// </summary>
        /// <returns>FrameInfo.</returns>
        public FrameInfo HandlePrevious()
        {
            // check if we are in range
            if (_currentGopInfo.Gop == null)
            {
                return null;
            }

            // At index 0 the group is released, in the same way as at the end in HandleNext.
            if (_currentGopInfo.CurrentIndex > 0)
            {
                return SetFrame(_currentGopInfo.CurrentIndex - 1);
            }

            // receive a new gop
            _currentGopInfo.Clear();
            return null;
        }

        /// <summary>
        /// Handles the previous.
        /// </summary>
        /// <param name="requestTime">The request time.</param>
        /// <returns>FrameInfo.</returns>
        public FrameInfo HandlePrevious(DateTime requestTime)
        {
            // check if we are in range
            if (_currentGopInfo.Gop == null)
            {
                return null;
            }

            // The begin timestamp is excluded, because there cannot be an earlier key frame before
            // it inside this group.
            if (requestTime <= _currentGopInfo.Gop.BeginTimestamp ||
                requestTime > _currentGopInfo.Gop.EndTimestamp)
            {
                return null;
            }

            var index = _currentGopInfo.Gop.FindFrameIndex(requestTime, GopMediaSearchCriteria.Before, true);

            return SetFrame(index);
        }

        /// <summary>
        /// Handles the previous.
        /// </summary>
        /// <param name="gop">The gop.</param>
        /// <param name="dtPrev">The DT previous.</param>
        /// <param name="dtNext">The DT next.</param>
        /// <param name="sequenceNumber">Frame sequence number. Only applicable for non-playback (live events from bookmark context).</param>
        /// <param name="motionLevel">Motion level. Only applicable for non-playback (live events from bookmark context).</param>
        /// <param name="moveFirst">if set to <c>true</c> then move to first, otherwise last.</param>
        /// <returns>FrameInfo.</returns>
        public FrameInfo HandlePrevious(GenericGop gop, TimeSlice dtPrev, TimeSlice dtNext,
            long? sequenceNumber,
            int? motionLevel,
            bool moveFirst = false)
        {
            // This moves to the last frame by default, because stepping backwards into a group
            // starts at its end.
            var index = moveFirst ? 0 : gop.FrameCount - 1;
            return SetFrame(index, gop, dtPrev, dtNext, sequenceNumber, motionLevel);
        }

        /// <summary>
        /// Handles the previous.
        /// </summary>
        /// <param name="requestTime">The request time.</param>
        /// <param name="gop">The gop.</param>
        /// <param name="dtPrev">The DT previous.</param>
        /// <param name="dtNext">The DT next.</param>
        /// <param name="sequenceNumber">Frame sequence number. Only applicable for non-playback (live events from bookmark context).</param>
        /// <param name="motionLevel">Motion level. Only applicable for non-playback (live events from bookmark context).</param>
        /// <returns>FrameInfo.</returns>
        public FrameInfo HandlePrevious(DateTime requestTime, GenericGop gop, TimeSlice dtPrev, TimeSlice dtNext,
            long? sequenceNumber, int? motionLevel)
        {
            var index = gop.FindFrameIndex(requestTime, GopMediaSearchCriteria.Before, true);

            return SetFrame(index, gop, dtPrev, dtNext, sequenceNumber, motionLevel);
        }
    }
}
