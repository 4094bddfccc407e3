using System;
using System.Threading;

namespace VideoOS.UI.Common.Forms
{
    /// <summary>
    /// Calls a handler's Start on a thread of its own once a delay has passed, and its Finish on
    /// that thread when this object is disposed. Disposed within the delay, it calls neither, so
    /// short work shows nothing. Subclasses call Init from their constructor.
    /// </summary>
    public class DelayedCallback : IDisposable
    {
        private readonly ManualResetEvent _disposed = new ManualResetEvent(false);
        private Thread _callbackThread;

        /// <summary>
        /// Starts the wait; with enabled false nothing is ever called.
        /// </summary>
        protected void Init(IDelayedCallbackHandler handler, TimeSpan delay, bool enabled)
        {
            if (!enabled)
                return;
            _callbackThread = new Thread(() =>
            {
                if (_disposed.WaitOne(delay))
                    return;
                handler.Start();
                _disposed.WaitOne();
                handler.Finish();
            });
            _callbackThread.Name = "Delayed Callback";
            _callbackThread.IsBackground = true;
            _callbackThread.Start();
        }

        /// <summary>
        /// Returns after Finish has run, when Start was called.
        /// </summary>
        public void Dispose()
        {
            _disposed.Set();
            if (_callbackThread != null)
                _callbackThread.Join();
            _disposed.Close();
        }
    }
}
