/*
 * Stops an ITimer and disposes it, blocking the calling thread until its queued callbacks have
 * completed, then releases the wait handle used for that; a null timer does nothing.
 */
using System.Threading;

namespace VideoOS.Common.EnvironmentServices
{
    public static class TimerExtensions
    {
        public static void StopAndDispose(this ITimer timer)
        {
            if (timer != null)
            {
                timer.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
            }
            WaitHandle mre = null;

            try
            {
                if (timer != null)
                {
                    mre = new AutoResetEvent(false);
                    // The timer signals mre once its pending callbacks are done, and WaitOne holds
                    // the caller until then; calling this from inside an Elapsed handler would
                    // wait on itself.
                    timer.Dispose(mre);
                    mre.WaitOne();
                }
                timer = null;

            }
            finally
            {
                if (mre != null)
                {
                    mre.Dispose();
                }
            }
        }
    }
}
