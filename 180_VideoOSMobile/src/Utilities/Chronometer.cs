/*
 * Measures elapsed UTC wall time since the last Reset and logs it at Info level; without a prior
 * Reset the span is counted from DateTime.MinValue.
 */
using System;
using VideoOS.Mobile.Portable.Log;

namespace VideoOS.Mobile.Utilities
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    public class Chronometer
    {
        private DateTime _startTime;

        public void Reset()
        {
            _startTime = DateTime.UtcNow;
        }

        public void MeasureAndPrintTime(string origin, string timeDescription)
        {
            TimeSpan spent = DateTime.UtcNow.Subtract(_startTime);
            Log.Info(origin, $"{timeDescription}: {spent.ToString()}");
        }
    }
}
