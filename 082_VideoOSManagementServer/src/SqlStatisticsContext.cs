using System;
using System.Collections.Generic;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The traced methods a request thread is in, for attributing database calls to them while statistics are
    /// collected (off unless turned on; the request tracer enters and leaves it around every traced method).
    /// </summary>
    internal static class SqlStatisticsContext
    {
        [ThreadStatic]
        private static Stack<string> _methods;

        internal static bool CollectingStatistics { get; set; }

        /// <summary>The innermost traced method of this thread, or null.</summary>
        internal static string CurrentMethod
        {
            get { return _methods != null && _methods.Count > 0 ? _methods.Peek() : null; }
        }

        internal static void Enter(string methodName)
        {
            (_methods ?? (_methods = new Stack<string>())).Push(methodName);
        }

        internal static void Leave(string methodName)
        {
            if (CurrentMethod == methodName)
                _methods.Pop();
        }
    }
}
