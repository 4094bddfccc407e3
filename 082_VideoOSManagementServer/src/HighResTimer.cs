/*
 * Measures elapsed time from Stopwatch tick counts. Instances record a start and a stop tick and
 * report the gap through Duration, scaled by a settable factor. The static Timestamp and
 * ElapsedTime let callers time spans without an instance, using the default microsecond factor.
 */
using System.Diagnostics;

namespace VideoOS.Management.Server
{
    internal class HighResTimer
    {
        internal double ConversionFactor
        {
            get
            {
                return _conversionFactor;
            }
            set
            {
                _conversionFactor = value;
            }
        }

        internal static long Timestamp
        {
            get
            {
                return Stopwatch.GetTimestamp();
            }
        }

        internal long Duration
        {
            get
            {
                return HighResTimer.DiffTime(_startTime, _stopTime, this._conversionFactor);
            }
        }

        internal void Start()
        {
            _startTime = Stopwatch.GetTimestamp();
        }

        internal void Stop()
        {
            _stopTime = Stopwatch.GetTimestamp();
        }

        internal void Reset()
        {
            _startTime = 0;
            _stopTime = 0;
            _conversionFactor = _defaultConversionFactor;
        }

        internal static long ElapsedTime(long start, long stop)
        {
            return DiffTime(start, stop, _defaultConversionFactor);
        }

        /// <summary>
        /// Divides the tick gap by Stopwatch.Frequency to get seconds, then scales the result. With
        /// a Frequency of 10,000,000 and a gap of 25,000 ticks, that is 0.0025 s times 1,000,000,
        /// or 2500 µs. A stop before the start is clamped, so the result is 0 and never negative.
        /// </summary>
        private static long DiffTime(long start, long stop, double conversionFactor)
        {
            if (stop < start)
            {
                stop = start;
            }
            // we use the double for better granularity.
            double elapsedTicks = (double)(stop - start) /
                                  Stopwatch.Frequency;
            return (long)(conversionFactor * elapsedTicks);
        }

        private long _startTime;
        private long _stopTime;
        private double _conversionFactor = _defaultConversionFactor;
        static double _defaultConversionFactor = 1000000; // conversion to usecs
    }
}
