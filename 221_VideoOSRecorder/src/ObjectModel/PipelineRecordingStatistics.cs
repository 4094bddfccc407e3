/*
 * Estimates what percentage of the expected recording frame rate is actually being recorded. Add
 * registers frame counts with a registration time and an expiry. GetStatistics picks recent
 * entries, prunes expired ones and turns the picked entries into frames per second against the
 * expected rate. Update replaces the expected rates and discards history only when they change.
 * All entry access happens under _sync.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Recorder.ObjectModel
{
    internal sealed class PipelineRecordingStatistics
    {
        /// <summary>
        /// Primary selection window: only entries registered within this many seconds before the
        /// query time are used, if at least two exist.
        /// </summary>
        public int SecondsToLookBack => 5;

        private double _expectedRecordingFps;
        private double _expectedSecondsBetweenKeyFrames;

        private readonly List<GopInfoRecording> _entries = new List<GopInfoRecording>();
        private readonly object _sync = new object();

        public void Update(double expectedRecordingFps, double expectedSecondsBetweenKeyFrames)
        {
            // Identical values return before validation and keep the history. Any change clears
            // all entries, since they were measured against the old expectation.
            if (_expectedRecordingFps == expectedRecordingFps && _expectedSecondsBetweenKeyFrames == expectedSecondsBetweenKeyFrames)
                return;
            if (Double.IsNaN(expectedRecordingFps))
                throw new ArgumentException("The value must be a valid number.", nameof(expectedRecordingFps));
            if (Double.IsNaN(expectedSecondsBetweenKeyFrames))
                throw new ArgumentException("The value must be a valid number.", nameof(expectedSecondsBetweenKeyFrames));

            lock (_sync)
            {
                _expectedRecordingFps = expectedRecordingFps;
                _expectedSecondsBetweenKeyFrames = expectedSecondsBetweenKeyFrames;

                _entries.Clear();
            }
        }

        public void Add(int recordedFrames)
        {
            Add(recordedFrames, DateTime.UtcNow);
        }

        internal void Add(int recordedFrames, DateTime utcNow)
        {
            lock (_sync)
            {
                // An infinite key frame interval registers nothing.
                if (Double.IsInfinity(_expectedSecondsBetweenKeyFrames))
                    return;

                // A registered GOP is expired at normal gap between GOPs x 4.
                // The reason for four is are follows:
                // 1. Gaps between GOPs often varies, thus the variability is "overexpressed".
                // 2. Since some frames has not yet been recorded, we "add" 4 seconds to give them time to be recorded.
                //
                // The normal gap between GOPs is added atop 1, so the expiry is always at least 5 seconds after.
                DateTime ex = utcNow.AddSeconds(Math.Max(5, 1 + 4 * _expectedSecondsBetweenKeyFrames));

                // Expiry is max(5, 1 + 4 × key frame interval) seconds after registration. With a
                // 2 s interval that gives max(5, 9) = 9 s, and with 0.5 s it gives max(5, 3) = 5
                // s.
                _entries.Add(new GopInfoRecording(registeredTime: utcNow, expiry: ex, recordedFrames: recordedFrames));
            }
        }

        public PipelineRecordingStatisticsData GetStatistics()
        {
            return GetStatistics(DateTime.UtcNow);
        }

        internal PipelineRecordingStatisticsData GetStatistics(DateTime utcNow)
        {
            lock (_sync)
            {
                long rp = CalculateRecordedFpsPercent(utcNow);

                return new PipelineRecordingStatisticsData(recordedFpsPercent: rp);
            }
        }

        private long CalculateRecordedFpsPercent(DateTime utcNow)
        {
            // No expected frame rate is reported as 100%, which also avoids dividing by zero.
            if (_expectedRecordingFps.Equals(0))
            {
                return 100;
            }

            // Select the entries to use, then cleanup the "entries"-collection
            GopInfoRecording[] entries = _entries.Where(e => e.RegisteredTime >= utcNow.AddSeconds(-SecondsToLookBack)).ToArray();
            // Fewer than two recent entries cannot give a rate, so it falls back to every
            // unexpired entry. If that still yields one or none, the result is 0%.
            if (entries.Count() <= 1)
                entries = _entries.Where(e => utcNow <= e.Expiry).ToArray();
            if (entries.Count() <= 1)
                entries = new GopInfoRecording[] {};
            // Pruning runs after selection, so entries expiring exactly now are kept and may still
            // be used in this call.
            _entries.RemoveAll(e => e.Expiry < utcNow);

            double actualRecordingFps = CalculateActualRecordingFps(entries);

            // For example, an expected 25 fps with 20 fps measured gives round(100 × 20 / 25) =
            // 80.
            return (long)Math.Round(100 * actualRecordingFps / _expectedRecordingFps, 0);
        }

        /// <summary>
        /// Frames per second between the earliest and latest registration. For example, entries at
        /// t, t+2 and t+4 with 50 frames each give 100 / 4 = 25 fps. Entries at the latest time are
        /// left out because they mark the end of the span. Every entry sharing that latest time is
        /// excluded.
        /// </summary>
        private static double CalculateActualRecordingFps(GopInfoRecording[] entries)
        {
            if (entries.Count() < 2)
                return 0;

            DateTime startTime = entries.Min(e => e.RegisteredTime);

            DateTime endTime = entries.Max(e => e.RegisteredTime);

            double seconds = (endTime.Subtract(startTime)).TotalSeconds;

            // Exclude entries at "end".
            int frames = entries.Where(e => e.RegisteredTime < endTime).Sum(e => e.RecordedFrames);

            // All entries registered at the same instant give a zero span, which yields 0 instead
            // of a division by zero.
            if (seconds <= 0)
                return 0;

            return frames / seconds;
        }
    }
}
