/*
 * Accumulates wall-clock timings from StartMeasure/EndMeasure pairs and keeps the last, minimum,
 * maximum and total time plus the count; each EndMeasure measures from the most recent
 * StartMeasure.
 */
using System;

namespace VideoOS.Mobile.Portable.Utilities
{
    public class ExecutionTimeMeter
    {
        private TimeSpan _totalTime;
        private long _totalMeasures;
        private TimeSpan _lastMeasaure;
        private TimeSpan _maxMeasure;
        private TimeSpan _minMeasure;

        private DateTime _starTime;

        public TimeSpan TotalTimeSpan => new TimeSpan(_totalTime.Ticks);
        public long TotalMeasures => _totalMeasures;

        public TimeSpan LastMeasure => new TimeSpan(_lastMeasaure.Ticks);

        public TimeSpan MaxMeasure => new TimeSpan(_maxMeasure.Ticks);

        public TimeSpan MinMeasure => new TimeSpan(_minMeasure.Ticks);

        /// <summary>
        /// With no measures this returns zero.
        /// </summary>
        public TimeSpan AverageMeasure => _totalMeasures == 0 ? TimeSpan.Zero : TimeSpan.FromMilliseconds(_totalTime.TotalMilliseconds/_totalMeasures);

        public ExecutionTimeMeter()
        {
            _totalMeasures = 0;
            _totalTime = new TimeSpan(0);
            _lastMeasaure = new TimeSpan(0);
            _maxMeasure = new TimeSpan(0);
            // The minimum starts at TimeSpan.MaxValue so the first measure always replaces it;
            // until then MinMeasure reports MaxValue.
            _minMeasure = TimeSpan.MaxValue;
        }

        public void StartMeasure()
        {
            _starTime = DateTime.UtcNow;
        }

        public void EndMeasure()
        {
            // Calling EndMeasure twice after one start counts two overlapping spans from the same
            // start time.
            _lastMeasaure = DateTime.UtcNow - _starTime;
            // Measures of 10, 20 and 60 ms give a total of 90, a count of 3, an average of 30, a
            // minimum of 10 and a maximum of 60.
            _totalMeasures++;
            _totalTime = _totalTime.Add(_lastMeasaure);
            // set _minMeasure
            if (_minMeasure > _lastMeasaure)
            {
                _minMeasure = _lastMeasaure;
            }
            // set _maxMeasure
            if (_maxMeasure < _lastMeasaure)
            {
                _maxMeasure = _lastMeasaure;
            }
        }
    }
}
