/*
 * Adapts the Begin/End pair of GetFailoverStatusUpdates to a Task. Its result or exception is set
 * from the completion callback.
 */
using System;
using System.Threading.Tasks;

namespace VideoOS.Server.Failover
{
    public static class FailoverWebServiceExtensions
    {
        public static Task<VideoOS.Management.Common.FailoverStatusDto> GetFailoverStatusUpdatesAsync(this FailoverStatusClient self, Guid sessionId, TimeSpan timeout)
        {
            var tcs = new TaskCompletionSource<VideoOS.Management.Common.FailoverStatusDto>();
            self.BeginGetFailoverStatusUpdates(sessionId, timeout,
                asyncResult =>
                {
                    try
                    {
                        // EndGetFailoverStatusUpdates rethrows any call failure, including service
                        // faults and timeouts.
                        tcs.SetResult(self.EndGetFailoverStatusUpdates(asyncResult));
                    }
                    catch (Exception exception)
                    {
                        // Each failure ends up faulting the returned task instead of being lost
                        // inside the callback.
                        tcs.SetException(exception);
                    }
                }, null);
            return tcs.Task;
        }
    }
}
