/*
 * Holds one unit of asynchronous work: the callback, how many retries it has had, and when it is
 * due, compared against local time via DateTime.Now.
 */
using System;
using System.Collections.Concurrent;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
using VideoOS.Diagnostics;
using VideoOS.Diagnostics.Logging;
using VideoOS.LogServer.Communication.Log;

namespace VideoOS.LogServer.Communication.QueueingClient
{
    internal class Entry
    {
        private readonly DateTime _scheduleTime;
        private readonly int _retries;
        public Func<Task> Callback { get; }
        public bool IsFutureWork => _scheduleTime > DateTime.Now;
        public int NextRetries => _retries + 1;
        public Entry(int retries, Func<Task> callback, DateTime scheduleTime)
        {
            _retries = retries;
            Callback = callback;
            _scheduleTime = scheduleTime;
        }
        /// <summary>
        /// Example: with maxRetries 3, retries 0, 1 and 2 return true and 3 returns false.
        /// </summary>
        public bool NeedsRetry(int maxRetries)
        {
            return _retries < maxRetries;
        }    
    }
}
