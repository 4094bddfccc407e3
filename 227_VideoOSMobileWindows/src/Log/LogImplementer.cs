/*
 * Adapts the portable ILog interface to the static Windows Log helpers through one shared
 * instance.
 */
using System;
using VideoOS.Mobile.Portable.Log;

namespace VideoOS.Mobile.Windows.Log
{
    public class LogImplementer : ILog
    {
        private LogImplementer() { }
        
        public static ILog Instance = new LogImplementer();

        /// <summary>
        /// Info and Error reach the log file, and Debug does only while Log.TraceFlag is set.
        /// Audit, Config, Other and Trace are dropped, and values outside the enum throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void Log(LogContent content, string origin, string text, object dump = null)
        {
            switch (content)
            {
                case LogContent.Info:
                    Windows.Log.Log.Info(origin, text);
                    break;
                case LogContent.Debug:
                    Windows.Log.Log.Debug(origin, text);
                    break;
                case LogContent.Audit:
                case LogContent.Config:
                case LogContent.Other:
                    // Ignore as not used by Mobile.
                    break;
                case LogContent.Error:
                    Windows.Log.Log.Error(origin, text);
                    break;
                case LogContent.Trace:
                    // Ignore as not used by Mobile.
                    break;
                default:
                    throw new ArgumentOutOfRangeException("content");
            }
        }
    }
}
