using System.Diagnostics;

namespace VideoOS.RemoteClient.Application.Common
{
    /// <summary>
    /// Add code to location where you want to measure time spent from start to next split point
    /// </summary>
    public class StopwatchWrapper
    {
        private static StopwatchWrapper _instance;
        private Stopwatch _stopwatch;
        private long _lastSplitTime;

        private StopwatchWrapper()
        {
            _stopwatch = new Stopwatch();
        }

        /// <summary>
        /// Created on first use. All static members share this one stopwatch.
        /// </summary>
        private static StopwatchWrapper Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new StopwatchWrapper();
                }

                return _instance;
            }
        }

        /// <summary>
        /// The compiler drops calls to these methods, and the evaluation of their arguments, unless
        /// DEBUG is defined where they are called.
        /// </summary>
        [Conditional("DEBUG")]
        public static void Reset()
        {
            Instance._stopwatch.Reset();
        }

        [Conditional("DEBUG")]
        public static void Start()
        {
            Instance._stopwatch.Start();
        }

        /// <summary>
        /// Mark a split point
        /// </summary>
        [Conditional("DEBUG")]
        public static void Split(string debugInfo)
        {
            // Counts from the first Start after the last Reset.
            long curTime = Instance._stopwatch.ElapsedMilliseconds;
            Instance._lastSplitTime = curTime;
        }
    }
}
